/*
 * Keeps a 14 by 14 grid of tiles for a pair-matching board, plus a same-sized spawn queue of tiles
 * waiting to appear, and decides whether two cells can be joined by a route with at most two turns
 * through open cells (fever and pair-up modes skip the route). A constructor builds the grid from
 * a stage: it attaches gimmicks, fills random placeholder cells with types that come in pairs,
 * then reshuffles until some pair can match. CalculateMatch is the core test, and it rebuilds the
 * shared path list. ProcessMatch and the finder methods read that list, so the route seen after a
 * call belongs to the last pair tested. Timed effects (vanishing, fountain, changeling, bomb) are
 * advanced by separate Process methods that read elapsed time and the current stage from the game
 * singleton.
 */
using solvoLix.Definition.Type;
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// Cells are addressed as TileTable[row][column], that is [y][x], while Point2D carries x as the
/// column and y as the row; every method here follows that order.
/// </summary>
public class ZZDP_Tiles {
	public const int lowerLimit = 0;
	/// <summary>
	/// Side length of the square board; loops run from 0 to upperLimit - 1, so the last valid index
	/// is 13, which CalculateSurroundMatch writes out directly.
	/// </summary>
	public const int upperLimit = 14;
	
	/// <summary>
	/// Tile count given to the second constructor; it bounds which stage tile numbers receive
	/// number-based gimmicks and is passed to TrimTiles. The stage-only constructor leaves it at 0.
	/// </summary>
	private int tileAmount;
    /// <summary>
    /// Set by ProcessHint to one less than the count it receives.
    /// </summary>
    private int hintCount;
    /// <summary>
    /// Number of plain RandomTile placeholders that MakeTileTable filled; pet placeholders and
    /// frozen cells are not counted.
    /// </summary>
    private int randomTileCount;
    /// <summary>
    /// Main board; only CheckForGimmickTiles builds its rows, so the default constructor leaves it
    /// empty.
    /// </summary>
    private List<List<ZZDP_Tile>> tileTable = new List<List<ZZDP_Tile>>();
	/// <summary>
	/// Parallel grid of tiles waiting to appear in the same board cell; a slot whose Type is
	/// EmptyTile holds nothing. MakeVanishingTiles and ProcessFountainTiles fill it, and
	/// CalculateMatch, CheckTileGameOver and CheckForShuffle can treat queued tiles as present.
	/// </summary>
	private List<List<ZZDP_Tile>> spawnQueue = new List<List<ZZDP_Tile>>();
	/// <summary>
	/// Types configured by the stage; InitTypePool derives TypePool from it, and TypePool may end
	/// up being this very list.
	/// </summary>
	private List<int> defaultTypePool = new List<int>();
	private List<int> typePool = new List<int>();
	/// <summary>
	/// (-1, -1) marks no cell; ClearIndexInfo puts both indices back to that after a match or an
	/// explosion.
	/// </summary>
	private solvoLix.Definition.Type.Point2D prevIndex = new solvoLix.Definition.Type.Point2D(-1, -1);
	private solvoLix.Definition.Type.Point2D currentIndex = new solvoLix.Definition.Type.Point2D(-1, -1);
	/// <summary>
	/// Route of the last successful CalculateMatch, as 2 to 4 points from the first tile to the
	/// second. Each CalculateMatch clears it first and leaves it empty when it returns false.
	/// </summary>
	private List<solvoLix.Definition.Type.Point2D> path = new List<solvoLix.Definition.Type.Point2D>();
    
    // ITEM/// keep track of last 3 tile types picked
    private int prePreviousType = ZZDP_Stage.EmptyTile;
    /// <summary>
    /// History shifted by ProcessMatch; the two older slots never keep RandomTilePet, which is
    /// blanked to EmptyTile as it moves down.
    /// </summary>
    private int previousType = ZZDP_Stage.EmptyTile;
    private int currentType = ZZDP_Stage.EmptyTile;
    /// <summary>
    /// Holds at most one remembered type for GetRandomTileType, so that its results come in equal
    /// pairs.
    /// </summary>
    private List<int> randomTypeQueue = new List<int>();
	
	/// <summary>
	/// Builds nothing: TileTable and SpawnQueue stay empty lists, so the board methods need one of
	/// the stage constructors.
	/// </summary>
	public ZZDP_Tiles() {
		
	}
	
	/// <summary>
	/// Passes 999 where a tile amount goes, so the gimmick lists apply to every stage tile number
	/// from 1 to 999; TileAmount itself stays 0. The order is fixed: CheckForGimmickTiles creates
	/// the tile rows that InitTileTable writes into, and the pair fill runs before
	/// CheckTileShuffle, which needs the finished types to test for a match.
	/// </summary>
	public ZZDP_Tiles(ZZDP_Stage _stage) {
		DefaultTypePool = _stage.TypePool;
        InitTypePool();
		// Gimmicks are attached from the stage map as it stands before TrimTiles runs on the next
		// line.
		CheckForGimmickTiles(_stage, 999);
        _stage.TrimTiles(999);
		// Re-reads types from the trimmed map into the same tile objects, so the gimmicks stay
		// while the types follow the trim.
		InitTileTable(_stage);
		// Unfrozen placeholders are filled first, frozen ones right after from a separate pool;
		// each fill pairs types only within its own set of cells.
		MakeTileTable();
        MakeFreezeTileTable();
		// The result is not used here; the board may be left in a shuffled layout.
		CheckTileShuffle();
	}
	
	/// <summary>
	/// Same sequence as the stage-only constructor, except the given amount is stored in TileAmount
	/// and bounds both the gimmicked tile numbers and the trim.
	/// </summary>
	public ZZDP_Tiles(ZZDP_Stage _stage, int _tileAmount) {
		DefaultTypePool = _stage.TypePool;
        InitTypePool();
		TileAmount = _tileAmount;
		CheckForGimmickTiles(_stage, TileAmount);
		_stage.TrimTiles(TileAmount);
		InitTileTable(_stage);
		MakeTileTable();
        MakeFreezeTileTable();
        CheckTileShuffle();
	}
	
	public List<List<ZZDP_Tile>> TileTable {
		get {
			return this.tileTable;
		}
		set {
			this.tileTable = value;
		}
	}
	
	public List<List<ZZDP_Tile>> SpawnQueue {
		get {
			return this.spawnQueue;
		}
		set {
			this.spawnQueue = value;
		}
	}
	
	public List<int> DefaultTypePool {
		get {
			return this.defaultTypePool;
		}
		set {
			this.defaultTypePool = value;
		}
	}
	
	public List<int> TypePool {
		get {
			return this.typePool;
		}
		set {
			this.typePool = value;
		}
	}
	
	public int TileAmount {
		get {
			return this.tileAmount;
		}
		set {
			this.tileAmount = value;
		}
	}
	
	public solvoLix.Definition.Type.Point2D PrevIndex {
		get {
			return this.prevIndex;
		}
		set {
			this.prevIndex = value;
		}
	}
	
	public solvoLix.Definition.Type.Point2D CurrentIndex {
		get {
			return this.currentIndex;
		}
		set {
			this.currentIndex = value;
		}
	}
	
	/// <summary>
	/// Exposes the live path list. ProcessMatch hands out this same object, so a caller who keeps
	/// it across another CalculateMatch will see it cleared and refilled.
	/// </summary>
	public List<solvoLix.Definition.Type.Point2D> Path {
		get {
			return this.path;
		}
		set {
			this.path = value;
		}
	}
    
    public int HintCount {
        get { return this.hintCount; }
        set { this.hintCount = value; }
    }
    
    /// /// ITEM keep track of last 3 tile types picked
    /// 
    /// PrePrevious Type
    /// 
    public int PrePreviousType {
        get { return this.prePreviousType; }
        set { this.prePreviousType = value; }
    }
    
    /// /// ITEM keep track of last 3 tile types picked
    /// 
    /// Previous Type
    /// 
    public int PreviousType {
        get { return this.previousType; }
        set { this.previousType = value; }
    }
    
    /// /// ITEM keep track of last 3 tile types picked
    /// 
    /// Current Type
    /// 
    public int CurrentType {
        get { return this.currentType; }
        set { this.currentType = value; }
    }
	
    /// <summary>
    /// In item easy mode with more than one stage type, copies the pool without its last fifth,
    /// rounded down but at least one type. Otherwise TypePool becomes the stage list itself.
    /// Example: 12 types keep the first 10 (12 / 5 = 2 dropped), 4 types keep 3, and a single-type
    /// pool is never cut.
    /// </summary>
    private void InitTypePool() {
        
        ZZDP_Game game = ZZGlobalSingletonData<ZZDP_Game>.Instance;
        
        if(game.IsItemEasyModeActive && this.DefaultTypePool.Count > 1) {
            this.TypePool = new List<int>();
            
            int dontIncludeCount = 1;
            if(this.DefaultTypePool.Count > 5) {
                dontIncludeCount = this.DefaultTypePool.Count / 5;
            }
            // The dropped types are the ones at the end of the list, so the stage's ordering
            // decides which types easy mode removes.
            for(int i = 0; i < this.DefaultTypePool.Count - dontIncludeCount; i++) {
                this.TypePool.Add(this.DefaultTypePool[i]);
            }
        }
 
        else {
            // List assignment shares the object, so any change made through TypePool also changes
            // DefaultTypePool.
            this.TypePool = this.DefaultTypePool;
        }
    }
	
	/// <summary>
	/// Copies each cell's type from the stage map into the tile object already in TileTable. It
	/// also appends one row of empty tiles to SpawnQueue per board row, giving a 14 by 14 queue
	/// when it started empty. It must follow CheckForGimmickTiles, which creates those tile
	/// objects.
	/// </summary>
	private void InitTileTable(ZZDP_Stage _stage) {
		for(int j = 0; j < ZZDP_Tiles.upperLimit; j++) {
			List<ZZDP_Tile> spawnRow = new List<ZZDP_Tile>();
			
			for(int k = 0; k < ZZDP_Tiles.upperLimit; k++) {
				// Only Type is overwritten; gimmicks and timers set earlier stay on the tile.
				this.TileTable[j][k].Type = _stage.TileMap[j][k];
				
				ZZDP_Tile spawnTile = new ZZDP_Tile();
				spawnTile.Type = ZZDP_Stage.EmptyTile;
				
				spawnRow.Add(spawnTile);
			}
			
			this.SpawnQueue.Add(spawnRow);
		}
        
        // ITEM/// keep track of last 3 tile types picked
        PrePreviousType = ZZDP_Stage.EmptyTile;
        // Resets the history so the first ProcessMatch on a new board starts from empty slots.
        PreviousType = ZZDP_Stage.EmptyTile;
        CurrentType = ZZDP_Stage.EmptyTile;
	}
	
