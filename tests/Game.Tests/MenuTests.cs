// The stage map and the shared menu (ZZScene_StageSelect + ZZScene_BaseMenu on StageMenu's scene object) against the server stand-in.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using GameServer;
using NtUniSdk.Unity3d;
using Packet.Web;
using solvoLix.Network.WebIO;
using UnityEngine;
using Xunit;

public class MenuTests
{
	static readonly Server server = Server.Start();

	// Signs _uin in (tutorials seen) and opens the stage map; _setup changes the server's record first, then the client signs in again to read it.
	static async Task<ZZDP_Game> StageMenu(string _uin, Action<User> _setup = null)
	{
		await Scenes.LogIn(server, _uin, true);
		if (_setup != null)
		{
			_setup(server.Users[_uin]);
			await Scenes.LogIn(server, _uin, true);
		}
		Tap("OnClickStageMode");
		await Scenes.RunUntil(() => Application.loadedLevelName == "StageMenu");
		Scenes.Run(0.1f);
		return ZZGlobalSingletonData<ZZDP_Game>.Instance;
	}

	// Sends the handler to the scene object, as a tapped button does.
	static void Tap(string _handler, object _value = null)
	{
		solvoLix.Scene.ZZScene.Instance.SendMessage(_handler, _value);
	}

	static void AddPets(User _user, int _count)
	{
		for (int i = 0; i < _count; i++) _user.pets.Add(new CHARACTER_ELEMENT { uid = _user.nextPetUid++, id = 3, level = 1 });
	}

