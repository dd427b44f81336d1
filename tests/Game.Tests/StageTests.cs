// Play a stage: the Stage scene (ZZScene_Stage + ZZScene_BaseStage + ZZScene_Common) on taps as the player passes them on.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using GameServer;
using Packet.Web;
using solvoLix.Definition.Type;
using UnityEngine;
using Xunit;

public class StageTests
{
	static readonly Server server = Server.Start();

	static ZZDP_Game Game { get { return ZZGlobalSingletonData<ZZDP_Game>.Instance; } }

	// Logs in _uin and enters stage _stage of theme01 from StageMenu (REQ_STAGE_ENTER), until the timer runs; with _timeBonus, buys one first.
	static async Task Enter(string _uin, int _stage, bool _timeBonus = false)
	{
		await Scenes.LogIn(server, _uin, true);
		PlayerPrefs.SetInt("StageTimedModeTutorial", 1);
		GameObject.Find("Scene_ModeSelect").SendMessage("OnClickStageMode", null);
		await Scenes.RunUntil(() => Application.loadedLevelName == "StageMenu");
		Scenes.Run(0.1f);
		GameObject menu = GameObject.Find("Scene_StageSelect");
		menu.SendMessage("OnClickStageItem", _stage);
		if (_timeBonus)
		{
			Game.Cash = server.Users[_uin].state.cash = GameDefine.StageItemTiemBonusCost;
			menu.SendMessage("OnClickItemTimeBonus", null);
			menu.SendMessage("OnClickItemBuyOK", null);
			await Scenes.RunUntil(() => Game.ItemTimeBonusCount == 1);
			Assert.Equal(new[] { 1, 0, 0 }, server.Users[_uin].state.items);
		}
		menu.SendMessage("OnClickStageStartOK", null);
		await Scenes.RunUntil(() => Application.loadedLevelName == "Stage");
		Scenes.Run(3.5f);
	}

	static void Tile(int _x, int _y)
	{
		GameObject scene = GameObject.Find("Scene_Stage");
		scene.SendMessage("OnClickTile", new ButtonClickParameter { parameter = new Hashtable { { "x", _x }, { "y", _y } }, buttonObject = scene });
	}

	[Fact]
	public async Task PairingTilesClearsTheStageAndTheServerKeepsItsRecord()
	{
		await Enter("stage-clear", 0, true);
		Assert.Equal(Game.GetCurrentStage().StageTime + 5f, Game.MaxTime);	// the time bonus, used up by this stage
		Assert.Equal(0, Game.ItemTimeBonusCount);
		using (Scenes.Log log = new Scenes.Log())
		{
			for (int i = 0; i < 10 && !Game.StageClear; i++)
			{
				var pair = Game.GetCurrentStage().Tiles.FindMatchTiles();
				Tile(pair[0].x, pair[0].y);
				Tile(pair[1].x, pair[1].y);
				Scenes.Run(0.2f);
			}
			Scenes.Run(1f);
			Assert.True(log.Has("BroadCastViewMessage : ShowStageClear"));
			Assert.Equal(StageGrade.Three, Game.GetCurrentStage().Grade);
			GameObject scene = GameObject.Find("Scene_Stage");
			scene.SendMessage("OnClickStageClearHome", null);
			await Scenes.RunUntil(() => log.Has("ShowStageResultQuest"));
			scene.SendMessage("OnClickQuestNext", null);	// the quests the stage completed are shown first
			await Scenes.RunUntil(() => Application.loadedLevelName == "StageMenu");
		}
		STAGE_RECORD record = server.Users["stage-clear"].stages.Single();
		Assert.Equal((int)StageGrade.Three, record.grade);
		Assert.Equal(Game.Score, record.highScore);
		Assert.Equal(Game.Gold, server.Users["stage-clear"].state.gold);	// the stage's gold and the completed quests' rewards on both sides
		Assert.Equal(new[] { 0, 0, 0 }, server.Users["stage-clear"].state.items);	// consumeItems reported the time bonus
	}

