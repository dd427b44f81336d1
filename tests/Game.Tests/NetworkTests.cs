// Requests through ZZNetManager and WWW to the server stand-in, with the frame loop stepped in real time.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using GameServer;
using Newtonsoft.Json.Linq;
using Packet.Web;
using solvoLix.Manager;
using solvoLix.Network;
using solvoLix.Network.WebIO;
using solvoLix.Scene;
using UnityEngine;
using Xunit;

public class NetworkTests
{
	static readonly Server server = Server.Start();

	class TimeOutProbe : MonoBehaviour
	{
		public int timeOuts;
		void OnServerConnectingTimeOut() { timeOuts++; }
	}

	// awaits between frames, so the thread pool that carries the HTTP exchange is free
	static async Task StepUntil(Func<bool> _done)
	{
		for (int i = 0; i < 300 && !_done(); i++)
		{
			await Task.Delay(10);
			PlayerLoop.Step(0.01f);
		}
	}

	static async Task<T> Send<T>(object _packet, string _restApi)
	{
		ZZNetManager.instance.Init(server.Address);
		ZZWebResponse answer = null;
		ZZNetManager.instance.Request(ZZJsonProtocol.ToString(_packet), _restApi, (_req, _res) => answer = _res, 5f, true);
		await StepUntil(() => answer != null);
		Assert.True(answer.success);
		return ZZJsonProtocol.ToObject<T>(answer._txt);
	}

	static async Task<User> Register(string _uid)
	{
		Assert.Equal(Server.Ok, (await Send<ACK_REGISTER>(new REQ_REGISTER { uid = _uid, nickname = "nick" }, "RequestRegister")).result);
		return server.Users[_uid];
	}

	[Fact]
	public async Task NewUserLoginFailsUntilRegistered()
	{
		REQ_LOGIN login = new REQ_LOGIN { uid = "new-user" };
		Assert.Equal(Server.Failed, (await Send<ACK_LOGIN>(login, login.RestApiString())).result);
		User user = await Register("new-user");
		ACK_LOGIN ack = await Send<ACK_LOGIN>(login, login.RestApiString());
		Assert.Equal(Server.Ok, ack.result);
		Assert.Equal("nick", ack.personal.nickname);
		Assert.Equal(Server.StartGold, ack.gold);
		Assert.Equal(user.pets.Select(p => p.id), ack.characters.Select(c => c.id));
		Assert.Equal(Server.AlreadyRegistered, (await Send<ACK_REGISTER>(new REQ_REGISTER { uid = "new-user" }, "RequestRegister")).result);
	}

	[Fact]
	public async Task SilentServerTimesOutAndRetrySendsAgain()
	{
		PlayerLoop.Reset();
		GameObject scene = new GameObject("Scene_Test");
		scene.AddComponent<ZZScene>();
		TimeOutProbe probe = scene.AddComponent<TimeOutProbe>();
		TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
		silent.Start();
		int connections = 0;
		new Thread(() => { try { while (true) { silent.AcceptTcpClient(); connections++; } } catch (Exception) {} }) { IsBackground = true }.Start();
		ZZNetManager.instance.Init("http://" + silent.LocalEndpoint + "/");
		bool answered = false;
		ZZNetManager.instance.Request("{}", "RequestLogin", (_req, _res) => answered = true, 0.3f, true);
		await StepUntil(() => probe.timeOuts == 1 && connections == 1);
		Assert.Equal(1, probe.timeOuts);
		Assert.Equal(1, connections);
		ZZNetManager.instance.RetryLastRequest();
		await StepUntil(() => probe.timeOuts == 2 && connections == 2);
		Assert.Equal(2, probe.timeOuts);
		Assert.Equal(2, connections);
		Assert.False(answered);
		silent.Stop();
	}

	[Fact]
	public async Task GoldGachaNeedsGoldAndDrawsFromThePetTable()
	{
		User user = await Register("gacha-user");
		int pets = user.pets.Count;
		user.state.gold = GameDefine.ConsumeGachaGold - 1;
		REQ_GACHA_GOLD gacha = new REQ_GACHA_GOLD { uid = "gacha-user" };
		Assert.Equal(Server.Failed, (await Send<ACK_GACHA_GOLD>(gacha, gacha.RestApiString())).result);
		Assert.Equal(pets, user.pets.Count);

		user.state.gold = GameDefine.ConsumeGachaGold;
		ACK_GACHA_GOLD ack = await Send<ACK_GACHA_GOLD>(gacha, gacha.RestApiString());
		Assert.Equal(Server.Ok, ack.result);
		Assert.Equal(0, user.state.gold);
		Assert.Equal(pets + 1, user.pets.Count);
		JToken table = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "ZZDataContainer_163.prefab")))["ZZDataContainer_163"]["pets"];
		Assert.Contains(table, row => (int)row["iD"] == ack.character.id);
	}
}