	/// <summary>
	/// Rebuilds TileTable as fresh tiles from the stage map, then tags cells. Wall, key and
	/// xenocide gimmicks come from the cell's type. The rest come from the stage tile number for
	/// the cell, matched against lists of number strings. Lists with properties are read in
	/// parallel, so entry k of a tile list uses entry k of its property list.
	/// </summary>
	public void CheckForGimmickTiles(ZZDP_Stage _stage, int _tileAmount) {
        TileTable = new List<List<ZZDP_Tile>>();
        for (int i = 0; i < ZZDP_Tiles.upperLimit; i++) {
            List<ZZDP_Tile> tileRow = new List<ZZDP_Tile>();
            for (int j = 0; j < ZZDP_Tiles.upperLimit; j++) {
                tileRow.Add(new ZZDP_Tile(_stage.TileMap[i][j]));
            }
            TileTable.Add(tileRow);
        }
        
		for(int i = 0; i < ZZDP_Tiles.upperLimit; i++) {
			for(int j = 0; j < ZZDP_Tiles.upperLimit; j++) {
				// Only tile numbers from 1 to _tileAmount get the number-based gimmicks below; 0
				// and negative numbers are never tagged.
				int tNum = _stage.TileNumber[i][j];
                
				if (TileTable[i][j].Type == ZZDP_Stage.Wall_tile) {
                    TileTable[i][j].AddGimmick(GimmickTiles.Wall);
                }
                
                if (TileTable[i][j].Type == ZZDP_Stage.WallRed_tile) {
                    TileTable[i][j].AddGimmick(GimmickTiles.WallRed);
                }
                
                if (TileTable[i][j].Type == ZZDP_Stage.WallGreen_tile) {
                    TileTable[i][j].AddGimmick(GimmickTiles.WallGreen);
                }
                
                if (TileTable[i][j].Type == ZZDP_Stage.WallBlue_tile) {
                    TileTable[i][j].AddGimmick(GimmickTiles.WallBlue);
                }
                
                if(TileTable[i][j].Type == ZZDP_Stage.Key_Pink_tile) {
                    TileTable[i][j].AddGimmick(GimmickTiles.Key);
                    // Key counts go to the current stage in the game singleton, which is the
                    // counter CheckStageClear reads, not necessarily _stage; this method only
                    // increments it.
                    ZZGlobalSingletonData<ZZDP_Game>.Instance.GetCurrentStage().KeyTilesCount++;
                }
                if(TileTable[i][j].Type == ZZDP_Stage.Key_Red_tile) {
                    TileTable[i][j].AddGimmick(GimmickTiles.KeyRed);
                    ZZGlobalSingletonData<ZZDP_Game>.Instance.GetCurrentStage().KeyTilesCount++;
                }
                if(TileTable[i][j].Type == ZZDP_Stage.Key_Green_tile) {
                    TileTable[i][j].AddGimmick(GimmickTiles.KeyGreen);
                    ZZGlobalSingletonData<ZZDP_Game>.Instance.GetCurrentStage().KeyTilesCount++;
                }
                if(TileTable[i][j].Type == ZZDP_Stage.Key_Blue_tile) {
                    TileTable[i][j].AddGimmick(GimmickTiles.KeyBlue);
                    ZZGlobalSingletonData<ZZDP_Game>.Instance.GetCurrentStage().KeyTilesCount++;
                }

                // CalculateMatch lets a Xenocide tile pair with any tile whose type is below 1000.
                if(TileTable[i][j].Type == ZZDP_Stage.Xenocide)
                    TileTable[i][j].AddGimmick(GimmickTiles.Xenocide);
                
                if(tNum > 0 && tNum <= _tileAmount) {
                    // Each entry must parse as an int or int.Parse throws; AddGimmick is called
                    // once per matching entry.
                    foreach(string s in _stage.ConcentrationTiles) {
                        if(tNum == int.Parse(s)) {
                            TileTable[i][j].AddGimmick(GimmickTiles.Concentration);
                        }
                    }
                    
                    foreach(string s in _stage.ConcentrationInstantTiles) {
                        if(tNum == int.Parse(s)) {
                            TileTable[i][j].AddGimmick(GimmickTiles.ConcentrationInstant);
                        }
                    }
                    
                    // On concentration rule stages every numbered tile in range gets the gimmick,
                    // listed or not; the rule is read from the current stage in the game
                    // singleton.
                    if (ZZGlobalSingletonData<ZZDP_Game>.Instance.GetCurrentStage().Rule == StageRule.Rule_Concentration_Count ||
                        ZZGlobalSingletonData<ZZDP_Game>.Instance.GetCurrentStage().Rule == StageRule.Rule_Concentration_Time) {
                        TileTable[i][j].AddGimmick(GimmickTiles.Concentration);
                    }
                    
                    if (ZZGlobalSingletonData<ZZDP_Game>.Instance.GetCurrentStage().Rule == StageRule.Rule_Concentration_Instant_Count ||
                        ZZGlobalSingletonData<ZZDP_Game>.Instance.GetCurrentStage().Rule == StageRule.Rule_Concentration_Instant_Time) {
                        TileTable[i][j].AddGimmick(GimmickTiles.ConcentrationInstant);
                    }
                    
                    foreach(string s in _stage.AreaClearTiles) {
                        if(tNum == int.Parse(s))
                            TileTable[i][j].AddGimmick(GimmickTiles.AreaClear);
                    }
                    
					// count is the position inside VanishingTiles and advances for every entry,
					// matched or not, so it stays aligned with VanishingProperties.
					int count = 0;
                    foreach(string s in _stage.VanishingTiles) {
                        if(tNum == int.Parse(s)) {
                            TileTable[i][j].AddGimmick(GimmickTiles.Vanishing);
							
							Dictionary<string, object> vanish = _stage.VanishingProperties[count];

							// Times are strings parsed with float.Parse, while the flags and
							// tileCount are cast directly and so must already be bool and int in
							// the dictionary.
							TileTable[i][j].VanishStartDelay = float.Parse((string)vanish["vanishStartDelay"]);

							if((bool)vanish["isSpawn"]) {
								TileTable[i][j].SpawnTime = float.Parse((string)vanish["spawn"]);
							}
							
							if((bool)vanish["isDespawn"]) {
								TileTable[i][j].DespawnTime = float.Parse((string)vanish["despawn"]);
								// The shorter phase fires first at its own time, and the other is
								// pushed back by the sum. Example: spawn 5 and despawn 2 give
								// DespawnTimer 2 and SpawnTimer 7; spawn 2 and despawn 5 give
								// SpawnTimer 2 and DespawnTimer 7.
								if(TileTable[i][j].DespawnTime <= TileTable[i][j].SpawnTime) {
									TileTable[i][j].DespawnTimer = TileTable[i][j].DespawnTime;
								}
								else {
									TileTable[i][j].DespawnTimer = TileTable[i][j].DespawnTime + TileTable[i][j].SpawnTime;
								}
							}
							else {
								// InvalidTime switches the despawn off, since MakeVanishingTiles
								// only fires timers greater than InvalidTime.
								TileTable[i][j].DespawnTimer = ZZDP_Stage.InvalidTime;
							}
							
							// Ties go to despawn: with spawn 3 and despawn 3 the check above gives
							// DespawnTimer 3 and this one gives SpawnTimer 6, so the tile leaves
							// before it returns.
							if((bool)vanish["isSpawn"]) {
								if(TileTable[i][j].SpawnTime < TileTable[i][j].DespawnTime) {
									TileTable[i][j].SpawnTimer = TileTable[i][j].SpawnTime;
								}
								else {
									TileTable[i][j].SpawnTimer = TileTable[i][j].DespawnTime + TileTable[i][j].SpawnTime;
								}
							}
							else {
								TileTable[i][j].SpawnTimer = ZZDP_Stage.InvalidTime;
							}

							TileTable[i][j].IsMove = (bool)vanish["isMove"];
							TileTable[i][j].IsLoop = (bool)vanish["isLoop"];
							TileTable[i][j].TileCount = (int)vanish["tileCount"];
                        }
						count++;
                    }
					
					count = 0;
                    foreach(string s in _stage.BombTiles) {
                        if(tNum == int.Parse(s)) {
                            TileTable[i][j].AddGimmick(GimmickTiles.Bomb);
							
							// BombCountQueue is indexed by the same running position as BombTiles.
							TileTable[i][j].BombCount = _stage.BombCountQueue[count];
                        }
						count++;
                    }
					
					count = 0;
                    foreach(string s in _stage.FountainTiles) {
                        if(tNum == int.Parse(s)) {
                            TileTable[i][j].AddGimmick(GimmickTiles.Fountain);

							// FountainProperties is read at the same position as the matching
							// FountainTiles entry.
							Dictionary<string, object> fountain = _stage.FountainProperties[count];
							TileTable[i][j].FountainDelay = float.Parse((string)fountain["delay"]);
                        }
						count++;
                    }
					
					count = 0;
                    foreach(string s in _stage.ChangelingTiles) {
                        if(tNum == int.Parse(s)) {
                            TileTable[i][j].AddGimmick(GimmickTiles.Changeling);
							
							Dictionary<string, object> changeling = _stage.ChangelingProperties[count];
							TileTable[i][j].ChangelingDelay = float.Parse((string)changeling["delay"]);
							// The timer starts equal to the delay, so the first change is due when
							// TimeElapsed reaches one delay.
							TileTable[i][j].ChangelingTimer = float.Parse((string)changeling["delay"]);
                        }
						count++;
                    }
                }
            }
        }
	}
	
    public int RandomTileCount {
        get { return this.randomTileCount; }
        set { this.randomTileCount = value; }
    }
        
