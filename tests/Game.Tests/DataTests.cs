using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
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
	public void RefreshingTheStagesKeepsEachWithItsOwnDataAndGimmicksAndATimeBonusAddsFiveMovesOnce()
	{
		Load(9);
		Game.IsItemTimeBonusActive = true;
		Game.GetCurrentStage().LoadCurrentStage();
		Game.GetCurrentStage().LoadCurrentStage();
		Game.IsItemTimeBonusActive = false;
		Assert.Equal(Game.GetCurrentStage().DefaultStageCount + 5f, Game.GetCurrentStage().MaxStageCount);
		ZZDP_Theme theme = Game.Themes.ThemeList[1];
		List<ZZData_Stages> data = ZZDataContainer_163.Instance.theme01_stage;
		List<ZZData_Stages> first = data.GetRange(0, 14);
		data.RemoveRange(0, 14);
		data.InsertRange(14, first);	// stage02's rows before stage01's
		Game.Init();
		Game.Init();
		data.RemoveRange(14, 14);
		data.InsertRange(0, first);
		Assert.Equal("stage01", theme.StageList[0].Name);
		Assert.Same(theme.StageList[4], theme.Stages["stage05"]);
		Assert.Equal(new[] { "1" }, theme.StageList[4].BombTiles);
		Game.Init();
	}

	[Fact]
	public void AFountainSpawnsAPoolTypeAMoverWithNoFreeCellStaysAndOneSpentBombEndsTheGame()
	{
		ZZDP_Tiles tiles = Load(0);
		tiles.TypePool = new List<int> { 5, 7 };
		tiles.TileTable[3][3].AddGimmick(GimmickTiles.Fountain);
		tiles.ProcessFountainTiles(new Hashtable { { "tiles", new List<Point2D> { new Point2D(3, 3) } } });
		Assert.Contains(tiles.SpawnQueue[3][3].Type, tiles.TypePool);
		tiles = Load(0);
		for (int y = 2; y < 11; y++)
			for (int x = 2; x < 11; x++)
				tiles.TileTable[y][x].Type = 1;
		ZZDP_Tile mover = tiles.TileTable[5][5];
		mover.AddGimmick(GimmickTiles.Vanishing);
		mover.IsMove = true;
		mover.DespawnTimer = 0f;
		mover.SpawnTimer = 1f;
		Assert.True(Task.Run(() => tiles.ProcessVanishingTiles()).Wait(5000));
		Assert.True(tiles.SpawnQueue[5][5].CheckForGimmick(GimmickTiles.Vanishing));
		tiles = Load(4);	// stage05: one bomb
		tiles.TileTable.SelectMany(row => row).Single(tile => tile.Type == ZZDP_Stage.Bomb_tile).BombCount = 1;
		Assert.True((bool)tiles.ProcessBombTiles(1)["isGameOver"]);
	}

	[Fact]
	public void ATileReadAfterAnEditShowsTheEditAndAClonesEditsStayInTheClone()
	{
		ZZData_Stages row = new ZZData_Stages { x1 = "{\"type\":6012,\"tileNumber\":1,\"bomb_count\":9}" };
		Assert.Equal(6012, row[0]);
		row.SetTileNumber(0, 4);
		Assert.Equal(4, (int)row.GetTileProp(0)["tileNumber"]);
		ZZData_Stages clone = row.ToClone();
		clone.SetTileProp(0, new Dictionary<string, object> { { "type", 6004 }, { "tileNumber", 2 } });
		Assert.Equal(6004, clone[0]);
		Assert.Equal(6012, row[0]);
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
	public void NewQuestsTakeWhatTheQueueHoldsAndQuestsOfOneCategoryCompleteTogether()
	{
		ZZDP_Quests quests = new ZZDP_Quests();
		quests.InitQuests(new int[0]);
		quests.MainQuestStageSize = 3;
		Assert.Single(quests.UpdateNewQuestList());
		quests.ProcessCompleteQuest(new[] { 1, 2 });
		Assert.Equal(new[] { 1, 2 }, quests.CompleteQuestList.Select(quest => quest.IDNumber));
	}

	[Fact]
	public void AValueCompletesEveryConditionSetItMeetsAndEachConditionIsCheckedAgain()
	{
		ZZKeyValueObserver observer = new ZZKeyValueObserver();
		List<string> completed = new List<string>();
		Action<string, string[]> add = (_name, _conditions) => observer.AddKV(new KVConditions
		{
			conditions = _conditions.Select(item => new KVCondition { leftArg = "score", middleOps = item.Split(' ')[0], rightArg = item.Split(' ')[1] }).ToList(),
			conditionFlags = _conditions.Select(item => false).ToList(),
			onComplete = _object => completed.Add(_name)
		});
		add("100to200", new[] { ">= 100", "<= 200" });
		add("100", new[] { ">= 100" });
		add("50", new[] { ">= 50" });
		add("10", new[] { ">= 10" });
		observer.Score(50);
		observer.Score(250);
		Assert.Equal(new[] { "50", "10", "100" }, completed);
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
