using System.Collections.Generic;
using UnityEngine;
using solvoLix.Definition.Type;

// 게임 상태: 데이터 테이블의 테마/스테이지, 로그인 응답(ACK_LOGIN)의 유저 기록, 지금 하는 스테이지의 점수와 시간
public class ZZDP_Game
{
	public ZZDP_Player Player = new ZZDP_Player();
	public ZZDP_Themes Themes;
	public ZZDP_Quests Quests = new ZZDP_Quests();
	public ZZDP_Theme CurrentTheme;
	public ZZDP_BlitzStage BlitzStage = new ZZDP_BlitzStage();
	public bool IsGameInit;
	public string UserName = string.Empty;
	public string UserProfileID = string.Empty;
	public int Cash;
	public int Gold;

	// 튜토리얼 (StoreTutorialData 로 기기에 남는다)
	public bool SawTutorialStage;
	public bool SawTutorialBlitz;
	public bool IsBlitzModeOpened;
	public string CurrentTutorialSection = string.Empty;
	public int CurrentTutorialSectionCount = -1;
	public QuestTutorial CurrentQuestTutorial;
	public Point2D TempTutorialPoint = new Point2D(-1, -1);
	public int TempTutorialTileType;

	// 화면 흐름
	public bool IsStageMode = true;
	public bool IsPrevModeSelectScene;
	public bool IsRetryStage;
	public bool IsNextStageOpen;
	public bool IsNextThemeOpen;
	public bool IsNewMassageUpdated;
	public string FaceDoorOpenAnimName = "Open_Stage";
	public int CurrentThemeIndex;
	public int CurrentStageIndex;
	public int LastSelectStageIndex;
	public int CurrentRewardIndex;

	// 펫 메뉴
	public List<ZZDP_Pet> FilteredCharacterList = new List<ZZDP_Pet>();
	public List<ZZDP_Pet> SelectedCharaGachaDPPetList = new List<ZZDP_Pet>();
	public Dictionary<ElementType, bool> FilterButtonStates = new Dictionary<ElementType, bool>();
	public ZZDP_Pet TargetMenuPet;
	public Point2D PetIconPressedPosition = new Point2D(-1, -1);

	// 아이템
	public int ItemTimeBonusCount;
	public int ItemComboBonusCount;
	public int ItemEasyModeCount;
	public bool IsItemTimeBonusActive;
	public bool IsItemComboBonusActive;
	public bool IsItemEasyModeActive;

	// 플레이 중인 스테이지
	public int StageGold;
	public float MaxTime;
	public float TimeRemaining;
	public float TimeBonus;
	public int TimeStop;
	public bool IsTimeStop;
	public bool StageClear;
	public int BonusScore;
	public float BonusScoreModifier;
	public float AttackModifier = 1f;
	public float ExtraAttackModifier = 1f;
	public float MaxComboTimeModifier;
	public int FeverComboModifier;
	public float GoldModifier = 1f;
	public bool IsBlitzFeverMode;
	public bool IsInPairUpMode;
	public float FeverTime = 10f;
	public int MaxCombo = 10;
	public int CurrentWave = 1;
	public int TileCountThreshold;
	public int TileCountInc = 4;
	public float RaceLength = 10000f;
	public int BlitzHighScore;
	public int BlitzTotalScore;

	// 누적 기록 (퀘스트 조건)
	public int PlayCount;
	public int StageFiveComboCount;
	int score;
	int stageComboCount;
	int tilePairCount;
	int faildStageCount;
	int gainGoldFromStage;
	int comboRecord;

	public int Score
	{
		get { return score; }
		set { score = value; ZZGlobalSingletonData<ZZKeyValueObserver>.Instance.Score(score); }
	}

	public int StageComboCount
	{
		get { return stageComboCount; }
		set { stageComboCount = value; ZZGlobalSingletonData<ZZKeyValueObserver>.Instance.StageComboCount(stageComboCount); }
	}

