/*
 * Builds playable level data from row-based data records. ZZDP_Themes creates one ZZDP_Theme per
 * entry of ZZDataContainer_163.Instance.themes. Each theme finds its stage records by reflection
 * on a container field named after its lowercased theme name plus "_stage", cuts them into blocks
 * of 14 records, and builds one ZZDP_Stage per block. A stage's Init reads settings from the
 * options of the block's first four records and copies the 14x14 grid, while LoadCurrentStage must
 * run before play to reset per-play state and build TileMap and Tiles. Combo, score, gold and
 * grade methods read and write shared state on the ZZDP_Game singleton, and ProcessStageGrade can
 * also unlock the next stage or theme.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One stage's parsed layout plus its per-play state. All grids are 14 rows by 14 columns, indexed
/// [row][column], and every loop in this class hard-codes that size.
/// </summary>
public class ZZDP_Stage
{
    public const int EmptyTile = 999, RandomTile = 2000, RandomTilePet = 3000, Xenocide = 6011, InvalidTime = -1, ValidTime = 0, Wall_tile = 6000, WallRed_tile = 6001, WallGreen_tile = 6002, WallBlue_tile = 6003, Key_Pink_tile = 6004, Key_Red_tile = 6008, Key_Green_tile = 6009, Key_Blue_tile = 6010, Bomb_tile = 6012, Switch_Red_tile = 6014, Switch_Green_tile = 6015, Switch_Blue_tile = 6016;
    private string name;
    /// <summary>
    /// grade is the best result kept across plays, while currentGrade is the latest one;
    /// ProcessStageGrade raises grade only when currentGrade is higher.
    /// </summary>
    private StageGrade grade = StageGrade.NotShow;
    private StageGrade currentGrade = StageGrade.NotShow;
    /// <summary>
    /// Init fills tileMapOriginal and tileNumber, and this class never changes them afterwards.
    /// tileMap is rebuilt from tileMapOriginal by LoadCurrentStage, so edits made during play are
    /// dropped on the next load.
    /// </summary>
    private List<List<int>> tileMapOriginal = new List<List<int>>();
    private List<List<int>> tileNumber = new List<List<int>>();
    private List<List<int>> tileMap = new List<List<int>>();
    /// <summary>
    /// Colour indexes from record 1, each one less than the number written in the data; stays empty
    /// for block stages.
    /// </summary>
    private List<int> typePool = new List<int>();
    private ZZDP_Tiles tiles = new ZZDP_Tiles();
    private int highscore;
    private float currentComboTime;
    private float currentHintTime;
    private int currentCombo;
    private int maxCombo = 0;
    /// <summary>
    /// Used by CalculateTileAmount: on wave 3 with 2 walls it gives 8 + 4 * 2 - 2 = 14.
    /// </summary>
    private int baseTileAmount = 8;
    private int incTileAmount = 4;
    private float maxHintTime = 3f;
    /// <summary>
    /// Star thresholds that are compared against remaining time or count. Init overwrites them from
    /// record 3 unless that record is "-".
    /// </summary>
    private float oneStarTime = 0.3f;
    private float twoStarTime = 0.5f;
    /// <summary>
    /// Init sets stageTime and defaultStageCount from the same number. LoadCurrentStage then
    /// derives maxStageCount, and stageCount starts at maxStageCount.
    /// </summary>
    private float stageTime = 10;
    private float defaultStageCount = 10;
    private float stageCount = 10;
    private float maxStageCount = 10;
    private int currentStageRanking;
    private bool isBlockStage;
    private int themeIndex = -1;
    private int missCount;
    private int continueCount;
    private float maxComboTime = 0;
    /// <summary>
    /// Counted by LoadCurrentStage and subtracted in CalculateTileAmount.
    /// </summary>
    private int wallCount = 0;
    private List<List<int>> tileQueue = new List<List<int>>();

    private StageRule rule = StageRule.Empty;

    /// <summary>
    /// Gimmick lists store tile numbers as strings. Each Properties list is appended together with
    /// its matching Tiles list, so index i in both refers to the same tile; vanishingTiles stays
    /// null until InitGimmickProperties runs.
    /// </summary>
    private List<string> vanishingTiles;
    private List<Dictionary<string, object>> vanishingProperties;
    private List<string> fountainTiles = new List<string>();
    private List<Dictionary<string, object>> fountainProperties;
    private List<string> changelingTiles = new List<string>();
    private List<Dictionary<string, object>> changelingProperties;
    private List<string> areaClearTiles = new List<string>();
    private List<string> concentrationTiles = new List<string>();
    private List<string> concentrationInstantTiles = new List<string>();
    private List<string> bombTiles = new List<string>();
    /// <summary>
    /// Appended in step with bombTiles, so bombCountQueue[i] is the count for the tile at
    /// bombTiles[i].
    /// </summary>
    private List<int> bombCountQueue = new List<int>();
    private List<string> freezeTiles = new List<string>();
    private int keyTilesCount = 0;

    public ZZDP_Stage() { }

    /// <summary>
    /// Delegates to Init, which needs at least 14 records in _stages.
    /// </summary>
    public ZZDP_Stage(List<ZZData_Stages> _stages, int _themeIndex)
    {
        Init(_stages, _themeIndex);
    }

    // data member methods
    public string Name
    {
        get { return name; }
        set { name = value; }
    }

    public StageGrade Grade
    {
        get { return grade; }
        set { grade = value; }
    }

    public StageGrade CurrentGrade
    {
        get { return currentGrade; }
        set
        {
            // Every assignment, including the reset to Zero in LoadCurrentStage, passes the grade
            // as an int to the observer's ThreeStar.
            currentGrade = value;
            ZZGlobalSingletonData<ZZKeyValueObserver>.Instance.ThreeStar((int)currentGrade);
        }
    }

    public List<List<int>> TileMapOriginal
    {
        get { return tileMapOriginal; }
        set { tileMapOriginal = value; }
    }

    public List<List<int>> TileNumber
    {
        get { return tileNumber; }
        set { tileNumber = value; }
    }

    public List<List<int>> TileMap
    {
        get { return tileMap; }
        set { tileMap = value; }
    }

    public List<int> TypePool
    {
        get { return typePool; }
        set { typePool = value; }
    }

    public ZZDP_Tiles Tiles
    {
        get { return tiles; }
        set { tiles = value; }
    }

    public int Highscore
    {
        get { return highscore; }
        set { highscore = value; }
    }

    public float CurrentComboTime
    {
        get { return currentComboTime; }
        set { currentComboTime = value; }
    }

    public float CurrentHintTime
    {
        get { return currentHintTime; }
        set { currentHintTime = value; }
    }

    public int CurrentCombo
    {
        get { return currentCombo; }
        set
        {
            // Going through the MaxCombo property here also lets the game-wide ComboRecord rise.
            // The observer is told on every assignment, including the reset to 0 in ResetCombo.
            currentCombo = value;
            if (currentCombo > MaxCombo)
                MaxCombo = currentCombo;
            ZZGlobalSingletonData<ZZKeyValueObserver>.Instance.Combo(currentCombo);
        }
    }

    public int MaxCombo
    {
        get { return maxCombo; }
        set
        {
            maxCombo = value;
            // ComboRecord only ever moves upward from here.
            if (maxCombo > ZZGlobalSingletonData<ZZDP_Game>.Instance.ComboRecord)
                ZZGlobalSingletonData<ZZDP_Game>.Instance.ComboRecord = maxCombo;
        }
    }

    public float OneStarTime
    {
        get { return oneStarTime; }
        set { oneStarTime = value; }
    }

    public float TwoStarTime
    {
        get { return twoStarTime; }
        set { twoStarTime = value; }
    }

    public float StageTime
    {
        get { return stageTime; }
        set { stageTime = value; }
    }

    public float DefaultStageCount
    {
        get { return defaultStageCount; }
        set { defaultStageCount = value; }
    }

    public float StageCount
    {
        get { return stageCount; }
        set { stageCount = value; }
    }

    public float MaxStageCount
    {
        get { return maxStageCount; }
        set { maxStageCount = value; }
    }

    public int CurrentStageRanking
    {
        get { return currentStageRanking; }
        set { currentStageRanking = value; }
    }

    public bool IsBlockStage
    {
        get { return isBlockStage; }
        set { isBlockStage = value; }
    }

    public int ThemeIndex
    {
        get { return themeIndex; }
        set { themeIndex = value; }
    }

    public List<List<int>> TileQueue
    {
        get { return tileQueue; }
        set { tileQueue = value; }
    }

    public int MissCount
    {
        get { return missCount; }
        set { missCount = value; }
    }

    public int ContinueCount
    {
        get { return continueCount; }
        set { continueCount = value; }
    }

    public float MaxComboTime
    {
        // Recomputed on every read, so a modifier of 0.5 gives a 3.0 combo window straight away.
        get { return 2.5f + ZZGlobalSingletonData<ZZDP_Game>.Instance.MaxComboTimeModifier; }
    }

    public StageRule Rule
    {
        get { return rule; }
        set { rule = value; }
    }

    public int WallCount
    {
        get { return wallCount; }
        set { wallCount = value; }
    }

    public List<string> VanishingTiles
    {
        get { return vanishingTiles; }
        set { vanishingTiles = value; }
    }

    public List<Dictionary<string, object>> VanishingProperties
    {
        get { return vanishingProperties; }
        set { vanishingProperties = value; }
    }

    public List<string> FountainTiles
    {
        get { return fountainTiles; }
        set { fountainTiles = value; }
    }

    public List<Dictionary<string, object>> FountainProperties
    {
        get { return fountainProperties; }
        set { fountainProperties = value; }
    }

    public List<string> ChangelingTiles
    {
        get { return changelingTiles; }
        set { changelingTiles = value; }
    }

    public List<Dictionary<string, object>> ChangelingProperties
    {
        get { return changelingProperties; }
        set { changelingProperties = value; }
    }

    public List<string> AreaClearTiles
    {
        get { return areaClearTiles; }
        set { areaClearTiles = value; }
    }

    public List<string> ConcentrationTiles
    {
        get { return concentrationTiles; }
        set { concentrationTiles = value; }
    }

    public List<string> ConcentrationInstantTiles
    {
        get { return concentrationInstantTiles; }
        set { concentrationInstantTiles = value; }
    }

    public List<string> BombTiles
    {
        get { return bombTiles; }
        set { bombTiles = value; }
    }

    public List<int> BombCountQueue
    {
        get { return bombCountQueue; }
        set { bombCountQueue = value; }
    }

    public List<string> FreezeTiles
    {
        get { return freezeTiles; }
        set { freezeTiles = value; }
    }

    public int KeyTilesCount
    {
        get { return keyTilesCount; }
        set { keyTilesCount = value; }
    }

    public bool IsInCountMode()
    {
        // Relies on the declaration order of StageRule: any rule with a higher underlying value
        // than this one counts as a count-based stage.
        return Rule > StageRule.Rule_Time_Count_lose_time_lose_life_to_status;
    }

    public bool IsConcentrationMode()
    {
        return Rule == StageRule.Rule_Concentration_Count || Rule == StageRule.Rule_Concentration_Time;
    }

    // non data member methods
    public float GetCurrentTime()
    {
        // Count stages measure progress with StageCount, and timed stages with the game's
        // remaining time, so the star thresholds compare against whichever of the two applies.
        return IsInCountMode() == true ? StageCount
            : ZZGlobalSingletonData<ZZDP_Game>.Instance.TimeRemaining;
    }

    public static bool isEnemyTile(int _type)
    {
        return _type == (int)BaseTiles.GreenEnemy || _type == (int)BaseTiles.RedEnemy || _type == (int)BaseTiles.NeutralEnemy || _type == (int)BaseTiles.BlueEnemy;
    }

    /// <summary>
    /// Needs Tiles.TileTable to be a full 14x14 grid with no null entries, because every cell's
    /// Type is read. Only Default_Wall is excluded by code, so coloured wall variants are counted.
    /// </summary>
    public int GetNormalTileCount()
    {
        int count = 0;

        for (int i = 0; i < 14; ++i)
            for (int j = 0; j < 14; ++j)
                if (!(Tiles.TileTable[i][j] is ZZDP_TileEnemy)
                    && Tiles.TileTable[i][j].Type != (int)ZZTileType.BLANK
                    && Tiles.TileTable[i][j].Type != (int)WallProperties.Default_Wall)
                    ++count;

        return count;
    }

    /// <summary>
    /// Asks each cell of Tiles.TileTable whether it carries the given gimmick; same 14x14 and
    /// non-null requirement as GetNormalTileCount.
    /// </summary>
    public int GetGimmickTileCount(GimmickTiles _type)
    {
        int count = 0;

        for (int i = 0; i < 14; ++i)
            for (int j = 0; j < 14; ++j)
                if (Tiles.TileTable[i][j].CheckForGimmick(_type))
                    ++count;

        return count;
    }

    public void TrimTiles(int _tileAmount)
    {
        for (int i = 0; i < 14; ++i)
            for (int j = 0; j < 14; ++j)
            {
                // The branches that assign a code to itself keep those cells away from the final
                // negative test. Every other negative code becomes BLANK, and non-negative codes
                // are left as they are.
                if (tileMap[i][j] == (int) ZZTileType.BLANK)
                    tileMap[i][j] = (int) ZZTileType.BLANK;
                else if (tileMap[i][j] == (int) WallProperties.Default_Wall)
                    tileMap[i][j] = (int) WallProperties.Default_Wall;
                else if (tileMap[i][j] == (int) GimmickTiles.VanishingWall)
                    tileMap[i][j] = (int) GimmickTiles.VanishingWall;
                else if (tileMap[i][j] == (int) KeyProperties.RedKey_Green_Door)
                    tileMap[i][j] = (int) KeyProperties.RedKey_Green_Door;
                else if (tileMap[i][j] == (int) KeyProperties.RedKey_Blue_Door)
                    tileMap[i][j] = (int) KeyProperties.RedKey_Blue_Door;
                else if (tileMap[i][j] == (int) KeyProperties.RedKey_Yellow_Door)
                    tileMap[i][j] = (int) KeyProperties.RedKey_Yellow_Door;
                else if (tileMap[i][j] == (int) KeyProperties.Red_Key)
                    tileMap[i][j] = (int) KeyProperties.Red_Key;
                else if (tileMap[i][j] == (int) GimmickTiles.Xenocide)
                    tileMap[i][j] = (int) GimmickTiles.Xenocide;
                else if (tileMap[i][j] < 0) // 나머지 음수들은 전부 기본 블럭으로 취급.
                    tileMap[i][j] = (int)ZZTileType.BLANK;
            }
    }

    /// <summary>
    /// Block layout: record 0 options hold the name, record 1 a comma list of colours or "-",
    /// record 2 a StageRule field name or "-", record 3 "time,twoStar,oneStar" or "-". Records 0 to
    /// 13 also supply the 14 cells of each grid row.
    /// </summary>
    public void Init(List<ZZData_Stages> _stages, int _themeIndex)
    {
        ThemeIndex = _themeIndex;

        // Only a placeholder; LoadCurrentStage builds the real tiles.
        Tiles = new ZZDP_Tiles();
        TypePool.Clear();
        // Clearing here keeps a later re-Init from RefreshStages from appending 14 more rows after
        // the old ones.
        TileMapOriginal.Clear();
        TileNumber.Clear();
        MissCount = 0;

        Name = _stages[0].options;

        string[] temp;

        string result = _stages[1].options;
        // "-" marks a block stage, and TypePool then stays empty.
        IsBlockStage = result == "-";
        if (!isBlockStage)
        {
            string[] ss = result.Split(',');

            foreach (var item in ss)
            {
                // For example, "1,3,4" gives TypePool [0, 2, 3]. An entry that is not a number
                // makes int.Parse throw a FormatException.
                TypePool.Add(int.Parse(item) - 1);  // converting string type color into int type color. 
            }
        }

        result = _stages[2].options;
        if (!string.Equals(result, "-"))
        {
            // Looks up a static field of the StageRule enum whose name matches the text exactly. A
            // name with no such field makes GetField return null, and the GetValue call then
            // throws. With "-", Rule keeps its current value.
            Rule = (StageRule)StageRule.Empty.GetType().GetField(result).GetValue(this);
        }

        result = _stages[3].options;
        if (!string.Equals(result, "-"))
        {
            // For "60,40,20", StageTime, DefaultStageCount and MaxStageCount all become 60,
            // TwoStarTime becomes 40 and OneStarTime becomes 20.
            temp = result.Split(',');
            StageTime = float.Parse(temp[0]);
            DefaultStageCount = float.Parse(temp[0]);
            MaxStageCount = DefaultStageCount;
            TwoStarTime = float.Parse(temp[1]);
            OneStarTime = float.Parse(temp[2]);
        }

        List<int> tileRow = new List<int>();
        List<int> tileNumberRow = new List<int>();

        // 기믹 초기화.
        InitGimmickProperties();

        for (int i = 0; i < 14; ++i)
        {
            tileRow = new List<int>();
            tileNumberRow = new List<int>();

            for (int j = 0; j < 14; ++j)
            {
                // -1 marks a cell that has no property dictionary.
                tileNumberRow.Add(-1);

                // Called first because it can rewrite the "type" entry inside the record's own
                // dictionary, which CheckGimmick and later readers then see.
                CheckTileProperty(_stages[i].tileProperties[j]);
                if (_stages[i].tileProperties[j] != null)
                {
                    // The stored value must be a boxed int, or the unboxing cast throws
                    // InvalidCastException.
                    tileNumberRow[j] = (int)_stages[i].tileProperties[j]["tileNumber"];

                    // 기믹 타일동록.
                    CheckGimmick(_stages[i].tileProperties[j]);
                }

                tileRow.Add(_stages[i][j]);
            }

            TileMapOriginal.Add(tileRow);
            TileNumber.Add(tileNumberRow);
        }
    }

    /// <summary>
    /// ※ 기믹 타일이 새로 생기면 스테이지 Init에 적용하기 앞서 여기서 기믹 리스트 초기화 해줘야함. ※
    /// </summary>
    private void InitGimmickProperties()
    {
        VanishingTiles = new List<string>();
        VanishingProperties = new List<Dictionary<string, object>>();
        FountainTiles = new List<string>();
        FountainProperties = new List<Dictionary<string, object>>();
        ChangelingTiles = new List<string>();
        ChangelingProperties = new List<Dictionary<string, object>>();
        ConcentrationTiles = new List<string>();
        ConcentrationInstantTiles = new List<string>();
        BombTiles = new List<string>();
        BombCountQueue = new List<int>();
        FreezeTiles = new List<string>();
    }

    /// <summary>
    /// Turns base codes plus a colour or fixed-tile entry into a specific type code, written back
    /// into the dictionary, and registers bombs. A missing colour key returns from the whole
    /// method, not just from that check. The checks run in sequence on the type as it has been
    /// rewritten so far, so a Spin_Changer_CW whose fixed_tile holds Bomb's code ends up registered
    /// as a bomb.
    /// </summary>
    private void CheckTileProperty(Dictionary<string, object> _tileProp)
    {
        if (_tileProp == null) return;
        int tileNum = (int)_tileProp["tileNumber"];

        if ((int)_tileProp["type"] == (int)KeyProperties.Red_Key)
        {
            if (!_tileProp.ContainsKey("key_color")) return;

            switch ((int) _tileProp["key_color"])
            {
                // Colour 0 or any value outside 1 to 3 leaves the type unchanged.
                case 0: break;
                case 1: _tileProp["type"] = (int) KeyProperties.RedKey_Green_Door; break;
                case 2: _tileProp["type"] = (int) KeyProperties.RedKey_Blue_Door; break;
                case 3: _tileProp["type"] = (int) KeyProperties.RedKey_Yellow_Door; break;
                default: break;
            }
        }

        if ((int)_tileProp["type"] == (int)WallProperties.Default_Wall)
        {
            if (!_tileProp.ContainsKey("wall_color")) return;

            switch ((int) _tileProp["wall_color"])
            {
                case 0: break;
                case 1: _tileProp["type"] = (int) WallProperties.Light_Wall; break;
                case 2: _tileProp["type"] = (int) WallProperties.Nebula_Wall; break;
                case 3: _tileProp["type"] = (int) WallProperties.Quasar_Wall; break;
                default: break;
            }
        }

        if ((int)_tileProp["type"] == (int)WallProperties.Switch_Door)
        {
            if (!_tileProp.ContainsKey("switch_color")) return;

            switch ((int)_tileProp["switch_color"])
            {
                case 0: break;
                case 1: _tileProp["type"] = (int) WallProperties.Switch_Door_2_Player; break;
                case 2: _tileProp["type"] = (int)WallProperties.Switch_Door_3_Player; break;
                case 3: _tileProp["type"] = (int) WallProperties.Switch_Door_4_Player; break;
                default: break;
            }
        }

        if ((int)_tileProp["type"] == (int)MoverProperties.Spin_Changer_CW)
        {
            if (!_tileProp.ContainsKey("fixed_tile"))
            {
                _tileProp["type"] = (int) EmptyProperties.Empty;
                return;
            }

            // -1 means no fixed tile, so the cell becomes Empty.
            if ((int)_tileProp["fixed_tile"] == -1)
                _tileProp["type"] = (int)EmptyProperties.Empty;
            else
                _tileProp["type"] = (int) _tileProp["fixed_tile"];
        }


        if ((int) _tileProp["type"] == (int) BombProperties.Bomb)
        {
            BombTiles.Add(tileNum.ToString());
            // A bomb entry without "bomb_count" makes this throw KeyNotFoundException.
            BombCountQueue.Add((int)_tileProp["bomb_count"]);
        }
    }

    /// <summary>
    /// The "gimmicks" entry must hold a Dictionary&lt;string, object&gt;[]. With any other type the
    /// as-cast yields null, and the foreach then throws.
    /// </summary>
    private void CheckGimmick(Dictionary<string, object> _tileProp)
    {
        if (_tileProp == null) return;
        if (!_tileProp.ContainsKey("gimmicks")) return;

        var gimmickProps = (_tileProp["gimmicks"] as Dictionary<string, object>[]);
        foreach (var item in gimmickProps)
        {
            if (item == null) continue;

            int tileNum = (int)_tileProp["tileNumber"];
            if ((int)item["type"] == (int)GimmickTiles.Concentration)
            {
                // Instant and delayed concentration tiles go to separate lists.
                if ((bool)item["isInstant"])
                    ConcentrationInstantTiles.Add(tileNum.ToString());
                else
                    ConcentrationTiles.Add(tileNum.ToString());
            }

            if ((int)item["type"] == (int)GimmickTiles.Vanishing)
            {
                // Both flags register the tile in the same way; isDespawn is read only when
                // isSpawn is false, and an entry with neither flag is not recorded.
                if ((bool) item["isSpawn"])
                {
                    VanishingTiles.Add(tileNum.ToString());
                    VanishingProperties.Add(item);
                }
                else if ((bool) item["isDespawn"])
                {
                    VanishingTiles.Add(tileNum.ToString());
                    VanishingProperties.Add(item);
                }
            }

            if ((int) item["type"] == (int) GimmickTiles.Frost)
            {
                FreezeTiles.Add(tileNum.ToString());
            }

            if ((int) item["type"] == (int) GimmickTiles.Fountain)
            {
                FountainTiles.Add(tileNum.ToString());
                FountainProperties.Add(item);
            }

            if ((int) item["type"] == (int) GimmickTiles.Changeling)
            {
                ChangelingTiles.Add(tileNum.ToString());
                ChangelingProperties.Add(item);
            }
        }
    }

    /// <summary>
    /// Resets all per-play state for a fresh attempt. It must run after Init, because it copies
    /// TileMapOriginal and uses the timing values that Init parsed.
    /// </summary>
    public void LoadCurrentStage()
    {
        var GameMgr = ZZGlobalSingletonData<ZZDP_Game>.Instance;
        ResetCombo();
        currentHintTime = 0f;
        WallCount = 0;

        CurrentGrade = StageGrade.Zero;

        // The time bonus adds 5 to both budgets: a StageTime of 60 gives MaxTime and TimeRemaining
        // of 65, and a DefaultStageCount of 60 gives a MaxStageCount of 65.
        if (GameMgr.IsItemTimeBonusActive)
        {
            GameMgr.MaxTime = StageTime + 5f;
            GameMgr.TimeRemaining = StageTime + 5f;
            MaxStageCount = DefaultStageCount + 5f;
        }
        else
        {
            GameMgr.MaxTime = StageTime;
            GameMgr.TimeRemaining = StageTime;
            MaxStageCount = DefaultStageCount;
        }


        StageCount = MaxStageCount;

        // Each row is a new list, so changes to TileMap during play never reach TileMapOriginal.
        TileMap.Clear();
        List<int> tileRow = new List<int>();

        ContinueCount = 0;
        for (int i = 0; i < 14; ++i)
        {
            tileRow = new List<int>();

            for (int j = 0; j < 14; ++j)
            {
                tileRow.Add(TileMapOriginal[i][j]);
                // Only Default_Wall cells are counted, not coloured walls.
                if (TileMapOriginal[i][j] == (int)WallProperties.Default_Wall)
                {
                    ++WallCount;
                }
            }

            TileMap.Add(tileRow);
        }

        // Built last, after TileMap, WallCount and the timers are set, and given this stage.
        Tiles = new ZZDP_Tiles(this);
    }

    protected int CalculateTileAmount()
    {
        // The count grows by incTileAmount with each wave after the first and shrinks by one for
        // each default wall counted in LoadCurrentStage.
        return baseTileAmount + incTileAmount * (ZZGlobalSingletonData<ZZDP_Game>.Instance.CurrentWave - 1) - WallCount;
    }

    /// <summary>
    /// Fills a 14x14 grid with BLANK, so IsTileQueueEmpty returns true right after this call.
    /// </summary>
    protected void InitTileQueue()
    {
        TileQueue = new List<List<int>>();
        List<int> tq = new List<int>();

        for (int i = 0; i < 14; ++i)
        {
            tq = new List<int>();

            for (int j = 0; j < 14; ++j)
            {
                tq.Add((int)ZZTileType.BLANK);
            }

            TileQueue.Add(tq);
        }
    }

    /// <summary>
    /// Stops at the first cell that is not BLANK.
    /// </summary>
    public bool IsTileQueueEmpty()
    {
        for (int i = 0; i < 14; ++i)
            for (int j = 0; j < 14; ++j)
                if (TileQueue[i][j] != (int)ZZTileType.BLANK)
                    return false;

        return true;
    }

    /// <summary>
    /// Path length is the sum of the Manhattan distances between consecutive points. For (0,0),
    /// (0,3), (2,3) the length is 3 + 2 = 5, while an empty or single-point path has length 0.
    /// </summary>
    public virtual int CalculateScore(List<solvoLix.Definition.Type.Point2D> _path)
    {
        int len = 0;

        if (_path.Count == 0)
            return CalculateScore(len, currentCombo);

        solvoLix.Definition.Type.Point2D start = _path[0];

        for (int i = 1; i < _path.Count; ++i)
        {
            len += Mathf.Abs(start.x - _path[i].x);
            len += Mathf.Abs(start.y - _path[i].y);

            start = _path[i];
        }

        return CalculateScore(len, currentCombo);
    }

    /// <summary>
    /// Score = ceil(100 + 2.5c² + 2.5c - 5 + length). Since 2.5c(c+1) is always a multiple of 5,
    /// the result is already whole; for combo 2 and length 5 it is 100 + 15 - 5 + 5 = 115.
    /// </summary>
    private int CalculateScore(int _pathCount, int _currentCombo)
    {
        const float baseScore = 100;
        float ComboScore = Mathf.Pow(_currentCombo, 2);
        float ComboCount_Plus = 2.5f;

        float ComboScore2 = ((ComboScore * ComboCount_Plus) + (ComboCount_Plus * _currentCombo));

        return Mathf.CeilToInt((baseScore + ComboScore2 + -5) + ((_pathCount) * 1));
    }

    /// <summary>
    /// Scores each of the next _comboCount combo values with a path length of 1, without changing
    /// CurrentCombo. From combo 0 with a count of 2 this gives 101 + 111 = 212; a count of 0 or
    /// less gives 0.
    /// </summary>
    public int CalculateBombScore(int _comboCount)
    {
        int score = 0;

        int combo = currentCombo;
        for (int i = 1; i <= _comboCount; ++i)
        {
            score += CalculateScore(1, combo + i);
        }

        return score;
    }

    public virtual int CalculateGold(int _score)
    {
        // With GoldModifier 1, a score of 1150 gives ceil(1.15) = 2, so any positive score with a
        // positive modifier yields at least 1 gold.
        return Mathf.CeilToInt((_score / 1000f) * ZZGlobalSingletonData<ZZDP_Game>.Instance.GoldModifier);
    }

    /// <summary>
    /// The comparisons are strict. With TwoStarTime 40 and OneStarTime 20, a time of 41 gives
    /// Three, exactly 40 gives Two, and 20 or less gives One only if Tiles.CheckStageClear()
    /// reports the board cleared. After grading, it may open the following stage or theme.
    /// </summary>
    public StageGrade ProcessStageGrade(float _time)
    {
        var GameMgr = ZZGlobalSingletonData<ZZDP_Game>.Instance;

        if (_time > TwoStarTime)
        {
            CurrentGrade = StageGrade.Three;
        }
        else if (_time > OneStarTime)
        {
            CurrentGrade = StageGrade.Two;
        }
        else if (_time >= 0 && Tiles.CheckStageClear())
        {
            CurrentGrade = StageGrade.One;
        }
        else
        {
            CurrentGrade = StageGrade.Zero;
        }

        Debug.Log("STAGE GRADE: " + CurrentGrade);
        if (CurrentGrade > Grade)
        {
            Grade = CurrentGrade;
        }
        // A failed attempt never unlocks anything.
        if (CurrentGrade == StageGrade.Zero) return CurrentGrade;
        // On the last stage of the last theme there is nothing further to open.
        if (GameMgr.CurrentStageIndex + 1 >= GameMgr.CurrentTheme.StageList.Count
            && GameMgr.CurrentThemeIndex + 1 >= GameMgr.Themes.ThemeList.Count) return CurrentGrade;

        ZZDP_Stage nextStage;

        if (GameMgr.CurrentStageIndex + 1 >= GameMgr.CurrentTheme.StageList.Count)
        {
            // At the end of a theme, the next theme's first stage opens only once the gained stars
            // reach this theme's ThemeUnlockCount; otherwise nothing opens.
            if (GameMgr.GetGainStageStarCount() >= GameMgr.Themes.ThemeList[GameMgr.CurrentThemeIndex].ThemeUnlockCount)
            {
                nextStage = GameMgr.Themes.ThemeList[GameMgr.CurrentThemeIndex + 1].StageList[0];
                GameMgr.IsNextThemeOpen = true;
            }
            else
            {
                nextStage = null;
                return CurrentGrade;
            }
        }
        else
        {
            // Before the end of a theme, IsNextThemeOpen is also raised when the star count is met
            // and the theme's final stage has at least one star. The following stage in this theme
            // is the candidate either way.
            if ((GameMgr.GetGainStageStarCount() >= GameMgr.Themes.ThemeList[GameMgr.CurrentThemeIndex].ThemeUnlockCount)
                && (int)GameMgr.CurrentTheme.StageList[GameMgr.CurrentTheme.StageList.Count - 1].Grade >= (int)StageGrade.One)
            {
                GameMgr.IsNextThemeOpen = true;
            }
            nextStage = GameMgr.CurrentTheme.StageList[GameMgr.CurrentStageIndex + 1];
        }

        // Only a stage that is still hidden gets opened, so replaying never resets a stage that
        // has already been seen.
        if (nextStage.Grade != StageGrade.NotShow) return CurrentGrade;

        nextStage.Grade = StageGrade.NotEntered;
        GameMgr.IsNextStageOpen = true;

        return CurrentGrade;
    }

    /// <summary>
    /// Uses the same thresholds without side effects and without the board-clear check. Here only a
    /// time above 0 earns One, so a time of exactly 0 is Zero.
    /// </summary>
    public StageGrade GetCurrentStageGrade(float _time)
    {
        if (_time > TwoStarTime) return StageGrade.Three;
        if (_time > OneStarTime) return StageGrade.Two;
        if (_time > 0) return StageGrade.One;
        return StageGrade.Zero;
    }

    public int CalculateCombo()
    {
        // A new chain starts if there is no combo, if the combo window has passed without the
        // combo bonus item, or, outside stage mode, if the game's MaxCombo cap has been reached.
        // For example, CurrentCombo 3 with a combo time of 1.0 against a window of 2.5 becomes 4,
        // while a combo time of 3.0 resets it and yields 1.
        if (CurrentCombo == 0 ||
            (CurrentComboTime > MaxComboTime && !ZZGlobalSingletonData<ZZDP_Game>.Instance.IsItemComboBonusActive) ||
            (!ZZGlobalSingletonData<ZZDP_Game>.Instance.IsStageMode && CurrentCombo >= ZZGlobalSingletonData<ZZDP_Game>.Instance.MaxCombo))
        {
            ResetCombo();
        }
        else
        {
            // A continued chain gets a fresh combo window.
            CurrentComboTime = 0;
        }
        
        CurrentCombo++;

        // In stage mode the game's StageComboCount mirrors the current combo after every change.
        if (ZZGlobalSingletonData<ZZDP_Game>.Instance.IsStageMode)
            ZZGlobalSingletonData<ZZDP_Game>.Instance.StageComboCount = CurrentCombo;

        return CurrentCombo;
    }

    /// <summary>
    /// Increment currentHintTime and returns whether hintTime is max.
    /// </summary>
    public bool CheckHintTime(float _incTime)
    {
        if (CurrentHintTime >= maxHintTime) return false;

        CurrentHintTime += _incTime;

        if (CurrentHintTime >= maxHintTime) return true;

        return false;
    }

    public void ResetCombo()
    {
        // Going through the CurrentCombo property also notifies the observer with 0.
        CurrentCombo = 0;
        CurrentComboTime = 0;

        if (ZZGlobalSingletonData<ZZDP_Game>.Instance.IsStageMode)
            ZZGlobalSingletonData<ZZDP_Game>.Instance.StageComboCount = CurrentCombo;
    }

    public bool IsEasyModeAvailable()
    {
        // Both the random tile count and the type pool of Tiles must exceed 2; for example, 5
        // random tiles with only 2 types is not enough.
        if (Mathf.Min(Tiles.RandomTileCount, Tiles.TypePool.Count) <= 2)
            return false;

        return true;
    }
}

/// <summary>
/// Groups one theme's stages into a dictionary keyed by stage name and a list sorted by name.
/// </summary>
public class ZZDP_Theme
{
    private string themeName;
    private int themeIndex = -1;
    private int themeUnlockCount = -1;
    /// <summary>
    /// Stage names must be unique within a theme, because Dictionary.Add throws ArgumentException
    /// on a duplicate.
    /// </summary>
    private Dictionary<string, ZZDP_Stage> stages = new Dictionary<string, ZZDP_Stage>();
    private List<ZZDP_Stage> stageList = new List<ZZDP_Stage>();

    public ZZDP_Theme(ZZData_Themes _data, int _themeIndex)
    {
        // Finds the theme's data list through a container field named by the lowercased theme
        // text; if no such field exists, GetValue is called on null and throws.
        var list = (List<ZZData_Theme>)ZZDataContainer_163.Instance.GetType().GetField(_data.themes.ToLower()).GetValue(ZZDataContainer_163.Instance);

        ThemeIndex = _themeIndex;
        ThemeName = list[0].name;
        ThemeUnlockCount = _data.unlockCount;
        ParseStages(_themeIndex);
    }

    /// <summary>
    /// This constructor leaves ThemeUnlockCount at -1.
    /// </summary>
    public ZZDP_Theme(List<ZZData_Theme> _data, int _themeIndex)
    {
        ThemeIndex = _themeIndex;
        ThemeName = _data[0].name;
        ParseStages(_themeIndex);
    }

    // data member methods
    public Dictionary<string, ZZDP_Stage> Stages
    {
        get { return stages; }
        set { stages = value; }
    }

    public List<ZZDP_Stage> StageList
    {
        get { return stageList; }
        set { stageList = value; }
    }

    public string ThemeName
    {
        get { return themeName; }
        set { themeName = value; }
    }

    public int ThemeIndex
    {
        get { return themeIndex; }
        set { themeIndex = value; }
    }

    public int ThemeUnlockCount
    {
        get { return themeUnlockCount; }
        set { themeUnlockCount = value; }
    }

    // non data member methods
    private void ParseStages(int _themeIndex)
    {
        var stageDatas =
            (List<ZZData_Stages>)
                ZZDataContainer_163.Instance.GetType()
                    .GetField(ThemeName.ToLower() + "_stage")
                    .GetValue(ZZDataContainer_163.Instance);

        Stages = new Dictionary<string, ZZDP_Stage>();

        // Each stage takes 14 records, and leftover records are ignored: 30 records give 2 stages
        // and the last 2 are not read.
        int stageCount = stageDatas.Count / 14;
        for (int i = 0; i < stageCount; ++i)
        {
            ZZDP_Stage stage = new ZZDP_Stage(stageDatas.GetRange(i * 14, 14), _themeIndex);
            Stages.Add(stage.Name, stage);
            StageList.Add(stage);
        }

        // Sorted with culture-aware string comparison, so "Stage10" comes before "Stage2", and
        // list order can differ from record order.
        StageList.Sort(delegate(ZZDP_Stage left, ZZDP_Stage right)
        {
            return left.Name.CompareTo(right.Name);
        });
    }

    /// <summary>
    /// Re-parses the records into the existing stage objects, so references held elsewhere stay
    /// valid and Grade and Highscore, which Init does not touch, survive.
    /// </summary>
    public void RefreshStages()
    {
        var stageDatas =
        (List<ZZData_Stages>)
            ZZDataContainer_163.Instance.GetType()
                .GetField(ThemeName.ToLower() + "_stage")
                .GetValue(ZZDataContainer_163.Instance);

        Stages = new Dictionary<string, ZZDP_Stage>();

        for (int i = 0; i < StageList.Count; ++i)
        {
            // StageList is sorted by name, so each record block is matched to its stage by name
            // rather than by position. If no stage matches, Find returns null.
            ZZDP_Stage stage = StageList.Find(item => item.Name == stageDatas[i * 14].options);
            stage.Init(stageDatas.GetRange(i * 14, 14), ThemeIndex);
            Stages.Add(stage.Name, stage);
        }
    }
}

/// <summary>
/// Loads every theme and builds a flat list of stages from every theme except index 0.
/// </summary>
public class ZZDP_Themes
{
    private List<ZZDP_Theme> themeList = new List<ZZDP_Theme>();
    private List<ZZDP_Stage> allStageList = new List<ZZDP_Stage>();

    public ZZDP_Themes()
    {
        Init();
    }

    public List<ZZDP_Theme> ThemeList
    {
        get { return themeList; }
        set { themeList = value; }
    }

    public List<ZZDP_Stage> AllStageList
    {
        get { return allStageList; }
        set { allStageList = value; }
    }

    public void Init()
    {
        // ThemeList is cleared so that rebuilding does not duplicate themes.
        ThemeList.Clear();

        for (int i = 0; i < ZZDataContainer_163.Instance.themes.Count; ++i)
        {
            themeList.Add(new ZZDP_Theme(ZZDataContainer_163.Instance.themes[i], i));
        }

        // 0번 테마(themetest)는 제외
        for (int i = 1; i < ThemeList.Count; ++i)
        {
            for (int j = 0; j < ThemeList[i].StageList.Count; ++j)
            {
                AllStageList.Add(ThemeList[i].StageList[j]);
            }
        }
    }

    public ZZDP_Theme GetTheme(int _index)
    {
        return ThemeList[_index];
    }

    /// <summary>
    /// Counts stages in the same order that Init uses for AllStageList, starting from theme 1. It
    /// returns null for a negative index or one past the last stage.
    /// </summary>
    public ZZDP_Stage GetStage(int _index)
    {
        int j = 1;
        int count = 0;
        for (; j < ThemeList.Count; ++j)
        {
            for (int i = 0; i < ThemeList[j].StageList.Count; ++i)
            {
                if (count == _index)
                    return ThemeList[j].StageList[i];

                ++count;
            }
        }

        return null;
    }
}
