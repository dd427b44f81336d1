// Stand-in for the game's server: an HttpListener on loopback that answers each REST name with the ACK_* JSON,
// computed from each user's record (kept in memory) and the game data file (Resources/ZZDataContainer_163.prefab).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Packet.Web;

namespace GameServer
{
	public class Server
	{
		// The server's own values (the costs and the stamina charge time are GameDefine's, as the client charges them).
		public const int Ok = 200;
		public const int Failed = 401;				// unknown user, not enough cash/gold/stamina, no such pet/order/gift
		public const int AlreadyRegistered = 402;
		public const int MaxStamina = 5;			// ZZDP_Player.MaxStamina and BlitzMaxStamina
		public const int BlitzMaxStamina = 5;
		public const int StartCash = 10;
		public const int StartGold = 3000;
		public const int StartPetCount = 7;		// the Blitz tutorial's combine step picks the fifth to seventh (ZZScene_BaseMenu)
		static readonly Dictionary<int, int> stageItemCost = new Dictionary<int, int>	// purchaseCode -> cash
		{ { 1000, GameDefine.StageItemTiemBonusCost }, { 1001, GameDefine.StageItemComboBonusCost }, { 1002, GameDefine.StageItemEasyModeBonusCost } };

		public readonly string Address;
		public readonly Dictionary<string, User> Users = new Dictionary<string, User>();
		readonly HttpListener listener = new HttpListener();
		readonly JArray pets;
		readonly JArray petexp;
		readonly JArray quests;
		readonly JArray rewards;
		readonly Random random = new Random();

		// Starts on a free loopback port; Address is "http://127.0.0.1:PORT/".
		public static Server Start()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return new Server("http://" + IPAddress.Loopback + ":" + port + "/");
		}

