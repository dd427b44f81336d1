using System;
using System.Collections.Generic;
using System.Linq;
using solvoLix.Definition.Type;
using UnityEngine;
using Xunit;

public class DataTests
{
	// 퀘스트 완료가 씬에 알린다
	public DataTests()
	{
		if (solvoLix.Scene.ZZScene.Instance == null)
			new GameObject("Scene").AddComponent<solvoLix.Scene.ZZScene>();
	}

	static ZZDP_Game Game { get { return ZZGlobalSingletonData<ZZDP_Game>.Instance; } }

	// theme01 의 스테이지 하나를 판에 깐다
	static ZZDP_Tiles Load(int _stageIndex)
	{
		Game.Init();
		Game.IsStageMode = true;
		Game.LoadTheme(1);
		Game.CurrentStageIndex = _stageIndex;
		Game.GetCurrentStage().LoadCurrentStage();
		return Game.GetCurrentStage().Tiles;
	}

	static List<int> Types(ZZDP_Tiles _tiles)
	{
		return _tiles.TileTable.SelectMany(row => row).Select(tile => tile.Type).Where(type => type != ZZDP_Stage.EmptyTile).OrderBy(type => type).ToList();
	}

	[Fact]
	public void InitBuildsThemesAndStagesFromTheDataAndLoadCurrentStageLaysOutTheBoard()
	{
		ZZDP_Tiles tiles = Load(0);
		Assert.Equal(3, Game.Themes.ThemeList.Count);
		Assert.Equal(50, Game.Themes.ThemeList[1].StageList.Count);
		Assert.Equal("stage01", Game.GetCurrentStage().Name);
		List<int> types = Types(tiles);
		Assert.Equal(8, types.Count);
		Assert.All(types.GroupBy(type => type), group => Assert.True(group.Key < 2 && group.Count() % 2 == 0));
	}

	[Fact]
	public void TwoTilesOfATypePairUpOnlyAlongAFreePath()
	{
		ZZDP_Tiles tiles = Load(1);
		Assert.True(tiles.CalculateMatch(new Point2D(4, 9), new Point2D(5, 9), false, false));
		Assert.False(tiles.CalculateMatch(new Point2D(4, 6), new Point2D(6, 6), false, false));
	}

	[Fact]
	public void WallsStayAndClearingTheKeysClearsAKeyStage()
	{
		ZZDP_Tiles tiles = Load(1);
		Assert.True(tiles.TileTable[6][5].CheckForGimmick(GimmickTiles.Wall));
		Assert.False(tiles.CheckStageClear());
		Assert.True(tiles.CalculateMatch(new Point2D(8, 9), new Point2D(9, 9), false, false));
		tiles.ProcessMatch(new Point2D(8, 9), new Point2D(9, 9));
		Assert.True(tiles.CheckStageClear());
		Assert.Equal(ZZDP_Stage.Wall_tile, tiles.TileTable[6][5].Type);
	}

	[Fact]
	public void ClearingTheLastStageWithEnoughStarsOpensTheNextTheme()
	{
		Load(49);
		Game.Themes.ThemeList[1].StageList.GetRange(0, 7).ForEach(stage => stage.Grade = StageGrade.Three);
		Game.TimeRemaining = 50f;
		Game.ProcessStageEnd();
		Assert.Equal(StageGrade.Three, Game.GetCurrentStage().Grade);
		Assert.True(Game.IsNextThemeOpen);
		Assert.Equal(StageGrade.NotEntered, Game.Themes.ThemeList[2].StageList[0].Grade);
	}

	[Fact]
	public void ShuffleKeepsTheTiles()
	{
		ZZDP_Tiles tiles = Load(9);
		List<int> before = Types(tiles);
		tiles.ShuffleTiles();
		Assert.Equal(before, Types(tiles));
	}

	[Fact]
	public void PetLevelsUpThroughTheExpTable()
	{
		ZZDP_Pet pet = new ZZDP_Pet("Lingling_R3");
		pet.Exp = 250;
		pet.ProcessExpLevelUp();
		Assert.Equal(2, pet.Level);
		Assert.Equal(50, pet.GetRestExp());
	}

	[Fact]
	public void AQuestCompletesWhenTheObservedValueMeetsItsCondition()
	{
		ZZDP_Tiles tiles = Load(1);
		Game.ProcessStageInit();
		Game.Quests.InitQuests(new int[0]);
		ZZDP_Quest quest = Game.Quests.QuestCategory[0][0];
		tiles.ProcessMatch(new Point2D(4, 9), new Point2D(5, 9));
		Assert.False(quest.IsComplete);
		tiles.ProcessMatch(new Point2D(8, 9), new Point2D(9, 9));
		Assert.True(quest.IsComplete);
	}

	[Fact]
	public void StaminaRechargesOneForEachChargeTime()
	{
		ZZDP_Player player = Game.Player;
		player.ServerStamina = 2;
		player.LastStaminaTime = player.ServerTime + (DateTime.Now - player.StartGameTime) - TimeSpan.FromSeconds(GameDefine.StaminaChargeTime * 2 + 10);
		player.InitStamina();
		Assert.Equal(4, player.Stamina);
		Assert.InRange(player.RestStaminaQueue, GameDefine.StaminaChargeTime - 12, GameDefine.StaminaChargeTime - 10);
	}
}