	/// <summary>
	/// Fills every unfrozen RandomTile or RandomTilePet placeholder with a real type, placing each
	/// type an even number of times. Example: 20 cells and 6 types keep all 6 types (20 / 2 = 10 is
	/// not below 6). dupCount = 20 / 12 = 1 and remainCount = (20 % 12) / 2 = 4, which gives 6
	/// fixed pairs plus 4 random pairs, 20 types in all.
	/// </summary>
	public void MakeTileTable() {
        int tileCnt = 0;
        RandomTileCount = 0;
        foreach (List<ZZDP_Tile> tileRow in TileTable) {
            foreach (ZZDP_Tile z in tileRow) {
                // Pet placeholders draw from the same pool as plain ones; only plain ones raise
                // RandomTileCount.
                if (z.Type == ZZDP_Stage.RandomTile || z.Type == ZZDP_Stage.RandomTilePet) {
                    if (!z.CheckForGimmick(GimmickTiles.Freeze)) {
                        tileCnt++;
                    
                        if (z.Type == ZZDP_Stage.RandomTile) {
                            RandomTileCount++;
                        }
                    }
                }
            }
        }
        
        // With no placeholders nothing changes and the pool is not touched.
        if (tileCnt <= 0) {
            Debug.Log("zero tiles");
            return;
        } 
        
        List<int> poolClone = new List<int>();
        foreach (int i in TypePool) {
            poolClone.Add(i);
        }
        
        // Keeps only the first tileCnt / 2 types so every kept type can get at least one pair; for
        // example, 6 cells and 8 types leave 3 types.
        if ((tileCnt / 2) < poolClone.Count) {
            poolClone.RemoveRange(tileCnt / 2, poolClone.Count - (tileCnt / 2));
        }

        // dupCount pairs of every kept type, then remainCount extra pairs of random kept types;
        // each step adds two entries, so the list length equals tileCnt when tileCnt is even.
        int dupCount = tileCnt / (poolClone.Count * 2);
        int remainCount = (tileCnt % (poolClone.Count * 2)) / 2;

        List<int> fullPool = new List<int>();
        
        foreach (int i in poolClone) {
            for (int j = 0; j < dupCount; j++) {
                fullPool.Add(i);
                fullPool.Add(i);
            }
        }

        for (int j = 0; j < remainCount; j++) {
            int randIdx = UnityEngine.Random.Range(0, poolClone.Count);
            fullPool.Add(poolClone[randIdx]);
            fullPool.Add(poolClone[randIdx]);
        }

        // The shuffle spreads the fixed and random pairs over the board.
        fullPool = ExtRandom<int>.Shuffle(fullPool);

        // This second pass uses the same filter and row-major order as the count, so fullPool is
        // consumed one entry per counted cell.
        tileCnt = 0;
        for (int i = 0; i < TileTable.Count; i++) {
            for (int j = 0; j < TileTable[i].Count; j++) {
                if (TileTable[i][j].Type == ZZDP_Stage.RandomTile || TileTable[i][j].Type == ZZDP_Stage.RandomTilePet) {
                    if (!TileTable[i][j].CheckForGimmick(GimmickTiles.Freeze)) {
                        TileTable[i][j].Type = fullPool[tileCnt];
                        tileCnt++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same pairing scheme as MakeTileTable but only for frozen RandomTile cells, so frozen tiles
    /// pair among themselves; pet placeholders are left out here.
    /// </summary>
    public void MakeFreezeTileTable() {
        int tileCnt = 0;
        foreach (List<ZZDP_Tile> tileRow in TileTable) {
            foreach (ZZDP_Tile z in tileRow) {
                // MakeTileTable skips frozen cells, so when this runs after it these cells still
                // hold the placeholder type.
                if (z.Type == ZZDP_Stage.RandomTile && z.CheckForGimmick(GimmickTiles.Freeze)) {
                    tileCnt++;
                }
            }
        }
        
        if (tileCnt <= 0) {
            Debug.Log("zero tiles");
            return;
        } 
        
        List<int> poolClone = new List<int>();
        foreach (int i in TypePool) {
            poolClone.Add(i);
        }
        
        if ((tileCnt / 2) < poolClone.Count) {
            poolClone.RemoveRange(tileCnt / 2, poolClone.Count - (tileCnt / 2));
        }
        
        int dupCount = tileCnt / (poolClone.Count * 2);
        int remainCount = (tileCnt % (poolClone.Count * 2)) / 2;
        
        List<int> fullPool = new List<int>();
        
        foreach (int i in poolClone) {
            for (int j = 0; j < dupCount; j++) {
                fullPool.Add(i);
                fullPool.Add(i);
            }
        }
        
        for (int j = 0; j < remainCount; j++) {
            int randIdx = UnityEngine.Random.Range(0, poolClone.Count);
            fullPool.Add(poolClone[randIdx]);
            fullPool.Add(poolClone[randIdx]);
        }
        
        fullPool = ExtRandom<int>.Shuffle(fullPool);
        
        tileCnt = 0;
        for (int i = 0; i < TileTable.Count; i++) {
            for (int j = 0; j < TileTable[i].Count; j++) {
                if (TileTable[i][j].Type == ZZDP_Stage.RandomTile && TileTable[i][j].CheckForGimmick(GimmickTiles.Freeze)) {
                    TileTable[i][j].Type = fullPool[tileCnt];
                    tileCnt++;
                }
            }
        }
    }

	/// <summary>
	/// Sets both indices back to (-1, -1), meaning no cell is selected.
	/// </summary>
	public void ClearIndexInfo() {
		PrevIndex = new solvoLix.Definition.Type.Point2D(-1, -1);
		CurrentIndex = new solvoLix.Definition.Type.Point2D(-1, -1);
	}

    /// <summary>
    /// Accepts a tap near the target. If point2 does not match point1, the neighbours of point2
    /// inside the board (up to 8) are tried in row-major order and the first match wins.
    /// returnPoint is (-1, -1) on failure; on success path holds that route.
    /// </summary>
    public bool CalculateSurroundMatch(solvoLix.Definition.Type.Point2D point1, solvoLix.Definition.Type.Point2D point2, ref solvoLix.Definition.Type.Point2D returnPoint) {
        solvoLix.Definition.Type.Point2D resultPoint = new solvoLix.Definition.Type.Point2D(-1, -1);
        if (CalculateMatch(point1, point2, false, false)) {
            returnPoint = point2;
            return true;
        }

        // Bounds are clamped to 0..13, so edge cells have fewer neighbours; point1 and point2 are
        // skipped.
        for (int y = Mathf.Max(0, point2.y - 1); y <= Mathf.Min(13, point2.y + 1); y++) {
            for (int x = Mathf.Max(0, point2.x - 1); x <= Mathf.Min(13, point2.x + 1); x++) {
                solvoLix.Definition.Type.Point2D checkPoint = new solvoLix.Definition.Type.Point2D(x, y);
                if (point1 == checkPoint || point2 == checkPoint) {
                    continue;
                }

                if (CalculateMatch(point1, checkPoint, false, false)) {
                    returnPoint = checkPoint;
                    return true;
                }
            }
        }
       
        returnPoint = resultPoint;
        return false;
    }

    //tile to tile collision tiles
    public bool CalculateMatch(solvoLix.Definition.Type.Point2D point1, solvoLix.Definition.Type.Point2D point2, bool _vanishQueueCheck, bool _gameOverCheck) {
        // Tests whether the tiles at point1 and point2 may be removed together and, if so, leaves
        // the route in path. Checks go in order: enemy endpoints, identical points, type
        // compatibility, mode overrides, then straight, one-turn and two-turn routes.
        // _vanishQueueCheck also compares queued spawn tiles; _gameOverCheck makes
        // IsTileEmptyOrItem treat vanishing and coloured wall tiles as open.
        int x = point1.x;
        int y = point1.y;
        int x2 = point2.x;
        int y2 = point2.y;

        // Cleared first, so a false result leaves path empty and a true one holds only this route.
        path.Clear();

        if (ZZDP_Stage.isEnemyTile(tileTable[y][x].Type) || ZZDP_Stage.isEnemyTile(tileTable[y2][x2].Type)) {
            return false;
        }
                
        if (x == x2 && y == y2) {
            return false;
        }

        // Types are compatible when equal, or when one is Xenocide and the other is below 1000.
        // With the queue check, the pair also passes when either cell's table tile is compatible
        // with the other cell's queued tile. Two queued tiles are never compared with each other.
        if (_vanishQueueCheck) {
            if (tileTable[y][x].Type != tileTable[y2][x2].Type && (tileTable[y][x].Type != ZZDP_Stage.Xenocide || tileTable[y2][x2].Type >= 1000) && (tileTable[y2][x2].Type != ZZDP_Stage.Xenocide || tileTable[y][x].Type >= 1000) &&
                tileTable[y][x].Type != SpawnQueue[y2][x2].Type && (tileTable[y][x].Type != ZZDP_Stage.Xenocide || SpawnQueue[y2][x2].Type >= 1000) && (SpawnQueue[y2][x2].Type != ZZDP_Stage.Xenocide || tileTable[y][x].Type >= 1000) &&
                SpawnQueue[y][x].Type != tileTable[y2][x2].Type && (SpawnQueue[y][x].Type != ZZDP_Stage.Xenocide || tileTable[y2][x2].Type >= 1000) && (tileTable[y2][x2].Type != ZZDP_Stage.Xenocide || SpawnQueue[y][x].Type >= 1000)) {
                return false;
            }
        }
        else {
            if (tileTable[y][x].Type != tileTable[y2][x2].Type && (tileTable[y][x].Type != ZZDP_Stage.Xenocide || tileTable[y2][x2].Type >= 1000) && (tileTable[y2][x2].Type != ZZDP_Stage.Xenocide || tileTable[y][x].Type >= 1000)) {
                return false;
            }
        }
        
		// In blitz fever with the freeMatch skill, or in the BlitzFeverModeEnd tutorial section,
		// compatible types match with no route test; path is just the two points.
		if (ZZGlobalSingletonData<ZZDP_Game>.Instance.IsBlitzFeverMode) {
			if(ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.IsFeverSkillAvailable("freeMatch") ||
               ZZGlobalSingletonData<ZZDP_Game>.Instance.CurrentTutorialSection.Equals("BlitzFeverModeEnd")) {
				path.Add(point1);
				path.Add(point2);	
				return true;
			}
		}
        
        // Pair-up mode also skips all route tests once the types are compatible.
        if (ZZGlobalSingletonData<ZZDP_Game>.Instance.IsInPairUpMode) {
            path.Add(point1);
            path.Add(point2);   
            return true;
        }        

        //case 1: adjacent to
        if ((((x + 1) == x2) && (y == y2)) || (((x - 1) == x2) && (y == y2)) || ((x == x2) && ((y + 1) == y2)) || ((x == x2) && ((y - 1) == y2))) {
            // Orthogonal neighbours connect whatever lies around them.
            path.Add(point1);
            path.Add(point2);

            return true;
        }

        //case 2: one or both in line
        if (y == y2) {
            if (!IsThereWallHorizen(x, y, x2, y2, _gameOverCheck)) {
                path.Add(point1);
                path.Add(point2);

                return true;
            }
        }

        if (x == x2) {
            if (!IsThereWallVertical(x, y, x2, y2, _gameOverCheck)) {
                path.Add(point1);
                path.Add(point2);

                return true;
            }
        }

        //case 3: one corner
        if (Mathf.Abs(x - x2) == 1 && Mathf.Abs(y - y2) == 1) {
            // Diagonal neighbours need only one of the two shared corner cells to be open.
            if (IsTileEmptyOrItem(tileTable[y2][x], _gameOverCheck)) {
                path.Add(point1);
                path.Add(new solvoLix.Definition.Type.Point2D(x, y2));
                path.Add(point2);

                return true;
            }

            if (IsTileEmptyOrItem(tileTable[y][x2], _gameOverCheck)) {
                path.Add(point1);
                path.Add(new solvoLix.Definition.Type.Point2D(x2, y));
                path.Add(point2);

                return true;
            }
        }

        // One turn at (x, y2): vertical from point1, then horizontal to point2. A leg of length 1
        // has no cells between, so only the other leg is tested; the corner cell itself was tested
        // just above.
        if (IsTileEmptyOrItem(tileTable[y2][x], _gameOverCheck)) {
            if (Mathf.Abs(y2 - y) == 1) {
                if (!IsThereWallHorizen(x, y2, x2, y2, _gameOverCheck)) {
                    path.Add(point1);
                    path.Add(new solvoLix.Definition.Type.Point2D(x, y2));
                    path.Add(point2);

                    return true;
                }
            }
            else if (Mathf.Abs(x2 - x) == 1) {
                if (!IsThereWallVertical(x, y, x, y2, _gameOverCheck)) {
                    path.Add(point1);
                    path.Add(new solvoLix.Definition.Type.Point2D(x, y2));
                    path.Add(point2);

                    return true;
                }
            }
            else if (!IsThereWallVertical(x, y, x, y2, _gameOverCheck) && !IsThereWallHorizen(x, y2, x2, y2, _gameOverCheck)) {
                path.Add(point1);
                path.Add(new solvoLix.Definition.Type.Point2D(x, y2));
                path.Add(point2);

                return true;
            }
        }

        // Same test with the turn at (x2, y): horizontal from point1 first, then vertical.
        if (IsTileEmptyOrItem(tileTable[y][x2], _gameOverCheck)) {
            if (Mathf.Abs(x2 - x) == 1) {
                if (!IsThereWallVertical(x2, y, x2, y2, _gameOverCheck)) {
                    path.Add(point1);
                    path.Add(new solvoLix.Definition.Type.Point2D(x2, y));
                    path.Add(point2);

                    return true;
                }
            }
            else if (Mathf.Abs(y2 - y) == 1) {
                if (!IsThereWallHorizen(x, y, x2, y, _gameOverCheck)) {
                    path.Add(point1);
                    path.Add(new solvoLix.Definition.Type.Point2D(x2, y));
                    path.Add(point2);

                    return true;
                }
            }
            else if (!IsThereWallVertical(x2, y, x2, y2, _gameOverCheck) && !IsThereWallHorizen(x, y, x2, y, _gameOverCheck)) {
                path.Add(point1);
                path.Add(new solvoLix.Definition.Type.Point2D(x2, y));
                path.Add(point2);

                return true;
            }
        }

        //case 4: two corners
        int matchX = -1;

        // Two turns through an open column. left1..right1 and left2..right2 are the runs of open
        // cells in rows y and y2 that reach out from each tile, and the candidate columns come
        // from where the runs meet. Routes never leave the grid, so columns 0 and 13 are the
        // outermost usable ones.
        int left1, right1, left2, right2, leftMax, rightMin;

        left1 = right1 = x;
        for (; left1 != 0 && IsTileEmptyOrItem(TileTable[y][left1 - 1], _gameOverCheck); left1--) {
        }
        for (; right1 != (ZZDP_Tiles.upperLimit - 1) && IsTileEmptyOrItem(tileTable[y][right1 + 1], _gameOverCheck); right1++) {
        }

        left2 = right2 = x2;
        for (; left2 != 0 && IsTileEmptyOrItem(tileTable[y2][left2 - 1], _gameOverCheck); left2--) {
        }
        for (; right2 != (ZZDP_Tiles.upperLimit - 1) && IsTileEmptyOrItem(tileTable[y2][right2 + 1], _gameOverCheck); right2++) {
        }

        // leftMax and rightMin bound where the two runs overlap; when they do not overlap, leftMax
        // is greater than rightMin.
        if (left1 > left2) {
            leftMax = left1;
        }
        else {
            leftMax = left2;
        }
        if (right1 < right2) {
            rightMin = right1;
        }
        else {
            rightMin = right2;
        }

        // Either branch scans the candidates and keeps, among columns whose two corners are open
        // and whose legs are clear, the one closest to x. The scan direction only decides which of
        // two equally close columns wins, since the first one found stays.
        if (leftMax < point1.x) {
            if (leftMax < rightMin) {
                int tmp = rightMin;
                rightMin = leftMax;
                leftMax = tmp;
            }

            for (int j = leftMax; j >= rightMin; j--) {
                if (IsTileEmptyOrItem(TileTable[y][j], _gameOverCheck) && IsTileEmptyOrItem(TileTable[y2][j], _gameOverCheck)) {
                    if (TwoCornerVerticalCheck(x, y, x2, y2, j, _gameOverCheck)) {
                        if (matchX == -1 || Mathf.Abs(j - x) < Mathf.Abs(matchX - x)) {
                            matchX = j;
                        }
                    }
                }
            }
        }
        else {
            for (int j = leftMax; j <= rightMin; j++) {
                if (IsTileEmptyOrItem(TileTable[y][j], _gameOverCheck) && IsTileEmptyOrItem(TileTable[y2][j], _gameOverCheck)) {
                    if (TwoCornerVerticalCheck(x, y, x2, y2, j, _gameOverCheck)) {
                        if (matchX == -1 || Mathf.Abs(j - x) < Mathf.Abs(matchX - x)) {
                            matchX = j;
                        }
                    }
                }
            }
        }

        // The route is written fresh: point1, the two turns in column matchX, then point2.
        if (matchX != -1) {
            path.Clear();
            path.Add(new solvoLix.Definition.Type.Point2D(x, y));
            path.Add(new solvoLix.Definition.Type.Point2D(matchX, y));
            path.Add(new solvoLix.Definition.Type.Point2D(matchX, y2));
            path.Add(new solvoLix.Definition.Type.Point2D(x2, y2));

            return true;
        }

        // With no usable column, the same search runs over rows using up/down runs in columns x
        // and x2; matchX now holds a row index.
        int up1, down1, up2, down2, upMax, downMin;

        up1 = down1 = y;
        for (; up1 != 0 && IsTileEmptyOrItem(tileTable[up1 - 1][x], _gameOverCheck); up1--) {
        }
        for (; down1 != (ZZDP_Tiles.upperLimit - 1) && IsTileEmptyOrItem(tileTable[down1 + 1][x], _gameOverCheck); down1++) {
        }

        down2 = up2 = y2;
        for (; up2 != 0 && IsTileEmptyOrItem(tileTable[up2 - 1][x2], _gameOverCheck); up2--) {
        }
        for (; down2 != (ZZDP_Tiles.upperLimit - 1) && IsTileEmptyOrItem(tileTable[down2 + 1][x2], _gameOverCheck); down2++) {
        }

        if (up1 > up2) {
            upMax = up1;
        }
        else {
            upMax = up2;
        }
        if (down1 < down2) {
            downMin = down1;
        }
        else {
            downMin = down2;
        }

        if (upMax < point1.y) {
            if (upMax < downMin) {
                int tmp = downMin;
                downMin = upMax;
                upMax = tmp;
            }

            for (int j = upMax; j >= downMin; j--) {
                if (IsTileEmptyOrItem(TileTable[j][x], _gameOverCheck) && IsTileEmptyOrItem(TileTable[j][x2], _gameOverCheck)) {
                    if (TwoCornerHorizontalCheck(x, y, x2, y2, j, _gameOverCheck)) {
                        if (matchX == -1 || Mathf.Abs(j - y) < Mathf.Abs(matchX - y)) {
                            matchX = j;
                        }
                    }
                }
            }
        }
        else {
            for (int j = upMax; j <= downMin; j++) {
                if (IsTileEmptyOrItem(TileTable[j][x], _gameOverCheck) && IsTileEmptyOrItem(TileTable[j][x2], _gameOverCheck)) {
                    if (TwoCornerHorizontalCheck(x, y, x2, y2, j, _gameOverCheck)) {
                        if (matchX == -1 || Mathf.Abs(j - y) < Mathf.Abs(matchX - y)) {
                            matchX = j;
                        }
                    }
                }
            }
        }

        // TwoCornerHorizontalCheck may already have appended points for some candidate row, so
        // path is cleared before the chosen route is written.
        if (matchX != -1) {
            path.Clear();
            path.Add(new solvoLix.Definition.Type.Point2D(x, y));
            path.Add(new solvoLix.Definition.Type.Point2D(x, matchX));
            path.Add(new solvoLix.Definition.Type.Point2D(x2, matchX));
            path.Add(new solvoLix.Definition.Type.Point2D(x2, y2));
            return true;
        }

        return false;
	}
	
	/// <summary>
	/// Returns every cell whose tile can be matched with _point, in row-major order. Afterwards
	/// path holds the result for the last cell tested, (13, 13), not for any returned match.
	/// </summary>
	public List<solvoLix.Definition.Type.Point2D> FindMatchList(solvoLix.Definition.Type.Point2D _point) {
        List<solvoLix.Definition.Type.Point2D> matchTiles = new List<solvoLix.Definition.Type.Point2D>();
        for (int i = 0; i < TileTable.Count; i++) {
            for (int j = 0; j < TileTable[i].Count; j++) {
                solvoLix.Definition.Type.Point2D checkTile = new solvoLix.Definition.Type.Point2D(j, i);
                if (CalculateMatch(_point, checkTile, false, false))
                    matchTiles.Add(checkTile);
            }
        }
        return matchTiles;
    }

	/// <summary>
	/// Checks the three legs of a two-turn route through row i: the horizontal leg on row i between
	/// columns ox and cx, and the vertical legs from each tile to row i. A leg of length 1 has no
	/// cells between and is not tested. Points it appends are cleared by CalculateMatch before the
	/// final route is written.
	/// </summary>
	private bool TwoCornerHorizontalCheck(int ox, int oy, int cx, int cy, int i, bool _gameOverCheck) {
		if(Mathf.Abs(i - oy) == 1 && Mathf.Abs(i - cy) == 1) {
			if(!IsThereWallHorizen(ox, i, cx, i, _gameOverCheck)) {
				return true;
			}
		}
		else if(Mathf.Abs(i - oy) == 1) {
			if(!IsThereWallHorizen(ox, i, cx, i, _gameOverCheck) && !IsThereWallVertical(cx, cy, cx, i, _gameOverCheck)) {
				path.Add(new solvoLix.Definition.Type.Point2D(ox, oy));
				path.Add(new solvoLix.Definition.Type.Point2D(ox, i));
				path.Add(new solvoLix.Definition.Type.Point2D(cx, i));
				path.Add(new solvoLix.Definition.Type.Point2D(cx, cy));
				return true;
			}
		}
		else if(Mathf.Abs(i - cy) == 1) {
			if(!IsThereWallHorizen(ox, i, cx, i, _gameOverCheck) && !IsThereWallVertical(ox, oy, ox, i, _gameOverCheck)) {
				path.Add(new solvoLix.Definition.Type.Point2D(ox, oy));
				path.Add(new solvoLix.Definition.Type.Point2D(ox, i));
				path.Add(new solvoLix.Definition.Type.Point2D(cx, i));
				path.Add(new solvoLix.Definition.Type.Point2D(cx, cy));
				return true;
			}
		}
		else {
			if(!IsThereWallHorizen(ox, i, cx, i, _gameOverCheck) && !IsThereWallVertical(ox, oy, ox, i, _gameOverCheck) && !IsThereWallVertical(cx, cy, cx, i, _gameOverCheck)) {
				path.Add(new solvoLix.Definition.Type.Point2D(ox, oy));
				path.Add(new solvoLix.Definition.Type.Point2D(ox, i));
				path.Add(new solvoLix.Definition.Type.Point2D(cx, i));
				path.Add(new solvoLix.Definition.Type.Point2D(cx, cy));
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Checks the legs of a two-turn route through column i: the vertical leg in column i between
	/// rows oy and cy, and the horizontal legs from each tile to column i. Unlike the row version
	/// it writes nothing to path.
	/// </summary>
	private bool TwoCornerVerticalCheck(int ox, int oy, int cx, int cy, int i, bool _gameOverCheck) {
		if(Mathf.Abs(i - ox) == 1 && Mathf.Abs(i - cx) == 1) {
			if(!IsThereWallVertical(i, oy, i, cy, _gameOverCheck)) {
				return true;
			}
		}
		else if(Mathf.Abs(i - ox ) == 1) {
			if(!IsThereWallVertical(i, oy, i, cy, _gameOverCheck) && !IsThereWallHorizen(cx, cy, i, cy, _gameOverCheck)) {
				return true;
			}
		}
		else if(Mathf.Abs(i - cx) == 1) {
			if(!IsThereWallVertical(i, oy, i, cy, _gameOverCheck) && !IsThereWallHorizen(ox, oy, i, oy, _gameOverCheck)) {
				return true;
			}
		}
		else {
			if(!IsThereWallVertical(i, oy, i, cy, _gameOverCheck) && !IsThereWallHorizen(ox, oy, i, oy, _gameOverCheck) && !IsThereWallHorizen(cx, cy, i, cy, _gameOverCheck)) {
				return true;
			}
		}
		
		return false;
	}

    /// <summary>
    /// Returns true when a horizontal segment is blocked. Length 0 counts as blocked; length 1 is
    /// open only when both end cells are open; longer segments test only the cells strictly
    /// between. Callers pass y equal to cy, so the row read is the same whichever way the segment
    /// runs.
    /// </summary>
    private bool IsThereWallHorizen(int x, int y, int cx, int cy, bool _gameOverCheck) {
        // check collision horizontal

        int dist = Mathf.Abs(x - cx);
        ZZDP_Tile pt;

        // Because a zero-length leg counts as blocked, a turn column equal to one tile's own
        // column fails where this is called for that leg.
        if (dist == 0) {
            return true;
        }
        else if (dist == 1) {
            if (IsTileEmptyOrItem(tileTable[y][x], _gameOverCheck) && IsTileEmptyOrItem(tileTable[cy][cx], _gameOverCheck)) {
                return false;
            }
            else {
                return true;
            }
        }
        else {
            for (int i = 1; i < dist; i++) {
                if (x > cx) {
                    pt = tileTable[cy][cx + i];
                }
                else {
                    pt = tileTable[y][x + i];
                }
                if (!IsTileEmptyOrItem(pt, _gameOverCheck)) {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Vertical version of IsThereWallHorizen with the same rules; callers pass x equal to cx.
    /// </summary>
    private bool IsThereWallVertical(int x, int y, int cx, int cy, bool _gameOverCheck) {
        // check collision vertical

        int dist = Mathf.Abs(y - cy);
        ZZDP_Tile pt;

        if (dist == 0) {
            return true;
        }
        else if (dist == 1) {
            if (IsTileEmptyOrItem(tileTable[y][x], _gameOverCheck) && IsTileEmptyOrItem(tileTable[cy][cx], _gameOverCheck)) {
                return false;
            }
            else {
                return true;
            }
        }
        else {
            for (int i = 1; i < dist; i++) {
                if (y > cy) {
                    pt = tileTable[cy + i][cx];
                }
                else {
                    pt = tileTable[y + i][x];
                }
                if (!IsTileEmptyOrItem(pt, _gameOverCheck)) {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Removes a matched pair, adds one to the game's TilePairCount and returns path. It does not
    /// test the pair, so CalculateMatch for this same pair must be the last route test before the
    /// call; otherwise the returned route belongs to another pair.
    /// </summary>
    public List<solvoLix.Definition.Type.Point2D> ProcessMatch(solvoLix.Definition.Type.Point2D point1, solvoLix.Definition.Type.Point2D point2) {
		 ZZGlobalSingletonData<ZZDP_Game>.Instance.TilePairCount++;
        
        // keep track of last 3 tile types picked
        PrePreviousType = PreviousType;
        // Pet placeholder types are blanked as they move into the older slots, while CurrentType
        // may still hold one until the next match.
        if (PrePreviousType == ZZDP_Stage.RandomTilePet)
            PrePreviousType = ZZDP_Stage.EmptyTile;
        
        PreviousType = currentType;
        if (PreviousType == ZZDP_Stage.RandomTilePet)
            PreviousType = ZZDP_Stage.EmptyTile;

        // Only point1's type is recorded; point2's type can differ when a Xenocide tile is part of
        // the pair.
        CurrentType = tileTable[point1.y][point1.x].Type;


        // A frozen tile only loses its freeze and keeps its type on the board, so it takes a
        // second match. Other tiles are emptied and lose all gimmicks and vanishing data.
        if (tileTable[point1.y][point1.x].CheckForGimmick(GimmickTiles.Freeze))
            tileTable[point1.y][point1.x].RemoveGimmick(GimmickTiles.Freeze);
        else {
            tileTable[point1.y][point1.x].RemoveAllGimmicks();
            tileTable[point1.y][point1.x].RemoveVaninshing();
            tileTable[point1.y][point1.x].Type = ZZDP_Stage.EmptyTile;
        }

        if (tileTable[point2.y][point2.x].CheckForGimmick(GimmickTiles.Freeze))
            tileTable[point2.y][point2.x].RemoveGimmick(GimmickTiles.Freeze);
        else {
            tileTable[point2.y][point2.x].RemoveAllGimmicks();
            tileTable[point2.y][point2.x].RemoveVaninshing();
            tileTable[point2.y][point2.x].Type = ZZDP_Stage.EmptyTile;
        }
        
		ClearIndexInfo();
		
		// This is the live path field, not a copy.
		return path;
	}
	
	/// <summary>
	/// The clear condition depends on the stage kind, checked in this order. Area-clear stages
	/// clear when no AreaClear cell still holds a type. Key stages clear when no key cell holds a
	/// type. Otherwise every cell must be open or a wall. An area-clear stage ignores its keys.
	/// </summary>
	public bool CheckStageClear() {
        if(ZZGlobalSingletonData<ZZDP_Game>.Instance.GetCurrentStage().AreaClearTiles.Count > 0) {
            for (int i = 0; i < ZZDP_Tiles.upperLimit; i++) {
                for (int j = 0; j < ZZDP_Tiles.upperLimit; j++) {
                    if (TileTable[i][j].CheckForGimmick(GimmickTiles.AreaClear) && TileTable[i][j].Type != ZZDP_Stage.EmptyTile) {
                        return false;
                    }
                }
            }
            
            return true;
        }
        
        if(ZZGlobalSingletonData<ZZDP_Game>.Instance.GetCurrentStage().KeyTilesCount > 0) {
            for(int i = 0; i < ZZDP_Tiles.upperLimit; i++) {
                for(int j = 0; j < ZZDP_Tiles.upperLimit; j++) {
                    if(TileTable[i][j].CheckForGimmick(GimmickTiles.Key) || TileTable[i][j].CheckForGimmick(GimmickTiles.KeyRed) || TileTable[i][j].CheckForGimmick(GimmickTiles.KeyGreen) || TileTable[i][j].CheckForGimmick(GimmickTiles.KeyBlue)) {
                        if(TileTable[i][j].Type != ZZDP_Stage.EmptyTile) {
                            return false;
                        }
                    }
                }
            }
            
            return true;
        }

		
        foreach (List<ZZDP_Tile> tileRow in TileTable) {
            foreach (ZZDP_Tile tileItem in tileRow) {
				if(!IsTileEmptyOrItem(tileItem, false) && !tileItem.CheckForGimmick(GimmickTiles.Wall) && !tileItem.CheckForGimmick(GimmickTiles.WallRed) && !tileItem.CheckForGimmick(GimmickTiles.WallGreen) && !tileItem.CheckForGimmick(GimmickTiles.WallBlue) && !tileItem.CheckForGimmick(GimmickTiles.VanishingWall)) {
                    return false;
                }
            }
        }
		
		return true;
	}
	
    /// <summary>
    /// Reshuffles while no pair can match. Returns true only if it shuffled and then found a match.
    /// Returns false both when no shuffle was needed and when it gave up after
    /// GameDefine.ShuffleCount + 1 shuffles; in that case the last shuffled layout stays.
    /// </summary>
    public bool CheckTileShuffle() {
        int shuffleRestore = 0;
        bool hasShuffled = false;
        // CheckForShuffle returns true when no match exists.
        while (CheckForShuffle(false)) {
            hasShuffled = true;
            ShuffleTiles();
            shuffleRestore++;

            if (shuffleRestore > GameDefine.ShuffleCount) {
                hasShuffled = false;
                break;
            }
        }
        return hasShuffled;
    }

    /// <summary>
    /// Returns true when no move is left. Any Changeling, Concentration, ConcentrationInstant or
    /// Fountain gimmick means the board can still change, so the result is false at once. Otherwise
    /// each occupied or queued cell is paired with every other occupied or queued non-wall cell,
    /// using the queue and game-over checks; any match gives false.
    /// </summary>
    public bool CheckTileGameOver() {
        if (CheckStageClear()) {
            return false;
        }

        int x;
        int y=0;

        int x2;
        int y2 = 0;

        int xenocideCount = 0;
        int normalCount = 0;
        foreach (List<ZZDP_Tile> tileRow in TileTable) {
            x = 0;
            foreach (ZZDP_Tile tileItem in tileRow) {
                // This test runs per cell while scanning, so a gimmick found late still returns
                // false after earlier cells were paired.
                if (tileItem.CheckForGimmick(GimmickTiles.Changeling) || tileItem.CheckForGimmick(GimmickTiles.Concentration) || tileItem.CheckForGimmick(GimmickTiles.ConcentrationInstant) || tileItem.CheckForGimmick(GimmickTiles.Fountain))
                    return false;

                
                // Xenocide cells are counted but not paired. x is advanced by hand before every
                // continue because the foreach loops keep no index.
                if (tileItem.Type == ZZDP_Stage.Xenocide) {
                    xenocideCount++;
                    x++;
                    continue;
                }


                // An open cell with nothing queued has no tile to pair.
                if (IsTileEmptyOrItem(tileItem, false) && (SpawnQueue[y][x].Type == ZZDP_Stage.EmptyTile))
                {
                    x++;
                    continue;
                }
                y2 = 0;

                foreach (List<ZZDP_Tile> tileRow2 in TileTable) {
                    x2 = 0;
                    foreach (ZZDP_Tile tileItem2 in tileRow2) {
						if(tileItem2.CheckForGimmick(GimmickTiles.VanishingWall) || tileItem2.CheckForGimmick(GimmickTiles.Wall) || tileItem2.CheckForGimmick(GimmickTiles.WallRed) || tileItem2.CheckForGimmick(GimmickTiles.WallGreen) || tileItem2.CheckForGimmick(GimmickTiles.WallBlue)) {
							x2++;
							continue;
						}
                        if (IsTileEmptyOrItem(tileItem2, false) && SpawnQueue[y2][x2].Type == ZZDP_Stage.EmptyTile)
                        {
                            x2++;
                            continue;
                        }
                        if (new Point2D(x, y) != new Point2D(x2, y2)) {
                            // With both flags set, queued tiles count as present and vanishing or
                            // coloured wall tiles count as open on the route.
                            if (CalculateMatch(new Point2D(x, y), new Point2D(x2, y2), true, true)) {
                                return false;
                            }
                        }
                        x2++;
                    }
                    y2++;
                }
                // Reached only when this cell found no partner, so normalCount counts unmatched
                // non-xenocide cells.
                normalCount++;
                x++;
            }
            y++;
        }

        // No partner was found anywhere. Xenocide tiles beside unmatched tiles give false; only
        // xenocide tiles left, or none at all, gives true.
        if (xenocideCount > 0 && normalCount <= 0) {
            return true;
        }
        else if (xenocideCount > 0 ) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Shuffles at most GameDefine.ShuffleCount times while no pair can match and returns how many
    /// shuffles ran. 0 means the board already had a match; reaching the cap means it may still
    /// have none.
    /// </summary>
    public int CheckTileShuffleCount() {
        int count = 0;
        
        while(CheckForShuffle(false) && count < GameDefine.ShuffleCount) {
            ShuffleTiles();
            count++;
        }
        
        return count;
    }

    /// <summary>
    /// Returns true when no pair on the board can be matched, and false when the stage is already
    /// clear. Every pair is tested even after a match turns up; only whether any match was seen
    /// affects the result. With _vanishQueueCheck, a queued spawn tile makes its cell count as
    /// occupied.
    /// </summary>
    bool CheckForShuffle(bool _vanishQueueCheck) {
        if (CheckStageClear()) {
            return false;
        }

        int x;
        int y = 0;

        int x2;
        int y2;

        bool wasMatchFound = false;

        foreach (List<ZZDP_Tile> tileRow in TileTable) {
            x = 0;
            foreach (ZZDP_Tile tileItem in tileRow) {
                // The first cell of a pair is not filtered for walls here; only the second cell
                // is.
                if (!IsTileEmptyOrItem(tileItem, false) || (_vanishQueueCheck && !IsTileEmptyOrItem(SpawnQueue[y][x], false))) {
                    y2 = 0;

                    foreach (List<ZZDP_Tile> tileRow2 in TileTable) {
                        x2 = 0;
                        foreach (ZZDP_Tile tileItem2 in tileRow2) {
                            if (tileItem2.CheckForGimmick(GimmickTiles.VanishingWall) || tileItem2.CheckForGimmick(GimmickTiles.Wall) || tileItem2.CheckForGimmick(GimmickTiles.WallRed) || tileItem2.CheckForGimmick(GimmickTiles.WallGreen) || tileItem2.CheckForGimmick(GimmickTiles.WallBlue)) {
                                x2++;
                                continue;
                            }
                            if (!IsTileEmptyOrItem(tileItem2, false) || (_vanishQueueCheck && !IsTileEmptyOrItem(SpawnQueue[y2][x2], false))) {
                                if (new Point2D(x, y) != new Point2D(x2, y2)) {
                                    if (CalculateMatch(new Point2D(x, y), new Point2D(x2, y2), _vanishQueueCheck, false)) {
                                        wasMatchFound = true;
                                    }
                                }
                            }
                            x2++;
                        }
                        y2++;
                    }
                }
                x++;
            }
            y++;
        }

        // True means a shuffle is needed, the reverse of wasMatchFound.
        if (wasMatchFound) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Tries up to GameDefine.ShuffleCount shuffled layouts built from copies of the movable tiles
    /// and keeps the first one that has a match, returning true. If none has, the original tile
    /// objects go back into their cells and it returns false.
    /// </summary>
    public bool IsShuffleValid() {
        List<ZZDP_Tile> pool = GetCurrentPool();

        for (int i = 0; i < GameDefine.ShuffleCount; i++) {
            List<ZZDP_Tile> shuffledPool = GetShuffledPool(pool);

            // Each attempt writes straight into the board, so CheckForShuffle tests the layout
            // just inserted.
            InsertTilePool(shuffledPool);

            if (!CheckForShuffle(false)) {
                return true;
            }
        }

        // pool still holds the original objects in their original order, so reinserting it
        // restores the board.
        InsertTilePool(pool);
        return false;
    }

    /// <summary>
    /// Movable tiles are occupied cells that are neither walls nor keys, collected in row-major
    /// order; keys and walls never move in a shuffle.
    /// </summary>
    private List<ZZDP_Tile> GetCurrentPool() {
        List<ZZDP_Tile> pool = new List<ZZDP_Tile>();
        foreach (List<ZZDP_Tile> tileRow in TileTable) {
            foreach (ZZDP_Tile tileItem in tileRow) {
                if (!IsTileEmptyOrItem(tileItem, false) && !tileItem.CheckForGimmick(GimmickTiles.Wall) && !tileItem.CheckForGimmick(GimmickTiles.WallRed) && !tileItem.CheckForGimmick(GimmickTiles.WallGreen) && !tileItem.CheckForGimmick(GimmickTiles.WallBlue) && !tileItem.CheckForGimmick(GimmickTiles.VanishingWall) && !tileItem.CheckForGimmick(GimmickTiles.Key) && !tileItem.CheckForGimmick(GimmickTiles.KeyRed) && !tileItem.CheckForGimmick(GimmickTiles.KeyGreen) && !tileItem.CheckForGimmick(GimmickTiles.KeyBlue)) {
                    pool.Add(tileItem);
                }
            }
        }
        return pool;
    }

    /// <summary>
    /// Works on a new list of CopyTile results, so the order of the list passed in does not change.
    /// </summary>
    private List<ZZDP_Tile> GetShuffledPool(List<ZZDP_Tile> _pool) {
        List<ZZDP_Tile> cloned = new List<ZZDP_Tile>();

        foreach (ZZDP_Tile tile in _pool) {            
            cloned.Add(tile.CopyTile());
        }

        cloned = ExtRandom<ZZDP_Tile>.Shuffle(cloned);
        
        return cloned;
    }

    /// <summary>
    /// Writes _pool back into the cells that pass the same filter as GetCurrentPool, in the same
    /// order, so _pool must have exactly one entry per such cell. Shuffles only move tiles between
    /// such cells, so the set of eligible cells stays the same between calls.
    /// </summary>
    private void InsertTilePool(List<ZZDP_Tile> _pool) {
        int count = 0;
        for (int i = 0; i < TileTable.Count; i++) {
            for (int j = 0; j < TileTable[i].Count; j++) {
                if (!IsTileEmptyOrItem(TileTable[i][j], false) && !TileTable[i][j].CheckForGimmick(GimmickTiles.Wall) && !TileTable[i][j].CheckForGimmick(GimmickTiles.WallRed) && !TileTable[i][j].CheckForGimmick(GimmickTiles.WallGreen) && !TileTable[i][j].CheckForGimmick(GimmickTiles.WallBlue) && !TileTable[i][j].CheckForGimmick(GimmickTiles.VanishingWall) && !TileTable[i][j].CheckForGimmick(GimmickTiles.Key) && !TileTable[i][j].CheckForGimmick(GimmickTiles.KeyRed) && !TileTable[i][j].CheckForGimmick(GimmickTiles.KeyGreen) && !TileTable[i][j].CheckForGimmick(GimmickTiles.KeyBlue)) {
                    // The whole tile object is replaced, so gimmicks and timers move with the
                    // tile.
                    TileTable[i][j] = _pool[count];
                    count++;
                }
            }
        }
    }

    /// <summary>
    /// One shuffle with no check that a match results; CheckTileShuffle and CheckTileShuffleCount
    /// repeat it until one does.
    /// </summary>
    public void ShuffleTiles() {       
        List<ZZDP_Tile> shuffledPool = GetShuffledPool(GetCurrentPool());       

        InsertTilePool(shuffledPool);        
    }

	/// <summary>
	/// Returns the first matchable pair in row-major order as two points, or an empty list. It
	/// returns right after the successful CalculateMatch, so path holds that pair's route.
	/// ProcessHint relies on it.
	/// </summary>
	public List<solvoLix.Definition.Type.Point2D> FindMatchTiles() {
		List<solvoLix.Definition.Type.Point2D> tileList = new List<solvoLix.Definition.Type.Point2D>();
		
		int x = 0;
		int y = 0;
		
		int x2 = 0;
		int y2 = 0;
		
		foreach( List<ZZDP_Tile> tileRow in TileTable ) {
			x = 0;
			foreach(ZZDP_Tile tileItem in tileRow) {
				if(!IsTileEmptyOrItem(tileItem, false)) {
					y2 = 0;
					
					foreach(List<ZZDP_Tile> tileRow2 in TileTable) {
						x2 = 0;
						foreach(ZZDP_Tile tileItem2 in tileRow2) {
							if(!tileItem2.CheckForGimmick(GimmickTiles.Wall) && !tileItem2.CheckForGimmick(GimmickTiles.WallRed) && !tileItem2.CheckForGimmick(GimmickTiles.WallGreen) && !tileItem2.CheckForGimmick(GimmickTiles.WallBlue) && !tileItem2.CheckForGimmick(GimmickTiles.VanishingWall)) {
							    if(!IsTileEmptyOrItem(tileItem2, false)) {
							        if(new Point2D(x, y) != new Point2D(x2, y2)) {
										
							            if(CalculateMatch(new Point2D(x, y), new Point2D(x2, y2), false, false)) {
							                tileList.Add(new Point2D(x, y));
							                tileList.Add(new Point2D(x2, y2));
											
							                return tileList;
							            }
							        }
							    }
							}
							x2++;
						}
						y2++;
					}
				}
				x++;
			}
			y++;
		}
		
		return tileList;
	}

    /// <summary>
    /// Finds the first two cells with equal types, ignoring routes and anything between them. With
    /// _includePetTiles false, cells whose type is RandomTilePet or higher are not used as the
    /// first cell of a pair.
    /// </summary>
    public List<solvoLix.Definition.Type.Point2D> FindSameTiles(bool _includePetTiles) {
        List<solvoLix.Definition.Type.Point2D> matchList = new List<solvoLix.Definition.Type.Point2D>();

        int x = 0;
        int y = 0;

        int x2 = 0;
        int y2 = 0;

        foreach (List<ZZDP_Tile> tileRow in TileTable) {
            x = 0;
            foreach (ZZDP_Tile tileItem in tileRow) {
                // x and x2 advance at the top of their loops, so the current columns are x - 1 and
                // x2 - 1 below, and the continue needs no increment of its own.
                x++;
                if (!IsTileEmptyOrItem(tileItem, false)) {
                    if(!_includePetTiles && tileItem.Type >= ZZDP_Stage.RandomTilePet)
                        continue;
                    y2 = 0;

                    foreach (List<ZZDP_Tile> tileRow2 in TileTable) {
                        x2 = 0;
                        foreach (ZZDP_Tile tileItem2 in tileRow2) {
							x2++;
                            if(!tileItem2.CheckForGimmick(GimmickTiles.Wall) && !tileItem2.CheckForGimmick(GimmickTiles.WallRed) && !tileItem2.CheckForGimmick(GimmickTiles.WallGreen) && !tileItem2.CheckForGimmick(GimmickTiles.WallBlue) && !tileItem2.CheckForGimmick(GimmickTiles.VanishingWall)) {
                                if(!IsTileEmptyOrItem(tileItem2, false)) {
                                    if(new Point2D(x - 1, y) != new Point2D(x2 - 1, y2)) {
                                        // Only equal types count; Xenocide compatibility is not
                                        // applied here.
                                        if(TileTable[y][x - 1].Type == TileTable[y2][x2 - 1].Type) {
                                            matchList.Add(new Point2D(x - 1, y));
                                            matchList.Add(new Point2D(x2 - 1, y2));
                                            return matchList;
                                        }
                                    }
                                }
                            }
                        }
                        y2++;
                    }
                }
            }
            y++;
        }

        return matchList;
    }
	
	/// <summary>
	/// Empties the cell at _position first when both coordinates are non-negative, then removes
	/// pairs as the other overload does; pass (-1, -1) to skip the first step.
	/// </summary>
	public System.Collections.Hashtable ProcessBomb(int _count, solvoLix.Definition.Type.Point2D _position) {
		if(_position.x >= 0 && _position.y >= 0) {
			TileTable[_position.y][_position.x].Type = ZZDP_Stage.EmptyTile;
		}
		
		return ProcessBomb(_count);
	}

    /// <summary>
    /// Removes up to _count pairs of same-type tiles without a route test and returns their points
    /// under "matchList", two per pair. TilePairCount grows by _count up front, even if fewer pairs
    /// are found. If the board had to be reshuffled, "tiles" holds the table.
    /// </summary>
    public System.Collections.Hashtable ProcessBomb(int _count) {
		ZZGlobalSingletonData<ZZDP_Game>.Instance.TilePairCount += _count;
        System.Collections.Hashtable returnInfo = new Hashtable();
        List<solvoLix.Definition.Type.Point2D> matchList = new List<solvoLix.Definition.Type.Point2D>();

        for (int i = 0; i < _count; i++) {
            if (CheckStageClear()) {
                break;
            }

            // CheckTileShuffle reshuffles the board itself; when it did, the remaining removals
            // stop.
            if (CheckTileShuffle()) {
                returnInfo.Add("tiles", TileTable);
                break;
            }

            List<solvoLix.Definition.Type.Point2D> sameTiles = FindSameTiles(true);

            if (sameTiles.Count <= 0) {
                break;
            }

            // Only the types are emptied; gimmicks on the two cells stay.
            TileTable[sameTiles[0].y][sameTiles[0].x].Type = ZZDP_Stage.EmptyTile;
            TileTable[sameTiles[1].y][sameTiles[1].x].Type = ZZDP_Stage.EmptyTile;

            matchList.Add(sameTiles[0]);
            matchList.Add(sameTiles[1]);
        }

        returnInfo.Add("matchList", matchList);

        // A reshuffle needed after the last removal is reported the same way; the stage-clear test
        // comes first, so a cleared board is not shuffled.
        if (!CheckStageClear() && CheckTileShuffle()) {
            returnInfo.Add("tiles", TileTable);
        }

        return returnInfo;
    }

    /// <summary>
    /// Like ProcessBomb with pet tiles included, but it never reshuffles, so "tiles" is never set
    /// and the board may be left with no match.
    /// </summary>
    public System.Collections.Hashtable ProcessItemBomb(int _count) {
        ZZGlobalSingletonData<ZZDP_Game>.Instance.TilePairCount += _count;
        System.Collections.Hashtable returnInfo = new Hashtable();
        List<solvoLix.Definition.Type.Point2D> matchList = new List<solvoLix.Definition.Type.Point2D>();

        for (int i = 0; i < _count; i++) {
            if (CheckStageClear()) {
                break;
            }

            List<solvoLix.Definition.Type.Point2D> sameTiles = FindSameTiles(true);

            if (sameTiles.Count <= 0) {
                break;
            }

            TileTable[sameTiles[0].y][sameTiles[0].x].Type = ZZDP_Stage.EmptyTile;
            TileTable[sameTiles[1].y][sameTiles[1].x].Type = ZZDP_Stage.EmptyTile;

            matchList.Add(sameTiles[0]);
            matchList.Add(sameTiles[1]);
        }

        returnInfo.Add("matchList", matchList);

        return returnInfo;
    }

    /// <summary>
    /// Like ProcessBomb, but FindSameTiles(false) keeps pet tiles out of the first cell of each
    /// pair.
    /// </summary>
    public System.Collections.Hashtable ProcessBombPet(int _count) {
		ZZGlobalSingletonData<ZZDP_Game>.Instance.TilePairCount += _count;
        System.Collections.Hashtable returnInfo = new Hashtable();
        List<solvoLix.Definition.Type.Point2D> matchList = new List<solvoLix.Definition.Type.Point2D>();

        for (int i = 0; i < _count; i++) {
            if (CheckStageClear()) {
                break;
            }

            if (CheckTileShuffle()) {
                returnInfo.Add("tiles", TileTable);
                break;
            }

            List<solvoLix.Definition.Type.Point2D> sameTiles = FindSameTiles(false);

            if (sameTiles.Count <= 0) {
                break;
            }

            TileTable[sameTiles[0].y][sameTiles[0].x].Type = ZZDP_Stage.EmptyTile;
            TileTable[sameTiles[1].y][sameTiles[1].x].Type = ZZDP_Stage.EmptyTile;

            matchList.Add(sameTiles[0]);
            matchList.Add(sameTiles[1]);
        }

        returnInfo.Add("matchList", matchList);

        if (!CheckStageClear() && CheckTileShuffle()) {
            returnInfo.Add("tiles", TileTable);
        }

        return returnInfo;
    }
	
	/// <summary>
	/// Empties the cell at _position when both coordinates are non-negative and stores _count - 1
	/// in HintCount (3 gives 2). The first matchable pair goes under "matchList", empty when none
	/// exists.
	/// </summary>
	public System.Collections.Hashtable ProcessHint(int _count, solvoLix.Definition.Type.Point2D _position) {
		System.Collections.Hashtable returnInfo = new Hashtable();
		
		if(_position.x >= 0 && _position.y >= 0) {
           TileTable[_position.y][_position.x].Type = ZZDP_Stage.EmptyTile;
        }
		HintCount = _count - 1;
        List<solvoLix.Definition.Type.Point2D> matchList = FindMatchTiles();
		
		returnInfo.Add("matchList", matchList);
		
		return returnInfo;
	}

    /// <summary>
    /// True for a cell a route may cross: an enemy tile object, EmptyTile, or a type above
    /// RandomTile and below 2009 other than RandomTilePet. With _gameOverCheck, vanishing tiles and
    /// red, green and blue wall tiles also count as open, so a route blocked only by them keeps the
    /// game going.
    /// </summary>
    bool IsTileEmptyOrItem(ZZDP_Tile _tile, bool _gameOverCheck) {
        if (_gameOverCheck) {
            if (_tile.CheckForGimmick(GimmickTiles.Vanishing)) {
                return true;
            }

            if (_tile.Type == ZZDP_Stage.WallBlue_tile || _tile.Type == ZZDP_Stage.WallGreen_tile || _tile.Type == ZZDP_Stage.WallRed_tile) {
                return true;
            }
        }
        return _tile is ZZDP_TileEnemy == true || _tile.Type == ZZDP_Stage.EmptyTile || (_tile.Type > ZZDP_Stage.RandomTile && _tile.Type < 2009 && _tile.Type != ZZDP_Stage.RandomTilePet);
    }

    /// <summary>
    /// True if any board cell holds exactly the given type; the spawn queue is not searched.
    /// </summary>
    public bool CheckForPetTile(int _tile) {
		foreach(List<ZZDP_Tile> tileRow in TileTable) {
			foreach(ZZDP_Tile tileItem in tileRow) {
				if(tileItem.Type == _tile) {
					return true;
				}
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Runs one step of vanishing and respawning. vanishRestore is 1 when tested, so "isGameOver"
	/// is always added as false.
	/// </summary>
	public System.Collections.Hashtable ProcessVanishingTiles() {
		System.Collections.Hashtable returnInfo = new Hashtable();
		
		int vanishRestore = 0;
		returnInfo = MakeVanishingTiles();
		vanishRestore++;
		
		if(vanishRestore < 50) {
			returnInfo.Add("isGameOver", false);
		}
		else {
			returnInfo.Add("isGameOver", true);
		}
		
		return returnInfo;
	}
	
	/// <summary>
	/// Counts every Bomb_tile cell down by _decreaseBy, never below 0, and lists all their
	/// positions and counts in matching order under "bombTiles" and "bombCounts". "isGameOver" is
	/// true when any bomb is at 0; for example, a count of 2 lowered by 3 becomes 0 and ends the
	/// game.
	/// </summary>
	public System.Collections.Hashtable ProcessBombTiles(int _decreaseBy) {
		System.Collections.Hashtable returnInfo = new Hashtable();
		int bombLimit = 0;
		int x = 0;
		int y = 0;
		
		List<solvoLix.Definition.Type.Point2D> tilesCleared = new List<solvoLix.Definition.Type.Point2D>();
		List<int> bombCounts = new List<int>();
		
		foreach(List<ZZDP_Tile> tileRow in TileTable) {
			x = 0;
			foreach(ZZDP_Tile tileItem in tileRow) {
				// Bombs are found by type Bomb_tile, not by the Bomb gimmick.
				if(tileItem.Type == ZZDP_Stage.Bomb_tile) {
					tileItem.BombCount -= _decreaseBy;
					tilesCleared.Add(new solvoLix.Definition.Type.Point2D(x, y));
					if(tileItem.BombCount < 0) {
						tileItem.BombCount = 0;
					}
					bombCounts.Add(tileItem.BombCount);
					if(tileItem.BombCount <= 0) {
						bombLimit++;
					}
				}
				x++;
			}
			y++;
		}
		
		returnInfo.Add("bombTiles", tilesCleared);
		returnInfo.Add("bombCounts", bombCounts);
		
		if(bombLimit > 0) {
			returnInfo.Add("isGameOver", true);
		}
		else {
			returnInfo.Add("isGameOver", false);
		}
		
		return returnInfo;
	}
	
	/// <summary>
	/// Advances vanishing timers against the time since each tile's VanishStartDelay. The first
	/// pass removes tiles whose DespawnTimer is due, queues them in SpawnQueue when they have a
	/// spawn time, and lists them under "tilesCleared". The second pass restores due queued tiles
	/// into empty cells, under "tilesAdded", with their types under "tilesClearedTypes".
	/// </summary>
	private System.Collections.Hashtable MakeVanishingTiles() {
        ZZDP_Game game = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		
		System.Collections.Hashtable returnInfo = new Hashtable();
		List<solvoLix.Definition.Type.Point2D> tilesCleared = new List<solvoLix.Definition.Type.Point2D>();
		for (int i = 0; i < ZZDP_Tiles.upperLimit; i++) {
            for (int j = 0; j < ZZDP_Tiles.upperLimit; j++) {					
				// Only empty cells without the Vanishing gimmick are skipped; any other tile is
				// checked against its timers.
				if (TileTable[i][j].Type == ZZDP_Stage.EmptyTile && TileTable[i][j].CheckForGimmick(GimmickTiles.Vanishing) == false) {
					continue;
				}
								
				if (TileTable[i][j].VanishStartDelay > game.TimeElapsed) {
					continue;
				}
				// Example: VanishStartDelay 3 and DespawnTimer 7 make the tile vanish once
				// TimeElapsed reaches 10.
				float time=game.TimeElapsed - TileTable[i][j].VanishStartDelay;
				if (TileTable[i][j].DespawnTimer > ZZDP_Stage.InvalidTime && TileTable[i][j].DespawnTimer <= time) {

					// A looping tile schedules its next despawn one full cycle later, so with
					// spawn 2 and despawn 5 the timer goes from 7 to 14; otherwise InvalidTime
					// switches it off.
					if (TileTable[i][j].IsLoop) {
						TileTable[i][j].DespawnTimer += TileTable[i][j].DespawnTime + TileTable[i][j].SpawnTime;
					}
                    else {
						TileTable[i][j].DespawnTimer = ZZDP_Stage.InvalidTime;
					}

					// Only tiles whose SpawnTimer is at least ValidTime are queued to return; the
					// others leave for good.
					if (TileTable[i][j].SpawnTimer >= ZZDP_Stage.ValidTime) {	
						if(TileTable[i][j].IsMove) {
							// A moving tile returns at a random free cell in the inner area, or at
							// its own cell when FindEmptyTile finds none.
							Point2D location = FindEmptyTile() ?? new Point2D(j, i);
							SpawnQueue[location.y][location.x] = TileTable[i][j].CopyTile();
						}
						else {
							SpawnQueue[i][j] = TileTable[i][j].CopyTile();
						}
					}
					
					// The copy is queued before RemoveAllGimmicks clears this cell; the second
					// pass only restores queued tiles that report the Vanishing gimmick.
					TileTable[i][j].RemoveAllGimmicks();
                    TileTable[i][j].Type = ZZDP_Stage.EmptyTile;
					tilesCleared.Add(new solvoLix.Definition.Type.Point2D(j, i));
				}			
			}
		}
		
		returnInfo.Add("tilesCleared", tilesCleared);
		
		List<solvoLix.Definition.Type.Point2D> tilesAdded = new List<solvoLix.Definition.Type.Point2D>();
		List<int> tilesClearedTypes = new List<int>();
	
		for(int i = 0; i < ZZDP_Tiles.upperLimit; i++) {
			for(int j = 0; j < ZZDP_Tiles.upperLimit; j++) {
                // A queued tile waits while its board cell is occupied, even when its timer is
                // due.
                if (TileTable[i][j].Type != ZZDP_Stage.EmptyTile || SpawnQueue[i][j].CheckForGimmick(GimmickTiles.Vanishing) == false) {
					continue;
				}
				
				if (SpawnQueue[i][j].VanishStartDelay > game.TimeElapsed) {
					continue;
				}
				
				float time = game.TimeElapsed - SpawnQueue[i][j].VanishStartDelay;
				// Same loop rule as the despawn: a looping tile's next spawn is one full cycle
				// later.
				if(SpawnQueue[i][j].SpawnTimer > ZZDP_Stage.InvalidTime && SpawnQueue[i][j].SpawnTimer <= time) {

					if(SpawnQueue[i][j].IsLoop) {
						SpawnQueue[i][j].SpawnTimer += SpawnQueue[i][j].DespawnTime + SpawnQueue[i][j].SpawnTime;
					}
					else {
						SpawnQueue[i][j].SpawnTimer  = ZZDP_Stage.InvalidTime;
					}
					
					tilesClearedTypes.Add(SpawnQueue[i][j].Type);
					// The board gets a copy, and the queue slot is set to EmptyTile and stripped
					// of gimmicks so it can take another tile.
					TileTable[i][j] = SpawnQueue[i][j].CopyTile();
					SpawnQueue[i][j].Type = ZZDP_Stage.EmptyTile;
					SpawnQueue[i][j].RemoveAllGimmicks();
					
					tilesAdded.Add(new solvoLix.Definition.Type.Point2D(j, i));
				}
			}
		}
		
		returnInfo.Add("tilesClearedTypes", tilesClearedTypes);
		returnInfo.Add("tilesAdded", tilesAdded);
		
		return returnInfo;
	}
	
	/// <summary>
	/// Picks a random cell in rows and columns 2 to 10 that is empty in both TileTable and
	/// SpawnQueue, or returns null when none is. The count runs first so the retry loop below can
	/// only start when such a cell exists.
	/// </summary>
	public Point2D FindEmptyTile() {
		int xPos = 0;
        int yPos = 0;
		int emptyCount = 0;

		for(int y = 2; y < 11; y++)
			for(int x = 2; x < 11; x++)
				if(TileTable[y][x].Type == ZZDP_Stage.EmptyTile && SpawnQueue[y][x].Type == ZZDP_Stage.EmptyTile)
					emptyCount++;
		if(emptyCount == 0)
			return null;

        // Random.Range with int arguments excludes the upper bound, so 2 to 10 inclusive is drawn,
        // matching the counted area.
        do {
			xPos = UnityEngine.Random.Range(2, 11);
            yPos = UnityEngine.Random.Range(2, 11);
        }
        while (TileTable[yPos][xPos].Type != ZZDP_Stage.EmptyTile || SpawnQueue[yPos][xPos].Type != ZZDP_Stage.EmptyTile);

        return new Point2D(xPos, yPos);
	}
	
	
    /// <summary>
    /// Empties the xenocide cell and every cell holding xenoType, returning the xenocide point
    /// first and then the others in row-major order. Only types change; gimmicks stay on the
    /// emptied cells.
    /// </summary>
    public List<solvoLix.Definition.Type.Point2D> ProcessXenocide(int xenoType, solvoLix.Definition.Type.Point2D _xenoTile) {
		List<solvoLix.Definition.Type.Point2D> returnValue = new List<solvoLix.Definition.Type.Point2D>();

		TileTable[_xenoTile.y][_xenoTile.x].Type = ZZDP_Stage.EmptyTile;
        returnValue.Add(_xenoTile);

		for(int y = 0; y < ZZDP_Tiles.upperLimit; y++) {
			for(int x = 0; x < ZZDP_Tiles.upperLimit; x++) {
				if(TileTable[y][x].Type == xenoType) {
					TileTable[y][x].Type = ZZDP_Stage.EmptyTile;
					returnValue.Add(new solvoLix.Definition.Type.Point2D(x, y));
				}
			}	
		}
		
		ClearIndexInfo();
		
        return returnValue;
	}
	
	/// <summary>
	/// Same as ProcessXenocide, emptying _feverTile and every cell of tileType.
	/// </summary>
	public List<solvoLix.Definition.Type.Point2D> ProcessFeverExplodeAll(int tileType, solvoLix.Definition.Type.Point2D _feverTile) {
		List<solvoLix.Definition.Type.Point2D> returnValue = new List<solvoLix.Definition.Type.Point2D>();
		
		TileTable[_feverTile.y ][_feverTile.x ].Type = ZZDP_Stage.EmptyTile;
        returnValue.Add(_feverTile);
		
		for(int y = 0; y < ZZDP_Tiles.upperLimit; y++) {
			for(int x = 0; x < ZZDP_Tiles.upperLimit; x++) {
				if(TileTable[y][x].Type == tileType) {
					TileTable[y][x].Type = ZZDP_Stage.EmptyTile;
					returnValue.Add(new solvoLix.Definition.Type.Point2D(x, y));
				}
			}	
		}
		
		ClearIndexInfo();
		
        return returnValue;
	}
	
	/// <summary>
	/// Empties every group of orthogonally adjacent equal-type cells found around normal tiles;
	/// neither parameter is read. Each normal tile in the inner cells is compared with its four
	/// neighbours. Matching neighbours and the tile itself are collected, then all collected cells
	/// are emptied together.
	/// </summary>
	public List<solvoLix.Definition.Type.Point2D> ProcessFeverExplodeSame(int tileType, solvoLix.Definition.Type.Point2D _feverTile) {
		List<solvoLix.Definition.Type.Point2D> returnValue = new List<solvoLix.Definition.Type.Point2D>();
		
		int check = 0;
		
		// Centres run from 1 to 12 so all four neighbours stay inside the board; border cells only
		// enter as neighbours.
		for(int y = 1; y < ZZDP_Tiles.upperLimit - 1; y++) 		
		{		
			for(int x = 1; x < ZZDP_Tiles.upperLimit - 1; x++) 		
			{	
				if(!TileTable[y][x].IsNormalTile()) {
					continue;
				}
				check =0;
				if(TileTable[y - 1][x].Type == TileTable[y][x].Type && !returnValue.Contains(new solvoLix.Definition.Type.Point2D(x, y - 1))) {
					returnValue.Add(new solvoLix.Definition.Type.Point2D(x, y - 1));
					check++;
				}
				if(TileTable[y][x - 1].Type == TileTable[y][x].Type && !returnValue.Contains(new solvoLix.Definition.Type.Point2D(x - 1, y))) {
					returnValue.Add(new solvoLix.Definition.Type.Point2D(x - 1, y));
					check++;
				}
				if(TileTable[y + 1][x].Type == TileTable[y][x].Type && !returnValue.Contains(new solvoLix.Definition.Type.Point2D(x, y + 1))) {
					returnValue.Add(new solvoLix.Definition.Type.Point2D(x, y + 1));
					check++;
				}
				if(TileTable[y][x + 1].Type == TileTable[y][x].Type && !returnValue.Contains(new solvoLix.Definition.Type.Point2D(x + 1, y))) {
					returnValue.Add(new solvoLix.Definition.Type.Point2D(x + 1, y));
					check++;
				}					
				if(check>0&&!returnValue.Contains(new solvoLix.Definition.Type.Point2D(x, y))) {
					returnValue.Add(new solvoLix.Definition.Type.Point2D(x, y ));
				}
			}
		}	
		
		// Emptying after the scan means removing one group does not hide equal neighbours from
		// later centres.
		foreach(solvoLix.Definition.Type.Point2D p in returnValue) {
			TileTable[p.y][p.x].Type = ZZDP_Stage.EmptyTile;
		}
		
		ClearIndexInfo();
		
        return returnValue;
	}
	
	
	/// <summary>
	/// Empties _feverTile, then spreads round by round through orthogonally adjacent normal tiles
	/// of any type, emptying each one reached, until a round finds none. tileType is not read.
	/// Returns the start point followed by the cells in the order reached.
	/// </summary>
	public List<solvoLix.Definition.Type.Point2D> ProcessFeverExplodeChain(int tileType, solvoLix.Definition.Type.Point2D _feverTile) {
		List<solvoLix.Definition.Type.Point2D> returnValue = new List<solvoLix.Definition.Type.Point2D>();
		
		TileTable[_feverTile.y ][_feverTile.x ].Type = ZZDP_Stage.EmptyTile;
        returnValue.Add(_feverTile);
		
		int check = 1;
        List<solvoLix.Definition.Type.Point2D> tempList = new List<solvoLix.Definition.Type.Point2D>();
		// check counts the cells reached in a round; each round re-examines every point collected
		// so far.
		while(check > 0) {	
			check = 0;	
			
			tempList = new List<solvoLix.Definition.Type.Point2D>();
			
			foreach(solvoLix.Definition.Type.Point2D p in returnValue) {
				// Cells already in returnValue are skipped. tempList is merged only after the
				// round, so cells found in this round are examined in the next one.
				if(TileTable[ p.y - 1][ p.x ].IsNormalTile() && !returnValue.Contains(new solvoLix.Definition.Type.Point2D(p.x, p.y - 1))) {
					TileTable[ p.y - 1][ p.x ].Type = ZZDP_Stage.EmptyTile;
					tempList.Add(new solvoLix.Definition.Type.Point2D(p.x, p.y - 1));
					check++;
				}
				if(TileTable[ p.y][ p.x - 1].IsNormalTile() && !returnValue.Contains(new solvoLix.Definition.Type.Point2D(p.x - 1, p.y))) {
					TileTable[ p.y][ p.x - 1 ].Type = ZZDP_Stage.EmptyTile;
					tempList.Add(new solvoLix.Definition.Type.Point2D(p.x - 1, p.y));
					check++;
				}
				if(TileTable[ p.y + 1][ p.x ].IsNormalTile() && !returnValue.Contains(new solvoLix.Definition.Type.Point2D(p.x, p.y + 1))) {
					TileTable[ p.y + 1][ p.x ].Type = ZZDP_Stage.EmptyTile;
					tempList.Add(new solvoLix.Definition.Type.Point2D(p.x, p.y + 1));
					check++;
				}
				if(TileTable[ p.y][ p.x + 1].IsNormalTile() && !returnValue.Contains(new solvoLix.Definition.Type.Point2D(p.x + 1, p.y))) {
					TileTable[ p.y][ p.x + 1].Type = ZZDP_Stage.EmptyTile;
					tempList.Add(new solvoLix.Definition.Type.Point2D(p.x + 1, p.y));
					check++;
				}
			}
			
			foreach(solvoLix.Definition.Type.Point2D p in tempList) {
				returnValue.Add(p);
			}
		}
		
		ClearIndexInfo();
		
        return returnValue;
	}
	
	/// <summary>
	/// Returns types in pairs. A call with nothing remembered picks a random type from TypePool and
	/// remembers it; the next call returns that same type and forgets it. Example: successive calls
	/// give A, A, then B, B.
	/// </summary>
	private int GetRandomTileType() {
		List<int> pool = new List<int>();
		foreach(int i in TypePool) {
			pool.Add(i);
		}
        
		int randIdx = 0;
		// keep track of last tile types(item)
		if (randomTypeQueue.Count <= 0) {
            randIdx = UnityEngine.Random.Range(0, pool.Count);
            randomTypeQueue.Add(pool[randIdx]);
			return pool[randIdx];
		}
		else {
            // randIdx holds the remembered type here, not an index.
            randIdx = randomTypeQueue[0];
			randomTypeQueue.Clear();
		}
		return randIdx;
	}
	
	/// <summary>
	/// For each listed cell with a Fountain gimmick, queues a new random tile in SpawnQueue and
	/// leaves the board cell empty, so MakeVanishingTiles brings it in once its SpawnTimer is due.
	/// Consecutive fountains get paired types through GetRandomTileType.
	/// </summary>
	public void ProcessFountainTiles(System.Collections.Hashtable _param) {
		List<solvoLix.Definition.Type.Point2D> tiles = (List<solvoLix.Definition.Type.Point2D>)_param["tiles"];
		
		// Rules after Rule_Time in enum order count as layer mode.
		bool isLayerMode = (int)ZZGlobalSingletonData<ZZDP_Game>.Instance.GetCurrentStage().Rule > (int)StageRule.Rule_Time ? true : false;
		
		foreach(solvoLix.Definition.Type.Point2D p in tiles) {
			if(TileTable[p.y][p.x].CheckForGimmick(GimmickTiles.Fountain)) {
				TileTable[p.y][p.x].AddGimmick(GimmickTiles.Vanishing);
				if(isLayerMode) {
					// Layer mode adds the stages remaining: delay 2 with MaxStageCount 5 and
					// StageCount 3 gives 4. Otherwise the delay is added to elapsed time, so delay
					// 4 at TimeElapsed 30 gives 34.
					TileTable[p.y][p.x].SpawnTimer = TileTable[p.y][p.x].FountainDelay + (ZZGlobalSingletonData<ZZDP_Game>.Instance.GetCurrentStage().MaxStageCount - ZZGlobalSingletonData<ZZDP_Game>.Instance.GetCurrentStage().StageCount);
				}
				else {
					TileTable[p.y][p.x].SpawnTimer = TileTable[p.y][p.x].FountainDelay + ZZGlobalSingletonData<ZZDP_Game>.Instance.TimeElapsed;
				}
				// The type is set on the board tile before CopyTile is taken and cleared after;
				// the Fountain and Vanishing gimmicks stay on the board tile.
				TileTable[p.y][p.x].Type = GetRandomTileType();
				SpawnQueue[p.y][p.x] = TileTable[p.y][p.x].CopyTile();
				TileTable[p.y][p.x].Type = ZZDP_Stage.EmptyTile;
			}
		}
	}
	
	/// <summary>
	/// Empties every cell whose type equals the wall value chosen by the switch and returns those
	/// cells; an unrecognised switch type falls back to red walls.
	/// </summary>
	public List<solvoLix.Definition.Type.Point2D> ProcessColorWallSwitch (int _switchType) {
		List<solvoLix.Definition.Type.Point2D> tiles = new List<solvoLix.Definition.Type.Point2D>();
		
		GimmickTiles removeType = GimmickTiles.WallRed;
		switch(_switchType) {
		case ZZDP_Stage.Switch_Red_tile:
			removeType = GimmickTiles.WallRed;
			break;
		case ZZDP_Stage.Switch_Green_tile:
			removeType = GimmickTiles.WallGreen;
			break;
		case ZZDP_Stage.Switch_Blue_tile:
			removeType = GimmickTiles.WallBlue;
			break;
		}
		
		for(int i = 0; i < ZZDP_Tiles.upperLimit; i++) {
			for(int j = 0; j < ZZDP_Tiles.upperLimit; j++) {
				// Compares the cell's type with the GimmickTiles value cast to int, not with the
				// wall gimmicks attached to the tile.
				if(TileTable[i][j].Type == (int)removeType) {
					TileTable[i][j].Type = ZZDP_Stage.EmptyTile;
					TileTable[i][j].RemoveAllGimmicks();
					tiles.Add(new solvoLix.Definition.Type.Point2D(j, i));
				}
			}
		}
	
		return tiles;
	}
	
	/// <summary>
	/// For each changeling tile whose timer is due against TimeElapsed, assigns a random TypePool
	/// type, which may equal the old one, and moves the timer one delay later. Changed cells and
	/// their new types are returned in matching order.
	/// </summary>
	public System.Collections.Hashtable ProcessChangelingTiles() {
		ZZDP_Game game = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		
		System.Collections.Hashtable returnInfo = new Hashtable();
		List<solvoLix.Definition.Type.Point2D> tilesChanged = new List<solvoLix.Definition.Type.Point2D>();
		List<int> tilesChangedTypes = new List<int>();
		
		for(int i = 0; i < ZZDP_Tiles.upperLimit; i++) {	
			for(int j = 0; j < ZZDP_Tiles.upperLimit; j++) {
				if(!TileTable[i][j].CheckForGimmick(GimmickTiles.Changeling)) {
					continue;
				}
				// A delay at or below InvalidTime disables the changeling entirely.
				if(TileTable[i][j].ChangelingDelay > ZZDP_Stage.InvalidTime && TileTable[i][j].ChangelingTimer <= game.TimeElapsed) {
					int randIdx = UnityEngine.Random.Range(0, TypePool.Count);
					TileTable[i][j].Type = TypePool[randIdx];
					
					tilesChanged.Add(new solvoLix.Definition.Type.Point2D(j, i));	
					tilesChangedTypes.Add(TileTable[i][j].Type);
					
					// Only one change per call: with delay 5 and TimeElapsed 12, the timer moves
					// from 5 to 10, and a further call still at 12 changes the tile again and
					// moves it to 15, catching up one step per call.
					TileTable[i][j].ChangelingTimer += TileTable[i][j].ChangelingDelay;
				}
			}
		}
		
		returnInfo.Add("tilesChangedTypes", tilesChangedTypes);
		returnInfo.Add("tilesChanged", tilesChanged);
		
		return returnInfo;
	}
}