	[Fact]
	public async Task EnteringAStageSpendsOneStaminaAndLoadsStageAndWithNoStaminaShowsTheOffer()
	{
		ZZDP_Game game = await StageMenu("menu-enter");
		Tap("OnClickStageItem", 0);
		Tap("OnClickStageStartOK");
		await Scenes.RunUntil(() => Application.loadedLevelName == "Stage");
		Assert.Equal(Server.MaxStamina - 1, server.Users["menu-enter"].state.stamina);
		Assert.Equal(Server.MaxStamina - 1, game.Player.Stamina);

		await StageMenu("menu-tired", u => { u.state.stamina = 0; u.state.staminaTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); });
		using (Scenes.Log log = new Scenes.Log())
		{
			Tap("OnClickStageItem", 0);
			Assert.True(log.Has("ShowNoStamina"));
			Assert.False(log.Has("RequestStageTopRanking"));
		}
	}

	[Fact]
	public async Task BuyingGoldTakesCashAndAddsGoldAndIsRefusedWithoutCash()
	{
		ZZDP_Game game = await StageMenu("menu-gold");
		ACK_LOGIN record = server.Users["menu-gold"].state;
		Tap("OnClickShopGoldItem1");	// 10,000 gold for 5 cash
		Tap("OnClickShopBuyGoldConfirm");
		await Scenes.RunUntil(() => game.Gold == Server.StartGold + 10000);
		Assert.Equal(Server.StartCash - 5, game.Cash);
		Assert.Equal((record.cash, record.gold), (game.Cash, game.Gold));

		using (Scenes.Log log = new Scenes.Log())
		{
			Tap("OnClickShopGoldItem4");	// 100,000 gold for 30 cash
			Tap("OnClickShopBuyGoldConfirm");
			await Scenes.RunUntil(() => log.Has("ResponsePurchaseGold fail"));
		}
		Assert.Equal((Server.StartCash - 5, Server.StartGold + 10000), (record.cash, record.gold));
		Assert.Equal((record.cash, record.gold), (game.Cash, game.Gold));
	}

	[Fact]
	public async Task AGiftOfEachKindLandsWhereProcessGiftItemApplySays()
	{
		ZZDP_Game game = await StageMenu("menu-gift");
		User user = server.Users["menu-gift"];
		user.gifts.Add(new GIFT_INFO { _id = "cash", code = 0, value = 3 });
		user.gifts.Add(new GIFT_INFO { _id = "stamina", code = 2, value = 2 });
		user.gifts.Add(new GIFT_INFO { _id = "blitz", code = 3, value = 4 });
		user.state.accInfiniteScore = 50000;	// both Blitz score rewards: 500 gold and pet 2
		(int cash, int gold, int stamina, int blitz, int pets) = (game.Cash, game.Gold, game.Player.Stamina, game.Player.BlitzStamina, game.Player.HasPets.Count);
		ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.GiftAll = null;
		Tap("OnClickGift");
		await Scenes.RunUntil(() => ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.GiftAll != null);
		for (int left = 5; left > 0; left--)
		{
			Tap("OnClickGiftGet", 0);
			Tap("OnClickGetItemConfirm");
			await Scenes.RunUntil(() => ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.GiftAll.gifts.Length == left - 1);
		}
		Assert.Equal((cash + 3, gold + 500, stamina + 2, blitz + 4, pets + 1), (game.Cash, game.Gold, game.Player.Stamina, game.Player.BlitzStamina, game.Player.HasPets.Count));
		Assert.Equal((user.state.cash, user.state.gold, user.state.stamina, user.state.infiniteStamina), (game.Cash, game.Gold, game.Player.Stamina, game.Player.BlitzStamina));
		Assert.Equal(2, game.Player.HasPets.Last().IDNumber);
		Assert.Equal(user.pets.Last().uid, game.Player.HasPets.Last().Uid);
		Assert.Empty(user.gifts);
	}

	[Fact]
	public async Task GoldGachaAddsAPetAndAnInventoryAtItsLimitAsksToExtendIt()
	{
		ZZDP_Game game = await StageMenu("menu-gacha");
		User user = server.Users["menu-gacha"];
		Tap("OnClickCharacterGacha");
		Tap("OnClickGoldGacha");
		await Scenes.RunUntil(() => game.Player.HasPets.Count == Server.StartPetCount + 1);
		Assert.Equal(user.pets.Last().uid, game.Player.HasPets.Last().Uid);
		Assert.Equal(Server.StartGold - GameDefine.ConsumeGachaGold, user.state.gold);
		Assert.Equal(user.state.gold, game.Gold);

		game = await StageMenu("menu-full", u => AddPets(u, 20 - Server.StartPetCount));
		using (Scenes.Log log = new Scenes.Log())
		{
			Tap("OnClickGoldGacha");
			Assert.True(log.Has("ShowExpendInventory"));
			Assert.False(log.Has("RequestGachaGold"));
		}
	}

	[Fact]
	public async Task PartyChangeReachesTheServer()
	{
		ZZDP_Game game = await StageMenu("menu-party");
		Tap("OnClickCharacter");
		Tap("OnClickPetPortraitIcon", 0);
		Tap("OnClickPetEquipment", 1);	// the first pet to the second slot, swapping with the one there
		Tap("OnClickPetListHide");
		int[] party = game.Player.EquipPets.Take(3).Select(p => p.Uid).ToArray();
		await Scenes.RunUntil(() => server.Users["menu-party"].state.partyMembers.SequenceEqual(party));
		Assert.Equal(new[] { 2, 1, 3 }, party);
	}

	[Fact]
	public async Task APetLevelsUpWithGold()
	{
		ZZDP_Game game = await StageMenu("menu-level");
		CHARACTER_ELEMENT pet = server.Users["menu-level"].pets[0];
		Tap("OnClickCharacter");
		Tap("OnClickPetPortraitIcon", 0);
		Tap("OnClickButtonPetLevelUp");
		Tap("OnCompleteHideCharacterMenu");
		await Scenes.RunUntil(() => pet.level == 2);
		Assert.Equal(2, game.TargetMenuPet.Level);
		Assert.True(game.Gold < Server.StartGold);
		Assert.Equal(server.Users["menu-level"].state.gold, game.Gold);
	}

	[Fact]
	public async Task EvolutionConsumesItsTwoOfferingsAndKeepsAThirdSelected()
	{
		ZZDP_Game game = await StageMenu("menu-evolve", u => AddPets(u, 2));
		User user = server.Users["menu-evolve"];
		Tap("OnClickCharacter");
		Tap("OnClickPetPortraitIcon", 0);	// pet 1 evolves into pet 2 (data file)
		Tap("OnClickButtonPetEvolution");
		Tap("OnClickEvolutionPetPortraitIcon", 3);
		Tap("OnClickEvolutionPetPortraitIcon", 4);
		Tap("OnClickEvolutionPetPortraitIcon", 5);	// only the first two are sent
		Tap("OnClickEvolutionConfirm");
		await Scenes.RunUntil(() => game.TargetMenuPet.IDNumber == 2);
		Assert.Equal(user.pets.Select(p => (p.uid, p.id)), game.Player.HasPets.Select(p => (p.Uid, p.IDNumber)).OrderBy(p => p.Item1));
		Assert.Equal(2, game.Player.EquipPets[0].IDNumber);
		Assert.Same(game.TargetMenuPet, game.Player.EquipPets[0]);
	}

	[Fact]
	public async Task APortraitIndexPastThePetsOrMinusOneInATutorialStepIsPassedOver()
	{
		ZZDP_Game game = await StageMenu("menu-portrait");
		Tap("OnClickCharacter");
		using (Scenes.Log log = new Scenes.Log())
		{
			Tap("OnClickPetPortraitIcon", game.Player.HasPets.Count);
			game.SawTutorialBlitz = false;
			Tap("OnClickPetPortraitIcon", -1);
			game.SawTutorialBlitz = true;
			Assert.False(log.Has("Exception"));
			Assert.False(log.Has("ShowPetPanel"));
		}
	}

	[Fact]
	public async Task TheStoryRankingShowsForThePlayerJustPastTheFirstPage()
	{
		Server own = Server.Start();
		for (int i = 0; i < 20; i++) own.Users["top" + i] = new User { uid = "top" + i, state = new ACK_LOGIN { stageHighClearIndex = 1 } };
		await Scenes.LogIn(own, "menu-21st", true);
		Tap("OnClickStageMode");
		await Scenes.RunUntil(() => Application.loadedLevelName == "StageMenu");
		using (Scenes.Log log = new Scenes.Log())
		{
			Tap("OnClickRanking");
			await Scenes.RunUntil(() => log.Has("ShowStageRanking"));
		}
		Assert.Equal(20, ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.StoryModeRanking.Length);
		own.Stop();
	}

	[Fact]
	public async Task AStageRankingReplyWithoutItsListsIsKeptAndShown()
	{
		await StageMenu("menu-rank-me");
		ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.StageRankingMy = null;
		MethodInfo response = typeof(ZZScene_StageSelect).GetMethod("ResponseStageRankingMe", BindingFlags.NonPublic | BindingFlags.Instance);
		response.Invoke(GameObject.Find("Scene_StageSelect").GetComponent<ZZScene_StageSelect>(), new object[] { null, new ZZWebResponse { success = true, _txt = "{\"result\":200}" } });
		Assert.NotNull(ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.StageRankingMy);
	}

	[Fact]
	public async Task FollowingAFriendShowsOnTheFriendList()
	{
		await Scenes.LogIn(server, "menu-friend", true);
		ZZDP_Game game = await StageMenu("menu-follow");
		Tap("OnClickButtonFriendSelect");
		game.Player.GameFriends.GetShowSelectFriendList();	// what the friend select view (ZZVRP_BlitzFriendSelect) does on ShowSelectFriend
		string friend = game.Player.GameFriends.CurrentShowFriends[0].FriendData.uid;
		Tap("OnClickSelectFriendFollow", 0);
		Tap("OnClickFollowFriendConfirm");
		await Scenes.RunUntil(() => server.Users["menu-follow"].follows.Contains(friend));
		Assert.Contains(game.Player.GameFriends.GetShowFollowFriendList(), f => f.FriendData.uid == friend);
	}

	[Fact]
	public async Task ACashPurchaseEndsUnpaidAndLeavesTheCash()
	{
		ZZDP_Game game = await StageMenu("menu-cash");
		User user = server.Users["menu-cash"];
		LoginTests.PurchaseProbe probe = GameObject.Find("Scene_StageSelect").AddComponent<LoginTests.PurchaseProbe>();
		Tap("OnClickCashPurchase", 0);
		Tap("OnClickCashPurchaseConfirm");
		await Scenes.RunUntil(() => probe.failed);
		Assert.Single(user.orders);
		Assert.Equal((Server.StartCash, Server.StartCash), (user.state.cash, game.Cash));
	}
}