	public int TilePairCount
	{
		get { return tilePairCount; }
		set { tilePairCount = value; ZZGlobalSingletonData<ZZKeyValueObserver>.Instance.TilePairCount(tilePairCount); }
	}

	public int FaildStageCount
	{
		get { return faildStageCount; }
		set { faildStageCount = value; ZZGlobalSingletonData<ZZKeyValueObserver>.Instance.FaildStageCount(faildStageCount); }
	}

	public int GainGoldFromStage
	{
		get { return gainGoldFromStage; }
		set { gainGoldFromStage = value; ZZGlobalSingletonData<ZZKeyValueObserver>.Instance.GainGoldFromStage(gainGoldFromStage); }
	}

	public int ComboRecord
	{
		get { return comboRecord; }
		set { comboRecord = value; ZZGlobalSingletonData<ZZKeyValueObserver>.Instance.MaxCombo(comboRecord); }
	}

	// 스테이지 시작부터 흐른 시간 (스킬로 늘어난 시간 포함)
	public float TimeElapsed
	{
		get { return MaxTime + TimeBonus - TimeRemaining; }
	}

	public int HighestStageClear
	{
		get { return GetHighestClearStageIndex() + 1; }
	}

	public int GainTotalStar
	{
		get { return GetGainStageStarCount(); }
	}

	// 처음 한 번 데이터와 로그인 기록으로 만든다. 다시 부르면 스테이지 데이터만 새로 읽는다 (타일 속성 포함).
	public void Init()
	{
		if (IsGameInit)
		{
			Themes.ThemeList.ForEach(item => item.RefreshStages());
			return;
		}
		IsGameInit = true;
		Themes = new ZZDP_Themes();
		CurrentTheme = Themes.ThemeList[1];
		SawTutorialStage = PlayerPrefs.GetInt("SawTutorialStage") == 1;
		SawTutorialBlitz = PlayerPrefs.GetInt("SawTutorialBlitz") == 1;
		IsBlitzModeOpened = PlayerPrefs.GetInt("IsBlitzModeOpened") == 1;
		CurrentTutorialSection = PlayerPrefs.GetString("TutorialSection", SawTutorialStage ? string.Empty : "StageSelect");
		CurrentTutorialSectionCount = PlayerPrefs.GetInt("TutorialSectionCount", 1);

		Packet.Web.ACK_LOGIN login = ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.LoginPacket;
		if (login == null)
		{
			Quests.InitQuests(new int[0]);
			return;
		}
		UserName = login.personal.nickname;
		Cash = login.cash;
		Gold = login.gold;
		int[] items = login.items ?? new int[3];
		ItemTimeBonusCount = items[0];
		ItemComboBonusCount = items[1];
		ItemEasyModeCount = items[2];
		PlayCount = login.accStagePlay;
		StageFiveComboCount = login.accFiveCombo;
		gainGoldFromStage = login.accGoldFromStage;
		BlitzHighScore = login.infiniteHighScore;
		foreach (Packet.Web.STAGE_RECORD record in login.stageRecords ?? new Packet.Web.STAGE_RECORD[0])
		{
			ZZDP_Stage stage = Themes.AllStageList[record.stageIndex];
			stage.Grade = (StageGrade)record.grade;
			stage.Highscore = record.highScore;
			if (record.grade >= (int)StageGrade.One && record.stageIndex + 1 < Themes.AllStageList.Count && Themes.AllStageList[record.stageIndex + 1].Grade == StageGrade.NotShow)
				Themes.AllStageList[record.stageIndex + 1].Grade = StageGrade.NotEntered;
		}
		Player.InitPlayerData();
		Quests.InitQuests(login.doneQuests ?? new int[0]);
	}

	public void LoadTheme(int _themeIndex)
	{
		CurrentThemeIndex = _themeIndex;
		CurrentTheme = Themes.ThemeList[_themeIndex];
	}

