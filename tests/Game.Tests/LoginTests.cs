// Log in and the lobby: from the login scene to ModeSelect through the SDK stand-in and the server stand-in.
using System.Threading.Tasks;
using GameServer;
using NtUniSdk.Unity3d;
using solvoLix.Network.WebIO;
using UnityEngine;
using Xunit;

public class LoginTests
{
	static readonly Server server = Server.Start();

	internal class PurchaseProbe : MonoBehaviour
	{
		public bool failed;
		void OnFailPurchase(NtOrderInfo _order) { failed = true; }
	}

	[Fact]
	public async Task NewUserRegistersAndReachesTheLobbyAndAReturningUserSkipsTheRegister()
	{
		await Scenes.LogIn(server, "login-new");
		ZZDP_Game game = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		game.Init();
		Assert.Equal(server.Users["login-new"].state.gold, game.Gold);
		Assert.Equal(server.Users["login-new"].state.personal.nickname, game.UserName);

		using (Scenes.Log log = new Scenes.Log())
		{
			await Scenes.LogIn(server, "login-new");
			Assert.True(log.Has("RequestLogin"));
			Assert.False(log.Has("RequestRegister"));
		}
	}

	[Fact]
	public async Task StageModeFromTheLobbyLoadsStageMenu()
	{
		await Scenes.LogIn(server, "login-stage", true);
		GameObject.Find("Scene_ModeSelect").SendMessage("OnClickStageMode", null);
		await Scenes.RunUntil(() => Application.loadedLevelName == "StageMenu");
	}

	[Fact]
	public async Task TestPurchaseEndsUnpaidAndLeavesTheCash()
	{
		await Scenes.LogIn(server, "login-buy");
		User user = server.Users["login-buy"];
		int cash = user.state.cash;
		Application.LoadLevel("TestUniSDK");
		await Scenes.RunUntil(() => Application.loadedLevelName == "TestUniSDK");
		PurchaseProbe probe = GameObject.Find("Scene_TestUniSDK").AddComponent<PurchaseProbe>();
		probe.SendMessage("OnClickTestBilling", null);
		await Scenes.RunUntil(() => probe.failed);
		Assert.Single(user.orders);
		Assert.Equal(cash, user.state.cash);
	}

	[Fact]
	public async Task TestLoginThatFailsForARegisteredUserStopsAtTheRegister()
	{
		await Scenes.LogIn(server, "login-again");
		Application.LoadLevel("TestUniSDK");
		await Scenes.RunUntil(() => Application.loadedLevelName == "TestUniSDK");
		using (Scenes.Log log = new Scenes.Log())
		{
			GameObject.Find("Scene_TestUniSDK").GetComponent<ZZScene_TestUniSDK>().ResponseLoginPlayer(null, new ZZWebResponse { success = true, _txt = "{\"result\":500}" });
			await Scenes.RunUntil(() => log.Has("unhandle ResponseRegisterPlayer") || log.Has("Request : RequestLogin"));
			Assert.False(log.Has("Request : RequestLogin"));
		}
	}
}