	[Fact]
	public async Task AWrongPairCostsAMoveAndTheLastMoveOffersAContinueThatAddsMoves()
	{
		await Enter("stage-moves", 9);	// stage10: NormalTurn, counted in moves
		ZZDP_Stage stage = Game.GetCurrentStage();
		var row = stage.Tiles.TileTable[5];
		int a = row.FindIndex(t => t.Type != ZZDP_Stage.EmptyTile), b = row.FindIndex(t => t.Type != ZZDP_Stage.EmptyTile && t.Type != row[a].Type);
		float moves = stage.StageCount;
		Tile(a, 5);
		Tile(b, 5);
		Assert.Equal(moves - 1, stage.StageCount);
		Assert.Equal(1, stage.MissCount);
		stage.StageCount = 1;
		int failed = Game.FaildStageCount;
		Tile(a, 5);
		Assert.Equal(failed + 1, Game.FaildStageCount);	// ProcessGameOver: no continue yet, so ProcessStageResult offers one
		GameObject.Find("Scene_Stage").SendMessage("OnClickContinueYes", null);
		await Scenes.RunUntil(() => stage.StageCount > 0);
		Assert.Equal(GameDefine.ContinueIncreaseCount, stage.StageCount);
		Assert.Equal(Server.StartCash - GameDefine.ContinueCosumeCash, server.Users["stage-moves"].state.cash);
	}

	[Fact]
	public async Task OutOfTimeAPaidContinueAddsTimeAndAnUnpaidOneIsRefused()
	{
		await Enter("stage-time", 0);
		GameObject scene = GameObject.Find("Scene_Stage");
		Game.TimeRemaining = 0.05f;
		int failed = Game.FaildStageCount;
		Scenes.Run(0.3f);
		Assert.Equal(failed + 1, Game.FaildStageCount);
		float left = Game.TimeRemaining;
		scene.SendMessage("OnClickContinueYes", null);
		await Scenes.RunUntil(() => Game.TimeRemaining > left);
		Assert.Equal(left + GameDefine.ContinueIncreaseTime, Game.TimeRemaining);
		scene.SendMessage("OnCallCompleteContinueAnim", null);	// the continue animation's end restarts the timer
		Scenes.Run(1f);
		Assert.True(Game.TimeRemaining < left + GameDefine.ContinueIncreaseTime - 0.9f);
		Game.Cash = server.Users["stage-time"].state.cash = GameDefine.ContinueCosumeCash - 1;
		scene.SendMessage("OnClickContinueYes", null);
		Scenes.Run(0.5f);
		Assert.Equal(1, Game.GetCurrentStage().ContinueCount);
		Assert.Equal(GameDefine.ContinueCosumeCash - 1, Game.Cash);
	}

	[Fact]
	public async Task BombsThatGoOffEndATimedStageOnceAndStopItsTimer()
	{
		await Enter("stage-bomb", 0);
		foreach (ZZDP_Tile tile in Game.GetCurrentStage().Tiles.TileTable[5].Take(2)) { tile.Type = ZZDP_Stage.Bomb_tile; tile.BombCount = 1; }
		int failed = Game.FaildStageCount;
		Scenes.Run(1.5f);
		float left = Game.TimeRemaining;
		Scenes.Run(2f);
		Assert.Equal(failed + 1, Game.FaildStageCount);
		Assert.Equal(left, Game.TimeRemaining);
	}

	[Fact]
	public async Task TheShuffleItemUsesItsCountAndKeepsTheTiles()
	{
		await Enter("stage-shuffle", 0);
		Game.ItemComboBonusCount = 1;
		Func<string> types = () => string.Join(",", Game.GetCurrentStage().Tiles.TileTable.SelectMany(r => r.Select(t => t.Type)).OrderBy(t => t));
		string before = types();
		GameObject.Find("Scene_Stage").SendMessage("OnClickItemShuffle", null);
		Assert.Equal(0, Game.ItemComboBonusCount);
		Assert.Equal(before, types());
	}

	[Fact]
	public async Task PauseStopsTheTimerAndResumeStartsIt()
	{
		await Enter("stage-pause", 0);
		GameObject scene = GameObject.Find("Scene_Stage");
		scene.SendMessage("OnClickPause", null);
		float left = Game.TimeRemaining;
		Scenes.Run(1f);
		Assert.Equal(left, Game.TimeRemaining);
		scene.SendMessage("OnClickPauseResume", null);
		Scenes.Run(1f);
		Assert.True(Game.TimeRemaining < left - 0.9f);
	}
}