		Server(string _address)
		{
			Address = _address;
			JToken data = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "ZZDataContainer_163.prefab")))["ZZDataContainer_163"];
			pets = (JArray)data["pets"];
			petexp = data["petexp"] as JArray;
			quests = data["mainquest_stage"] as JArray ?? new JArray();
			rewards = data["reward"] as JArray ?? new JArray();
			listener.Prefixes.Add(Address);
			listener.Start();
			Thread thread = new Thread(Serve);
			thread.IsBackground = true;
			thread.Start();
		}

		public void Stop() { listener.Close(); }

		void Serve()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					return;	// stopped
				}
				try
				{
					context.Response.KeepAlive = false;	// each answer closes its connection: the listener drops an idle one after 15 s, maybe as the next request is sent on it
					string json = new StreamReader(context.Request.InputStream).ReadToEnd();
					string answer;
					lock (Users) answer = JsonConvert.SerializeObject(Answer(context.Request.Url.AbsolutePath.Trim('/'), JObject.Parse(json)));
					byte[] bytes = Encoding.UTF8.GetBytes(answer);
					context.Response.ContentType = "application/json";
					context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				}
				catch (Exception e)
				{
					Console.WriteLine("GameServer: " + e.Message);
					context.Response.StatusCode = 500;
				}
				context.Response.Close();
			}
		}

		static long Now() { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }

		static object Result(int _code) { return new { result = _code }; }

		object Answer(string _api, JObject _req)
		{
			Users.TryGetValue((string)_req["uid"] ?? "", out User user);
			if (_api == "RequestRegister") return user != null ? Result(AlreadyRegistered) : Register(_req.ToObject<REQ_REGISTER>());
			if (user == null) return Result(Failed);
			ACK_LOGIN s = user.state;
			Recharge(ref s.stamina, ref s.staminaTime, MaxStamina);
			Recharge(ref s.infiniteStamina, ref s.infiniteStaminaTime, BlitzMaxStamina);
			switch (_api)
			{
			case "RequestLogin":
				return Login(user);
			case "RequestStageEnter":
				return Pay(ref s.stamina, 1) ? new ACK_STAGE_ENTER { result = Ok, stageStamina = s.stamina, stageStaminaTime = s.staminaTime } : Result(Failed);
			case "RequestInfiniteEnter":
				return Pay(ref s.infiniteStamina, 1) ? new ACK_INFINITE_ENTER { result = Ok, infiniteStamina = s.infiniteStamina, infiniteStaminaTime = s.infiniteStaminaTime } : Result(Failed);
			case "RequestChargeStamina":
			case "RequestChargeInfiniteStamina":
				if (!Pay(ref s.cash, (int)_req["cash"]) || !Pay(ref s.gold, (int)_req["gold"])) return Result(Failed);
				if (_api == "RequestChargeStamina")
				{
					s.stamina += (int)_req["stamina"];
					return new ACK_CHARGE_STAMINA { result = Ok, stageStamina = s.stamina, stageStaminaTime = s.staminaTime };
				}
				s.infiniteStamina += (int)_req["stamina"];
				return new ACK_CHARGE_INFINITE_STAMINA { result = Ok, infiniteStamina = s.infiniteStamina, infiniteStaminaTime = s.infiniteStaminaTime };
			case "RequestStageContinue":
				return Result(Pay(ref s.cash, (int)_req["cash"]) ? Ok : Failed);
			case "RequestItemBuyInStage":
				if (!stageItemCost.TryGetValue((int)_req["purchaseCode"], out int cost) || !Pay(ref s.cash, cost)) return Result(Failed);
				s.items[(int)_req["purchaseCode"] - 1000]++;	// time bonus, combo bonus, easy mode
				return Result(Ok);
			case "RequestGameGoldPurchase":
				if (!Pay(ref s.cash, (int)_req["cash"])) return Result(Failed);
				s.gold += (int)_req["gold"];
				return Result(Ok);
			case "RequestInventoryExtend":
				if (!Pay(ref s.cash, GameDefine.InventoryExtendCost)) return Result(Failed);
				return new ACK_INVENTORY_EXTEND { result = Ok, inventoryExtendCount = ++s.inventoryExtendCount };
			case "RequestGachaGold":
				return Pay(ref s.gold, GameDefine.ConsumeGachaGold) ? new ACK_GACHA_GOLD { result = Ok, character = Draw(user) } : Result(Failed);
			case "RequestGachaCash":
				return Pay(ref s.cash, GameDefine.ConsumeGachaCash) ? new ACK_GACHA_CASH { result = Ok, character = Draw(user) } : Result(Failed);
			case "RequestGachaCash10":
				return Pay(ref s.cash, GameDefine.ConsumeMultiGachaCash) ? new ACK_GACHA_CASH_10 { result = Ok, characters = Enumerable.Range(0, 10).Select(i => Draw(user)).ToArray() } : Result(Failed);
			case "RequestGachaCharacter":
				int[] offering = _req["offering"].ToObject<int[]>();
				if (offering.Length == 0 || offering.Any(uid => user.Pet(uid) == null)) return Result(Failed);
				user.pets.RemoveAll(p => offering.Contains(p.uid));
				return new ACK_GACHA_CHARACTER { result = Ok, character = Draw(user) };
			case "RequestEvolution":
				return Evolve(user, _req.ToObject<REQ_CHARACTER_EVOLUTION>());
			case "RequestCharacterLevelUp":
				CHARACTER_ELEMENT pet = user.Pet((int)_req["index"]);
				if (pet == null || !Pay(ref s.gold, (int)_req["gold"])) return Result(Failed);
				pet.exp += (int)_req["gold"];
				pet.level = Level(pet);
				return new ACK_CHARACTER_LEVEL_UP { result = Ok, curExp = pet.exp };
			case "RequestPartyChange":
				int[] party = _req["partyMembers"].ToObject<int[]>();
				if (party.Any(uid => user.Pet(uid) == null)) return Result(Failed);
				s.partyMembers = party;
				return Result(Ok);
			case "RequestStageComplete":
				return StageComplete(user, _req.ToObject<REQ_STAGE_COMPLETE>());
			case "RequestStageTopRanking":
				STAGE_RANKING_ELEMENT[] top = StageRanking((int)_req["stageIndex"]).Take(3).ToArray();
				return new ACK_STAGE_TOP_RANKING { result = Ok, stageTopRanking = top, leaderInfos = Leaders(top.Select(e => e.uid)) };
			case "RequestStageMyRanking":
				STAGE_RANKING_ELEMENT[] ranking = StageRanking((int)_req["stageIndex"]);
				int me = Array.FindIndex(ranking, e => e.uid == user.uid);
				STAGE_RANKING_ELEMENT[] near = Around(ranking, me);
				return new ACK_STAGE_MY_RANKING { result = Ok, myRanking = me + 1, stageNearRanking = near, leaderInfos = Leaders(near.Select(e => e.uid)) };
			case "RequestStageProgress":
				return new ACK_STAGE_PROGRESS { result = Ok, players = Page(Progress(), _req) };
			case "RequestStageProgressMyInfo":
				PROGRESS_INFO mine = Progress().First(p => p.uid == user.uid);
				// the client numbers the pages from 0 (ranking = offset + position) and looks itself up by that number
				return new ACK_STAGE_PROGRESS_MY_INFO { result = Ok, ranking = mine.ranking - 1, player = mine };
			case "RequestInfiniteLobby":
				INFINITE_INFO[] all = InfiniteRanking();
				int myRank = Array.FindIndex(all, e => e.uid == user.uid);
				return new ACK_INFINITE_LOBBY { result = Ok, totalTop3s = all.Take(3).ToArray(), totalMyArounds = Around(all, myRank), totalRanking = myRank < 0 ? -1 : myRank + 1, tierRanking = -1, playerInfos = new PLAYER_INFO[0] };
			case "RequestInfiniteRanking":
				return new ACK_INFINITE_RANKING { result = Ok, rankings = Page(InfiniteRanking((int)_req["tier"]), _req), playerInfos = new PLAYER_INFO[0] };
			case "RequestInfiniteResult":
				return InfiniteResult(user, _req.ToObject<REQ_INFINITE_RESULT>());
			case "RequestGiftAll":
				// the Blitz total-score rewards (reward table, shown by the reward panel) reached and not yet given come as gifts
				foreach (JToken r in rewards.Where(r => (int)r["totalScore"] <= s.accInfiniteScore && !s.rewards.Contains((int)r["rewardID"])))
				{
					s.rewards = s.rewards.Append((int)r["rewardID"]).ToArray();
					int code = Array.IndexOf(new[] { "cash", "gold", "stg_stm", "infi_stm", "pet" }, (string)r["rwd01_type"]);
					user.gifts.Add(new GIFT_INFO { uid = user.uid, _id = Guid.NewGuid().ToString("N"), message = (string)r["rewardName"], code = code, value = int.Parse((string)r[code == 4 ? "rwd01_name" : "rwd01_value"]) });
				}
				return new ACK_GIFT_ALL { result = Ok, gifts = user.gifts.ToArray() };
			case "RequestGiftApply":
				return ApplyGift(user, (string)_req["_id"]);
			case "RequestFollow":
				string follow = (string)_req["follow"];
				if (!Users.ContainsKey(follow) || follow == user.uid) return Result(Failed);
				if (!user.follows.Contains(follow)) user.follows.Add(follow);
				return Result(Ok);
			case "RequestUnfollow":
				return Result(user.follows.Remove((string)_req["follow"]) ? Ok : Failed);
			case "RequestItemOrderID":
				string orderid = Guid.NewGuid().ToString("N");
				user.orders[orderid] = (int)_req["amount"];
				return new ACK_ITEM_ORDER_ID { result = Ok, orderid = orderid };
			case "RequestItemPurchaseResult":
				// 청구 SDK 가 결제했다고 알린 주문만 (그 주문 번호로) 캐시를 준다; 서버가 스스로 결제 처리하지 않는다
				string sn = (string)_req["sn"];
				if (sn == null || !user.orders.TryGetValue(sn, out int amount)) return Result(Failed);
				user.orders.Remove(sn);
				s.cash += amount;
				return new ACK_ITEM_PURCHASE_RESULT { result = Ok, paymoney = ((float)_req["ordermoney"]).ToString() };
			case "RequestTutorialStep":
				s.tutorialStep = (int)_req["step"];
				return Result(Ok);
			case "RequestDeregister":
				Users.Remove(user.uid);
				return Result(Ok);
			case "RequestTestingInfiniteReset":
				s.infiniteStamina = Math.Max(s.infiniteStamina, BlitzMaxStamina);
				return Result(Ok);
			case "RequestDebugOn":
			case "RequestDebugOff":
				return Result(Ok);
			}
			return Result(Failed);
		}

		static bool Pay(ref int _have, int _cost)
		{
			if (_cost < 0 || _have < _cost) return false;
			_have -= _cost;
			return true;
		}

		// One point per GameDefine.StaminaChargeTime up to the maximum; at the maximum the time is now.
		static void Recharge(ref int _stamina, ref long _time, int _max)
		{
			long period = GameDefine.StaminaChargeTime * 1000L, points = (Now() - _time) / period;
			if (_stamina < _max && points > 0)
			{
				_stamina = (int)Math.Min(_max, _stamina + points);
				_time += points * period;
			}
			if (_stamina >= _max) _time = Now();
		}

		object Register(REQ_REGISTER _req)
		{
			long now = Now();
			User user = new User { uid = _req.uid };
			user.state = new ACK_LOGIN
			{
				personal = new PERSONAL_INFO { nickname = _req.nickname },
				seasonRewardInfo = new SEASON_REWARD_INFO { tierRewardID = -1 },
				seasonInfo = new SEASON_INFO(),
				sauthVerify = new Dictionary<string, object> { { "aid", Users.Count + 1 }, { "SN", Guid.NewGuid().ToString("N") } },
				cash = StartCash, gold = StartGold,
				stamina = MaxStamina, staminaTime = now, infiniteStamina = BlitzMaxStamina, infiniteStaminaTime = now,
				stageHighClearIndex = -1, doneQuests = new int[0], items = new int[3], rewards = new int[0],
			};
			for (int i = 0; i < StartPetCount; i++) Add(user, (int)pets[i % pets.Count]["iD"]);
			user.state.partyMembers = user.pets.Take(3).Select(p => p.uid).ToArray();
			Users[user.uid] = user;
			return new ACK_REGISTER { result = Ok, nickname = _req.nickname };
		}

		ACK_LOGIN Login(User _user)
		{
			ACK_LOGIN s = _user.state;
			_user.lastLoginTime = Now() / 1000;
			s.result = Ok;
			s.serverTime = Now();
			s.characters = _user.pets.ToArray();
			s.stageRecords = _user.stages.ToArray();
			s.friendInfos = _user.follows.Select(uid => Friend(Users[uid])).ToArray();
			s.randomInfos = Users.Values.Where(u => u != _user && !_user.follows.Contains(u.uid)).Take(5).Select(Friend).ToArray();
			s.giftCount = _user.gifts.Count;
			return s;
		}

		CHARACTER_ELEMENT Add(User _user, int _id)
		{
			CHARACTER_ELEMENT pet = new CHARACTER_ELEMENT { uid = _user.nextPetUid++, id = _id, level = 1 };
			_user.pets.Add(pet);
			return pet;
		}

		CHARACTER_ELEMENT Draw(User _user) { return Add(_user, (int)pets[random.Next(pets.Count)]["iD"]); }

		JToken Row(int _id) { return pets.FirstOrDefault(p => (int)p["iD"] == _id); }

		// The level the exp reaches through the petexp table (each level's exp times the pet's expRate), up to maxLV.
		int Level(CHARACTER_ELEMENT _pet)
		{
			JToken row = Row(_pet.id);
			if (petexp == null || row == null) return _pet.level;
			int level = 1;
			float need = 0f;
			for (JToken step; level < (int)row["maxLV"] && (step = petexp.FirstOrDefault(e => (int)e["level"] == level)) != null; level++)
				if (_pet.exp < (need += (int)((int)step["exp"] * (float)row["expRate"]))) break;
			return level;
		}

		object Evolve(User _user, REQ_CHARACTER_EVOLUTION _req)
		{
			CHARACTER_ELEMENT target = _user.Pet(_req.evolutionChara);
			JToken row = target == null ? null : Row(target.id);
			int[] uids = { _req.evolutionChara, _req.offeringChara1, _req.offeringChara2 };
			if (row == null || (int)row["evolution"] == 0 || Row((int)row["evolution"]) == null || uids.Distinct().Count() < 3 || uids.Any(uid => _user.Pet(uid) == null)) return Result(Failed);
			// the target evolves in place (same uid: the client swaps its party slot by uid), the two offerings are consumed
			_user.pets.RemoveAll(p => p != target && uids.Contains(p.uid));
			target.id = (int)row["evolution"];
			return new ACK_CHARACTER_EVOLUTION { result = Ok, character = target };
		}

		object StageComplete(User _user, REQ_STAGE_COMPLETE _req)
		{
			ACK_LOGIN s = _user.state;
			int prev = Array.FindIndex(StageRanking(_req.stageIndex), e => e.uid == _user.uid);
			STAGE_RECORD record = _user.stages.Find(r => r.stageIndex == _req.stageIndex);
			if (record == null) _user.stages.Add(record = new STAGE_RECORD { stageIndex = _req.stageIndex });
			record.grade = Math.Max(record.grade, _req.grade);
			record.highScore = Math.Max(record.highScore, _req.score);
			s.gold += Math.Max(0, _req.incGold);
			for (int i = 0; i < (_req.consumeItems?.Length ?? 0); i++) s.items[i] = Math.Max(0, s.items[i] - _req.consumeItems[i]);
			s.stageHighClearIndex = Math.Max(s.stageHighClearIndex, _req.stageIndex);
			// 새로 끝낸 퀘스트의 보상 (클라이언트도 ZZDP_Quest.ProcessRewards 로 더한다)
			foreach (JToken quest in quests.Where(q => (_req.doneQuests ?? new int[0]).Contains((int)q["questID"]) && !s.doneQuests.Contains((int)q["questID"])))
				if ((string)quest["rwd01_type"] == "gold") s.gold += (int)quest["rwd01_value"];
				else if ((string)quest["rwd01_type"] == "cash") s.cash += (int)quest["rwd01_value"];
			s.doneQuests = s.doneQuests.Union(_req.doneQuests ?? new int[0]).ToArray();
			s.accGoldFromStage += Math.Max(0, _req.incGold);
			s.accStagePlay++;
			s.accStageClear++;
			STAGE_RANKING_ELEMENT[] ranking = StageRanking(_req.stageIndex);
			int curr = Array.FindIndex(ranking, e => e.uid == _user.uid);
			STAGE_RANKING_ELEMENT[] near = Around(ranking, curr);
			return new ACK_STAGE_COMPLETE
			{
				result = Ok, prevRanking = prev < 0 ? ranking.Length : prev + 1, currRanking = curr + 1,
				neighborRanking = near, neighborRankingPos = Array.FindIndex(near, e => e.uid == _user.uid),
				leaderInfos = Leaders(near.Select(e => e.uid)), doneQuests = s.doneQuests,
			};
		}

		object InfiniteResult(User _user, REQ_INFINITE_RESULT _req)
		{
			ACK_LOGIN s = _user.state;
			s.infiniteHighScore = Math.Max(s.infiniteHighScore, _req.score);
			s.infiniteHighWave = Math.Max(s.infiniteHighWave, _req.wave);
			s.accInfinitePlayCount++;
			s.accInfiniteScore += _req.score;
			s.gold += Math.Max(0, _req.incGold);
			CHARACTER_ELEMENT leader = _user.Pet(s.partyMembers?.FirstOrDefault() ?? 0);
			if (leader != null)
			{
				leader.exp += Math.Max(0, _req.incExp);
				leader.level = Level(leader);
			}
			return new ACK_INFINITE_RESULT { result = Ok, exp = leader?.exp ?? 0, curGold = s.gold, rewards = new int[0], rewardCharacterId = new int[0], rewardCharacterIdx = new int[0] };
		}

		object ApplyGift(User _user, string _id)
		{
			GIFT_INFO gift = _user.gifts.Find(g => g._id == _id);
			if (gift == null) return Result(Failed);
			_user.gifts.Remove(gift);
			ACK_LOGIN s = _user.state;
			int characteridx = 0;
			switch (gift.code)
			{
			case 0: s.cash += gift.value; break;
			case 1: s.gold += gift.value; break;
			case 2: s.stamina += gift.value; break;
			case 3: s.infiniteStamina += gift.value; break;
			case 4: characteridx = Add(_user, gift.value).uid; break;
			}
			return new ACK_GIFT_APPLY { result = Ok, characteridx = characteridx };
		}

		STAGE_RANKING_ELEMENT[] StageRanking(int _stageIndex)
		{
			return Users.Values.Select(u => new STAGE_RANKING_ELEMENT { uid = u.uid, highScore = u.stages.Find(r => r.stageIndex == _stageIndex)?.highScore ?? -1 })
				.Where(e => e.highScore >= 0).OrderByDescending(e => e.highScore).Select((e, i) => { e.ranking = i + 1; return e; }).ToArray();
		}

		PROGRESS_INFO[] Progress()
		{
			return Users.Values.OrderByDescending(u => u.state.stageHighClearIndex).Select((u, i) => new PROGRESS_INFO
			{ uid = u.uid, ranking = i + 1, personal = u.state.personal, stage = new STAGE_PROGRESS { highClearIndex = u.state.stageHighClearIndex } }).ToArray();
		}

		// The Blitz season ranking, or with a tier (0 and up) that tier's players
		INFINITE_INFO[] InfiniteRanking(int _tier = -1)
		{
			return Users.Values.Where(u => u.state.accInfinitePlayCount > 0 && (_tier < 0 || u.state.tier == _tier)).OrderByDescending(u => u.state.infiniteHighScore)
				.Select((u, i) => new INFINITE_INFO { uid = u.uid, ranking = i + 1, tier = u.state.tier }).ToArray();
		}

		FRIEND_INFO Friend(User _user)
		{
			return new FRIEND_INFO
			{
				uid = _user.uid, personal = _user.state.personal, leader = _user.Leader(), lastLoginTime = _user.lastLoginTime,
				infinite = InfiniteRanking().FirstOrDefault(e => e.uid == _user.uid) ?? new INFINITE_INFO { uid = _user.uid, tier = _user.state.tier },
			};
		}

		LEADER_INFO_ELEMENT[] Leaders(IEnumerable<string> _uids)
		{
			return _uids.Select(uid => new LEADER_INFO_ELEMENT { uid = uid, personal = Users[uid].state.personal, leader = Users[uid].Leader() }).ToArray();
		}

		// The entries around index _pos (two on each side); the top ones when _pos is not in the list.
		static T[] Around<T>(T[] _list, int _pos) { return _list.Skip(Math.Max(0, _pos - 2)).Take(5).ToArray(); }

		static T[] Page<T>(T[] _list, JObject _req)
		{
			int count = (int?)_req["count"] ?? 0;
			return _list.Skip(Math.Max(0, (int?)_req["offset"] ?? 0)).Take(count > 0 ? count : _list.Length).ToArray();
		}
	}
}