	public ZZDP_Stage GetCurrentStage()
	{
		if (!IsStageMode)
			return BlitzStage;
		return CurrentTheme.StageList[CurrentStageIndex];
	}

	// 모든 테마(0번 제외)를 이은 스테이지 번호
	public int GetHighestClearStageIndex()
	{
		return Themes.AllStageList.FindLastIndex(item => item.Grade >= StageGrade.One);
	}

	public int GetGainStageStarCount()
	{
		int count = 0;
		Themes.AllStageList.ForEach(item => count += Mathf.Max(0, (int)item.Grade));
		return count;
	}

	public void ProcessStageInit()
	{
		Score = 0;
		StageGold = 0;
		TimeBonus = 0f;
		TimeStop = 0;
		TilePairCount = 0;
		StageComboCount = 0;
		BonusScore = 0;
		StageClear = false;
		IsTimeStop = false;
		IsBlitzFeverMode = false;
		BonusScoreModifier = 0f;
		AttackModifier = 1f;
		ExtraAttackModifier = 1f;
		MaxComboTimeModifier = 0f;
		FeverComboModifier = 0;
		CurrentWave = 1;
		// 스테이지 전에 산 부스트는 그 스테이지에서 쓰인다 (Blitz 에는 없다)
		IsItemTimeBonusActive = IsStageMode && ItemTimeBonusCount > 0;
		IsItemComboBonusActive = IsStageMode && ItemComboBonusCount > 0;
		IsItemEasyModeActive = IsStageMode && ItemEasyModeCount > 0;
		if (IsItemTimeBonusActive) ItemTimeBonusCount--;
		if (IsItemComboBonusActive) ItemComboBonusCount--;
		if (IsItemEasyModeActive) ItemEasyModeCount--;
	}

	// 스테이지를 끝낸 결과: 등급, 최고 점수, 누적 기록
	public void ProcessStageEnd()
	{
		ZZDP_Stage stage = GetCurrentStage();
		stage.ProcessStageGrade(stage.GetCurrentTime());
		if (Score > stage.Highscore)
			stage.Highscore = Score;
		Gold += StageGold;	// 서버도 REQ_STAGE_COMPLETE 의 incGold 로 더한다
		ZZKeyValueObserver observer = ZZGlobalSingletonData<ZZKeyValueObserver>.Instance;
		observer.PlayCount(++PlayCount);
		observer.HighestStageClear(HighestStageClear);
		observer.GainTotalStar(GainTotalStar);
	}

	// 튜토리얼 중에는 씬을 옮기는 대신 불린다: 진행을 기기에 남기고, 새 구간이 진행되는 씬으로 간다
	static readonly Dictionary<string, string> tutorialScenes = new Dictionary<string, string>
	{
		{ "StageSelect", "StageMenu" }, { "NextStage", "StageMenu" }, { "StageTutorialEnd", "StageMenu" },
		{ "StagePlay", "Stage" }, { "StageItemPlay", "Stage" },
		{ "TitleBlitz", "ModeSelect" }, { "BlitzStart", "BlitzMenu" }, { "BlitzPlay", "Blitz" }, { "BlitzPlayCharacterChange", "Blitz" },
	};

	public void StoreTutorialData()
	{
		string scene;
		if (tutorialScenes.TryGetValue(CurrentTutorialSection, out scene) && Application.loadedLevelName != scene)
			Application.LoadLevel(scene);
		PlayerPrefs.SetInt("SawTutorialStage", SawTutorialStage ? 1 : 0);
		PlayerPrefs.SetInt("SawTutorialBlitz", SawTutorialBlitz ? 1 : 0);
		PlayerPrefs.SetInt("IsBlitzModeOpened", IsBlitzModeOpened ? 1 : 0);
		PlayerPrefs.SetString("TutorialSection", CurrentTutorialSection);
		PlayerPrefs.SetInt("TutorialSectionCount", CurrentTutorialSectionCount);
	}
}
