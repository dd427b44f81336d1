// Blitz: from the lobby to a run and its end, through BlitzMenu, the Blitz scene controller and the server stand-in.
using System.Collections;
using System.Threading.Tasks;
using GameServer;
using solvoLix.Definition.Type;
using UnityEngine;
using Xunit;

public class BlitzTests
{
	static readonly Server server = Server.Start();
	static ZZDP_Game game { get { return ZZGlobalSingletonData<ZZDP_Game>.Instance; } }

	// Log in, Blitz mode, a shown friend's leader as helper, OnClickBlitzReady: one Blitz stamina is spent and Blitz starts.
	static async Task<User> EnterBlitz(string _uin)
	{
		await Scenes.LogIn(server, _uin, true);
		Scenes.Run(0.1f);
		GameObject.Find("Scene_ModeSelect").SendMessage("OnClickBlitzMode", null);
		await Scenes.RunUntil(() => Application.loadedLevelName == "BlitzMenu");
		ZZDP_Friends friends = game.Player.GameFriends;
		friends.GetShowSelectFriendList();	// as ZZVRP_BlitzFriendSelect does on ShowSelectFriend (views are not placed)
		if (friends.CurrentShowFriends.Count > 0) GameObject.Find("Scene_BlitzMenu").SendMessage("OnClickSelectedFriendIndex", 0);
		User user = server.Users[_uin];
		int stamina = user.state.infiniteStamina;
		GameObject.Find("Scene_BlitzMenu").SendMessage("OnClickBlitzReady", null);
		await Scenes.RunUntil(() => Application.loadedLevelName == "Blitz");
		Assert.Equal(stamina - 1, user.state.infiniteStamina);
		Assert.Equal(stamina - 1, game.Player.BlitzStamina);
		Scenes.Run(3f);
		return user;
	}

	// Touches a matching pair as ZZTileChecker does.
	static void MatchPair()
	{
		foreach (Point2D pt in game.BlitzStage.Tiles.FindMatchTiles())
			GameObject.Find("Scene_Blitz").SendMessage("OnClickTile", new ButtonClickParameter { parameter = new Hashtable { { "x", pt.x }, { "y", pt.y } } });
	}

	// Matches until the first enemy dies; returns the score before its kill was counted.
	static int KillFirstEnemy()
	{
		int scored = 0;
		for (int i = 0; i < 20 && game.BlitzStage.CurrentWave == 1; i++)
		{
			MatchPair();
			scored = game.Score;
			Scenes.Run(0.5f);
		}
		Assert.Equal(2, game.BlitzStage.CurrentWave);
		return scored;
	}

	[Fact]
	public async Task MatchingPairsDamagesTheEnemyAndAKillScoresAndSpawnsTheNext()
	{
		await Scenes.LogIn(server, "blitz-helper");
		await EnterBlitz("blitz-match");
		Assert.Equal(server.Users["blitz-helper"].Leader().id, game.Player.EquipPets[3].IDNumber);
		ZZDP_BlitzStage stage = game.BlitzStage;
		float attack = stage.CalculateCurrentAttack();
		MatchPair();
		Assert.InRange(100 - stage.FindCurrentEnemy().Hp, (int)(attack * 0.95f) - 1, (int)(attack * 1.05f) + 1);
		int scored = KillFirstEnemy();
		Assert.True(game.Score >= scored + 50);
		Assert.Equal(10, game.StageGold);
		Assert.Equal(300, stage.FindCurrentEnemy().Hp);
	}

	[Fact]
	public async Task FeverModeStartsWhenTheComboGaugeFillsAndEndsAfterItsTime()
	{
		await EnterBlitz("blitz-fever");
		for (int i = 0; i < 30 && !game.IsBlitzFeverMode; i++)
		{
			MatchPair();
			Scenes.Run(0.2f);
		}
		Assert.True(game.IsBlitzFeverMode);
		Scenes.Run(5.5f);
		Assert.False(game.IsBlitzFeverMode);
	}

	[Fact]
	public async Task TimeUpSendsTheResultAndHomeGoesBackToBlitzMenu()
	{
		User user = await EnterBlitz("blitz-end");
		int gold = user.state.gold;
		KillFirstEnemy();
		game.TimeRemaining = 0.1f;
		await Scenes.RunUntil(() => user.state.infiniteHighScore > 0);
		Assert.Equal(user.state.infiniteHighScore, game.Score);
		Assert.Equal(gold + 10, user.state.gold);
		await Scenes.RunUntil(() => game.Gold == user.state.gold);
		GameObject.Find("Scene_Blitz").SendMessage("OnClickBlitzGameOverHome", null);
		await Scenes.RunUntil(() => Application.loadedLevelName == "BlitzMenu");
		Scenes.Run(0.1f);
		GameObject.Find("Scene_BlitzMenu").SendMessage("OnClickButtonNextRanking", null);
		await Scenes.RunUntil(() => ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.InfinityTireRanking?.rankings[0].uid == "blitz-end");
	}
}
