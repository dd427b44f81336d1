// Blitz: from the lobby to a run and its end, through BlitzMenu, the Blitz scene controller and the server stand-in.
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using GameServer;
using solvoLix.Definition.Type;
using solvoLix.View;
using UnityEngine;
using Xunit;

public class BlitzTests
{
	static readonly Server server = Server.Start();
	static ZZDP_Game game { get { return ZZGlobalSingletonData<ZZDP_Game>.Instance; } }

	// What the result panel (ZZVRP_BlitzGameOver) is shown with.
	class GameOverView : ZZViewReceiverPanel
	{
		public Hashtable shown;
		public override List<ViewReceiverMessageInformation> MessageInformations { get { return new List<ViewReceiverMessageInformation> { new ViewReceiverMessageInformation("ShowBlitzGameOver", "ShowBlitzGameOver") }; } }
		public void ShowBlitzGameOver(Hashtable _parameter) { shown = _parameter; }
	}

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
	public void AKillScoresItsDamageAsAShareOfTheEnemysHp()
	{
		ZZDP_TileEnemy enemy = new ZZDP_TileEnemy(new ZZData_BlitzWaveTable { hp = 300, size = 1 });
		Assert.Equal(50 + (int)(50 * game.BonusScoreModifier), new ZZDP_BlitzStage().CalculateBlitzKillScore(2, enemy, 150));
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
		GameOverView view = new GameObject("Panel - BlitzGameOver").AddComponent<GameOverView>();
		user.Pet(user.state.partyMembers[0]).exp = 99;	// one short of the leader's level 2
		int gold = user.state.gold;
		KillFirstEnemy();
		game.TimeRemaining = 0.1f;
		await Scenes.RunUntil(() => user.state.infiniteHighScore > 0);
		Assert.Equal(user.state.infiniteHighScore, game.Score);
		Assert.Equal(gold + 10, user.state.gold);
		await Scenes.RunUntil(() => view.shown != null);
		Assert.Equal(game.Gold, user.state.gold);
		Assert.Equal(new[] { 1, 0, 0, 0 }, view.shown["petLevelUpCount"]);	// the kill's exp takes the leader to level 2
		GameObject.Find("Scene_Blitz").SendMessage("OnClickBlitzGameOverHome", null);
		await Scenes.RunUntil(() => Application.loadedLevelName == "BlitzMenu");
		Scenes.Run(0.1f);
		ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.InfinityTireRanking = null;	// another test may have left one
		GameObject.Find("Scene_BlitzMenu").SendMessage("OnClickButtonNextRanking", null);
		await Scenes.RunUntil(() => ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.InfinityTireRanking?.rankings[0].uid == "blitz-end");
	}

	[Fact]
	public async Task TheBlitzTutorialRunStartsWithItsPanelAndTheTimeStoppedAndItsResultLeadsToTheMenuStep()
	{
		await Scenes.LogIn(server, "blitz-tutorial", true);
		Scenes.Run(0.1f);
		game.SawTutorialBlitz = false;
		game.CurrentTutorialSection = "TitleBlitz";	// as OnClickChangeBlitzMode stores it after theme01's tenth stage
		GameObject.Find("Scene_ModeSelect").SendMessage("OnClickBlitzMode", null);
		await Scenes.RunUntil(() => Application.loadedLevelName == "BlitzMenu");
		Assert.Equal("BlitzStart", game.CurrentTutorialSection);
		GameObject.Find("Scene_BlitzMenu").SendMessage("OnClickBlitzReady", null);
		await Scenes.RunUntil(() => Application.loadedLevelName == "Blitz");
		using (Scenes.Log log = new Scenes.Log())
		{
			Scenes.Run(3.5f);
			Assert.True(log.Has("BroadCastViewMessage : UpdateTutorialPanel"));
		}
		float left = game.TimeRemaining;
		Scenes.Run(1f);
		Assert.Equal(left, game.TimeRemaining);
		GameObject scene = GameObject.Find("Scene_Blitz");
		scene.SendMessage("OnClickTutorialEnd", null);	// BlitzPlay -> BlitzInstantFever: the combo gauge's fill shows the next step
		for (int i = 0; i < 30 && game.TempTutorialPoint.x < 0; i++)
			MatchPair();
		Assert.True(game.TempTutorialPoint.x >= 0);
		scene.SendMessage("OnClickTutorialEnd", null);	// the instant fever explodes the tiles of the type matched last
		Scenes.Run(2.5f);
		scene.SendMessage("OnClickTutorialEnd", null);	// BlitzInstantFeverEnd -> BlitzPlayLevelUp ends the run
		await Scenes.RunUntil(() => server.Users["blitz-tutorial"].state.accInfinitePlayCount == 1);
		scene.SendMessage("OnClickBlitzGameOverHome", null);
		await Scenes.RunUntil(() => Application.loadedLevelName == "BlitzMenu");
		Assert.Equal("BlitzMenuClick", PlayerPrefs.GetString("TutorialSection"));
	}
}
