/*
 * Runs the Blitz mode board on a 14 by 14 grid. It lays out the opening tiles and the current
 * wave's enemy, queues new tiles and drops them onto the board, turns normal tiles into type 20
 * during fever and back again, applies the pets' automatic attack to the enemy, and works out
 * score, gold and experience. The constructor's InitBlitz builds the blank TileMapOriginal, and
 * LoadCurrentBlitzStage copies it into TileMap before it builds Tiles, so loading has to follow
 * construction. CreateTileQueue writes chosen cells into TileQueue, and ProcessTileAdd later moves
 * whatever is queued into Tiles.TileTable. Most methods return a Hashtable of parallel lists keyed
 * by name, and several read or change the shared ZZDP_Game singleton.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using solvoLix.Definition.Type;

public class ZZDP_BlitzStage : ZZDP_Stage {

	private int currentBossEnemyHP = 2;
	private int currentBossEnemyLevel = 1;
	private int currentBossEnemyRestTime;
	private int currentWave = 1;
	private float attackBoostModifierAS = 1.0f;
	private float attackBoostASTimer;
	private ElementType attackBoostASColor = ElementType.Invalid;
	/// <summary>
	/// isInFeverMode treats any value above zero as fever, and CalculateScore then multiplies by
	/// CurrentWave.
	/// </summary>
	private float feverTimer;
	/// <summary>
	/// Each over kill adds one percent in CalculateBlitzResultScore.
	/// </summary>
	private int overKillCount;
	/// <summary>
	/// Running count behind CreateRandomBlitzTile. Only UndoFeverTiles resets it, so a new load
	/// continues from wherever the sequence last stopped.
	/// </summary>
	private int tileTypeCount;
	private int enemyCount;



	/// <summary>
	/// Builds the blank maps straight away so that LoadCurrentBlitzStage has a TileMapOriginal to
	/// copy.
	/// </summary>
	public ZZDP_BlitzStage() {

		InitBlitz ();

	}

	public int CurrentBossEnemyHP {
		get {
			return currentBossEnemyHP;
		}
		set {
			currentBossEnemyHP = value;
		}
	}

	public int CurrentBossEnemyLevel {
		get {
			return currentBossEnemyLevel;
		}
		set {
			currentBossEnemyLevel = value;
		}
	}

	public int CurrentBossEnemyRestTime {
		get {
			return currentBossEnemyRestTime;
		}
		set {
			currentBossEnemyRestTime = value;
		}
	}

	public int CurrentWave {
		get {
			return currentWave;
		}
		set {
			currentWave = value;
		}
	}

	public float AttackBoostModifierAS {
		get {
			return attackBoostModifierAS;
		}
		set {
			attackBoostModifierAS = value;
		}
	}

	public float AttackBoostASTimer {
		get {
			return attackBoostASTimer;
		}
		set {
			attackBoostASTimer = value;
		}
	}

	public ElementType AttackBoostASColor {
		get {
			return attackBoostASColor;
		}
		set {
			attackBoostASColor = value;
		}
	}

	public float FeverTimer {
		get {
			return feverTimer;
		}
		set {
			feverTimer = value;
		}
	}

	public int OverKillCount {
		get {
			return overKillCount;
		}
		set {
			overKillCount = value;
		}
	}

	/* ----------------- Start Helper Methods  ---------------*/

	public static bool isNormalTile(int _type) {
		// True only for the six type codes 1000 through 1005.
		return (_type == 1002 || _type == 1001 || _type == 1000 || _type == 1005 || _type == 1004 || _type == 1003);
	}

	public bool isInFeverMode() {
		return FeverTimer > 0.0f;
	}

	/// <summary>
	/// Sums each equipped pet's Attack scaled by GetElementRate against the enemy FindCurrentEnemy
	/// returns; null slots are skipped, and having no enemy gives 0. Example: a Fire pet and a
	/// Water pet with 100 each against an Air enemy give 150 + 100 = 250.
	/// </summary>
	public float CalculateCurrentAttack() {

		ZZDP_Pet[] equipPets = ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.EquipPets;
		float totalAttack = 0.0f;
		float petAttack = 0.0f;
	
		ZZDP_TileEnemy enemyTile = FindCurrentEnemy ();
		if (enemyTile == null) {
			return 0.0f;
		}

		foreach(ZZDP_Pet item in equipPets) {
			if (item == null) {
				continue;
			}

			petAttack = item.Attack;

			// adjust attack if element matches
			petAttack *= GetElementRate(item.Color, enemyTile.Color);

			totalAttack += petAttack;

		}

		return totalAttack;

	}

	/// <summary>
	/// The pet and enemy pairs Water on Earth, Earth on Air, Air on Fire and Fire on Water give
	/// 0.5, the same pairs reversed give 1.5, and Neutral on either side or any other pairing stays
	/// 1.0. Example: a Fire pet on a Water enemy gives 0.5, and a Fire pet on an Air enemy gives
	/// 1.5.
	/// </summary>
	public static float GetElementRate(ElementType _petType, ElementType _enemyType) {

		float rate = 1.0f;

		if (_petType == ElementType.Neutral || _enemyType == ElementType.Neutral) {
			return 1.0f;
		}

		if ((_petType == ElementType.Water && _enemyType == ElementType.Earth) ||
		    (_petType == ElementType.Earth && _enemyType == ElementType.Air) ||
		    (_petType == ElementType.Air && _enemyType == ElementType.Fire) ||
			(_petType == ElementType.Fire && _enemyType == ElementType.Water)) {

			return 0.5f;

		}

		if ((_enemyType == ElementType.Water && _petType == ElementType.Earth) ||
		    (_enemyType == ElementType.Earth && _petType == ElementType.Air) ||
		    (_enemyType == ElementType.Air && _petType == ElementType.Fire) ||
		    (_enemyType == ElementType.Fire && _petType == ElementType.Water)) {
			
			return 1.5f;
			
		}

		return rate;
	}

	public ZZDP_TileEnemy FindCurrentEnemy() {

		// Scans row by row from the top left, so for a block enemy the first match is its top left
		// cell; returns null when nothing matches.
		for(int i = 0; i < 14; i++) {
			for(int j = 0; j < 14; j++) {
				if (Tiles.TileTable[i][j].Type == 1009 || Tiles.TileTable[i][j] is ZZDP_TileEnemy) {
					return Tiles.TileTable[i][j] as ZZDP_TileEnemy;
				}
			}
		}

		return null;

	}

	/*-------------------- End Helper Methods ---------------*/


	/* ----------------- Start Overrides  ---------------*/
	public void InitBlitz() {

		// reinit tiles
		Tiles = new ZZDP_Tiles ();

		// clear type pool
		TypePool.Clear ();

		// set empty tile map
		TileMapOriginal.Clear ();

		// CurrentWave restarts at 1. The loop then fills TileMapOriginal with 14 rows of EmptyTile
		// and appends matching rows of -1 to TileNumber.
		CurrentWave = 1;

		List<int> tileRow = new List<int> ();
		List<int> tileNumberRow = new List<int> ();

		for (int i = 0; i < 14; i++) {
			// Each row needs a new list; reusing one would make every row the same object.
			tileRow = new List<int>();
			tileNumberRow = new List<int>();

			for(int j = 0; j < 14; j++) {
				tileNumberRow.Add (-1);
				tileRow.Add (EmptyTile);
			}

			TileMapOriginal.Add (tileRow);
			TileNumber.Add (tileNumberRow);
		}

	}

	public Hashtable LoadCurrentBlitzStage() {

		// Resets the per-run counters and gives the game 60 seconds. It then copies
		// TileMapOriginal into TileMap while counting walls, seeds the edge ring, builds Tiles
		// from TileMap, and finally places the first wave's enemy.
		ResetCombo ();
		ZZDP_Game game = ZZGlobalSingletonData<ZZDP_Game>.Instance;

		CurrentHintTime = 0.0f;
		TileMap.Clear();
		WallCount = 0;
		CurrentWave = 1;
		MissCount = 0;
		ContinueCount = 0;


		game.MaxTime = 60.0f;
		game.TimeRemaining = 60.0f;
		game.Player.InitFeverPetIndex();
		game.AttackModifier = 1.0f;

		// Runs before CreateBlitzEnemyTiles, which reads and writes TileQueue.
		InitTileQueue ();

		// get the tile map sequence from the map table
		List<int> tileRow = new List<int> ();
		for (int i = 0; i < 14; i++) {
			
			tileRow = new List<int>();
			
			for(int j = 0; j < 14; j++) {
				tileRow.Add(TileMapOriginal[i][j]);

				if (TileMapOriginal[i][j] == (int)WallProperties.Default_Wall){
					WallCount++;
				}
			}
			
			TileMap.Add (tileRow);
		}

		List<Point2D> edgeTiles = new List<Point2D>();

		// special case for blitz, random tiles
		for (int i = 3; i < 11; i++) {
			// Fills the four sides of the square at rows and columns 2 and 11 for indices 3 to 10
			// and leaves its corners alone, giving 8 cells per side and 32 in all. Point2D takes x
			// then y, so TileMap[i][2] is recorded as (2, i).
			TileMap[i][2] = CreateRandomBlitzTile();
			edgeTiles.Add(new Point2D(2, i));
			TileMap[i][11] = CreateRandomBlitzTile();
			edgeTiles.Add(new Point2D(11, i));
			TileMap[2][i] = CreateRandomBlitzTile();
			edgeTiles.Add(new Point2D(i, 2));
			TileMap[11][i] = CreateRandomBlitzTile();
			edgeTiles.Add(new Point2D(i, 11));
		}

		// CreateRandomBlitzTile hands out types in pairs, so shuffling just these 32 positions
		// keeps how many tiles of each type there are while randomising where they sit.
		ShuffleTiles (edgeTiles);

		if(!game.SawTutorialBlitz){

			// Before the Blitz tutorial has been seen, row 5 column 11 is forced to the same type
			// as row 4 column 2.
			TileMap[5][11] = TileMap[4][2];

		}

		// start new tiles
		Tiles = new ZZDP_Tiles(this , 999);

		return CreateBlitzEnemyTiles();



	}

	/// <summary>
	/// Returns (tileTypeCount % 12) / 2 and then advances the count, so twelve calls in a row yield
	/// 0,0,1,1,2,2,3,3,4,4,5,5 and each type comes up in pairs.
	/// </summary>
	public int CreateRandomBlitzTile() {
		
		// generate types based on count
		int type = (tileTypeCount % 12) / 2;
		
		// boost type count
		tileTypeCount++;
		
		return type;
		
	}

	/// <summary>
	/// TileQueue is indexed with the board's row and column counts, so it must have the same shape
	/// as Tiles.TileTable.
	/// </summary>
	public void MakeFeverTiles() {

		for (int z = 0; z < Tiles.TileTable.Count; z++) {
			for (int i = 0; i < Tiles.TileTable [z].Count; i++) {
				if (Tiles.TileTable [z] [i].Type != EmptyTile && Tiles.TileTable [z] [i].IsNormalTile ()) {
					Tiles.TileTable [z] [i].Type = 20;
				}
            	if (TileQueue [z] [i] != EmptyTile) {
					TileQueue [z] [i] = 20;
				}
			}
		}
		
	}

	public void UndoFeverTiles() {

		List<Point2D> tablePointList = new List<Point2D> ();
		List<Point2D> queuePointList = new List<Point2D> ();

		// Resetting the count restarts the paired sequence. Board tiles are numbered first and the
		// queue carries on from there: five board tiles become 0,0,1,1,2 and the first queued one
		// gets 2.
		tileTypeCount = 0;
		
		for (int z = 0; z < Tiles.TileTable.Count; z++) {
			for (int i = 0; i < Tiles.TileTable [z].Count; i++) {
				if (Tiles.TileTable [z] [i].Type == 20) {
					Tiles.TileTable [z] [i].Type = CreateRandomBlitzTile ();
					tablePointList.Add (new Point2D (i, z));
				}
			}
		}
		
		for (int z = 0; z < TileQueue.Count; z++) {
			for (int i = 0; i < TileQueue [z].Count; i++) {
				if (TileQueue [z] [i] == 20) {
					TileQueue [z] [i] = CreateRandomBlitzTile ();
					queuePointList.Add (new Point2D (i, z));
				}
			}
		}

		// Board and queue are shuffled separately, so tiles never move between the two.
		ShuffleTileTable (tablePointList);
		ShuffleQueueTable (queuePointList);
		
	}

	/* For ShuffleMap : Temporarily In this Class */
	private void ShuffleTiles(List<Point2D> _points) {
		
		// Swaps each listed cell with a randomly chosen listed cell. Values only trade places
		// among the given points, so the mix of types is unchanged, and an empty list does
		// nothing.
		int randomNumber = 0;
		for(int i=0; i<_points.Count; i++) {
			randomNumber = UnityEngine.Random.Range (0, _points.Count);
			
			int temp;
			temp = TileMap[_points[i].y][_points[i].x];
			TileMap[_points[i].y][_points[i].x] = TileMap[_points[randomNumber].y][_points[randomNumber].x];
			TileMap[_points[randomNumber].y][_points[randomNumber].x] = temp;
		}	
		
	}

	private void ShuffleTileTable(List<Point2D> _points) {
		
		// Same swap as ShuffleTiles, applied to the Type of board tiles.
		int randomNumber = 0;
		for(int i=0; i<_points.Count; i++) {
			randomNumber = UnityEngine.Random.Range (0, _points.Count);
			
			int temp;
			temp = Tiles.TileTable[_points[i].y][_points[i].x].Type;
			Tiles.TileTable[_points[i].y][_points[i].x].Type = Tiles.TileTable[_points[randomNumber].y][_points[randomNumber].x].Type;
			Tiles.TileTable[_points[randomNumber].y][_points[randomNumber].x].Type = temp;
		}	
		
	}

	private void ShuffleQueueTable(List<Point2D> _points) {
		
		// Same swap again, applied to queued type codes.
		int randomNumber = 0;
		for(int i=0; i<_points.Count; i++) {
			randomNumber = UnityEngine.Random.Range (0, _points.Count);
			
			int temp;
			temp = TileQueue[_points[i].y][_points[i].x];
			TileQueue[_points[i].y][_points[i].x] = TileQueue[_points[randomNumber].y][_points[randomNumber].x];
			TileQueue[_points[randomNumber].y][_points[randomNumber].x] = temp;
		}	

	}

	public bool CheckForEnemy() {

		// Unlike FindCurrentEnemy, only the tile's class counts here, not type 1009.
		for (int i = 0; i < 14; ++i) {
			for(int j = 0; j < 14; ++j) {
				if (Tiles.TileTable[i][j] is ZZDP_TileEnemy) {

					return true;

				}
			}
		}

		return false;

	}

	public int GetTilesLeft() {
		// Negative when fewer normal tiles remain than the game's TileCountThreshold.
		return GetNormalTileCount() - ZZGlobalSingletonData<ZZDP_Game>.Instance.TileCountThreshold;
	}

	public List<Point2D> GetEmptyPointList() {
		
		List<Point2D> emptyPointList = new List<Point2D>();
		
		// exclude padding (2px, 2px) ~ (11px, 11px)
		for(int y = 2; y < 12; ++y) {
			for(int x = 2; x < 12; ++x) {
				// A cell counts only if both the board and the queue are empty there, so a cell
				// already holding a queued tile is not offered again.
				if(Tiles.TileTable[y][x].Type == EmptyTile && TileQueue[y][x] == EmptyTile) {
					emptyPointList.Add(new Point2D(x, y));
				}
			}
		}
		
		return emptyPointList;
		
	}

	public Hashtable CreateBlitzEnemyTiles() {
		
		// An HP of 0 means the enemy keeps the HP from its wave table row.
		return CreateBlitzEnemyTilesWithHp (0);
		
	}

	public Hashtable CreateBlitzEnemyTilesWithHp(int _enemyHp) {
		
		// Each wave table row for CurrentWave becomes one enemy, and every result list gets one
		// entry per enemy in that order.
		List<ZZData_BlitzWaveTable> waveEnemies = ZZDataContainer_163.Instance.blitzwavetable.FindAll(
			delegate(ZZData_BlitzWaveTable item) {
				return (item.wave == CurrentWave);
			}
		);

		Hashtable retVal = new Hashtable();
		List<Point2D> tilesAdded = new List<Point2D>();
		List<List<Point2D>> tilesRemoved = new List<List<Point2D>>();
		List<int> tileTypes = new List<int>();
		List<int> tileValues = new List<int> ();
		List<int> tileSizes = new List<int> ();
		List<float> attackTimers = new List<float>();
		Point2D pt;

		foreach (ZZData_BlitzWaveTable item in waveEnemies) {
			ZZDP_TileEnemy tile = new ZZDP_TileEnemy(item);
			if(_enemyHp > 0) {
				tile.Hp = _enemyHp;
			}

			List<Point2D> removedTiles = new List<Point2D>();

			// Set Enemy Position
			
			if(tile.EnemySize == 2) {
				// A size 4 enemy is anchored at (5, 5) and any other size at (6, 6), so a size 4
				// block covers rows and columns 5 to 8 and a size 2 block covers 6 to 7.
				pt = new Point2D(6,6);
			}
			else if(tile.EnemySize == 4) {
				pt = new Point2D(5,5);
			}
			else {
				pt = new Point2D(6,6);
			}

			for (int i = pt.y; i < pt.y + tile.EnemySize; ++i) {
				for (int j = pt.x; j < pt.x + tile.EnemySize; ++j) {
					Tiles.TileTable[i][j] = tile.CopyTileEnemy();

					// Queued tiles under the block are dropped. Every covered cell except the
					// anchor is reported as removed, and the anchor is too if a tile was queued
					// there. Example: size 2 at (6, 6) with nothing queued reports (7, 6), (6, 7)
					// and (7, 7).
					if (new Point2D(j, i) != pt || TileQueue[i][j] != EmptyTile) {
						TileQueue[i][j] = EmptyTile;
						removedTiles.Add (new Point2D(j, i));
					}
				}
			}

			// The reported type and HP are read back from the anchor cell's tile, so they include
			// any HP override.
			ZZDP_TileEnemy addedEnemy = Tiles.TileTable[pt.y][pt.x] as ZZDP_TileEnemy;

			tilesRemoved.Add (removedTiles);

			tilesAdded.Add(pt);
			tileTypes.Add (addedEnemy.Type);
			tileValues.Add (addedEnemy.Hp);
			tileSizes.Add (addedEnemy.EnemySize);
		}

		retVal.Add("tilesAdded", tilesAdded);
		retVal.Add("tilesRemoved", tilesRemoved);
		retVal.Add("tileTypes", tileTypes);
		retVal.Add("tileValues", tileValues);
		retVal.Add("attackTimers", attackTimers);
		retVal.Add("tileSizes", tileSizes);
		return retVal;
		
	}

	/// <summary>
	/// Describes an enemy in the same shape as CreateBlitzEnemyTilesWithHp without touching the
	/// board. It uses the same anchor rule and one empty removed list, and it reports MaxHp rather
	/// than the current Hp.
	/// </summary>
	public Hashtable GetEnemyData(ZZDP_TileEnemy _enemyTile) {

		Hashtable retVal = new Hashtable ();
		List<Point2D> tilesAdded = new List<Point2D> ();
		List<List<Point2D>> tilesRemoved = new List<List<Point2D>> ();
		List<int> tileTypes = new List<int> ();
		List<int> tileValues = new List<int> ();
		List<int> tileSizes = new List<int> ();
		List<float> attackTimers = new List<float> ();
		Point2D pt;

		// Set Enemy Position
		if (_enemyTile.EnemySize == 2) {
			pt = new Point2D (6, 6);
		} else if (_enemyTile.EnemySize == 4) {
			pt = new Point2D (5, 5);
		} else {
			pt = new Point2D (6, 6);
		}

		List<Point2D> removedTiles = new List<Point2D>();

		tilesRemoved.Add (removedTiles);
		tilesAdded.Add (pt);
		tileTypes.Add (_enemyTile .Type);
		tileValues.Add (_enemyTile.MaxHp);
		tileSizes.Add (_enemyTile.EnemySize);
		
		retVal.Add("tilesAdded", tilesAdded);
		retVal.Add("tilesRemoved", tilesRemoved);
		retVal.Add("tileTypes", tileTypes);
		retVal.Add("tileValues", tileValues);
		retVal.Add("attackTimers", attackTimers);
		retVal.Add("tileSizes", tileSizes);
		return retVal;
		
	}

	List<Point2D> GetEmptyPointListBySize(List<Point2D> _emptyPointList, int _size) {
		
		// Get Empty Point By Size (ex: 1x1, 2x2, 4x4)
		if (_size == 1) {
			// For larger sizes, a point is kept when the block extending right and down from it is
			// empty on the board; the queue is not checked. If no point qualifies, the full input
			// list is returned instead.
			return _emptyPointList;
		}
		
		List<Point2D> tempPointList = new List<Point2D> ();
		foreach (Point2D point in _emptyPointList) {
			bool tempPointAdd = true;
			
			for (int i = point.y; i < point.y + _size; i++) {
				for (int j = point.x; j < point.x + _size; j++) {
					if (Tiles.TileTable [i] [j].Type != EmptyTile) {
						tempPointAdd = false;
					}
				}
			}
			
			if (tempPointAdd) {
				tempPointList.Add (point);		
			}
		}
		
		if(tempPointList.Count == 0) {
			return _emptyPointList;
		}
		
		return tempPointList;
		
	}

	/// <summary>
	/// Queues tiles on distinct random empty cells. The result key depends on the case:
	/// previewTiles when there was room, and an empty tilesAdded when there was none, so callers
	/// have to check which key is present.
	/// </summary>
	public Hashtable CreateTileQueue() {
		
		// Get Empty Tile Point
		List<Point2D> emptyPointList = GetEmptyPointList();
		Hashtable retVal = new Hashtable();
		List<Point2D> tilesAdded = new List<Point2D>();
		
		// If there is any empty point
		if(emptyPointList.Count > 0) {
			
			int tileCount = emptyPointList.Count;
			ZZDP_Game game = ZZGlobalSingletonData<ZZDP_Game>.Instance;
			
			// Example: 3 empty cells with TileCountInc 5 queue 3 tiles. Each chosen point is
			// removed from the list so no cell is picked twice.
			for (int i = 0; i < Mathf.Min (tileCount, ZZGlobalSingletonData<ZZDP_Game>.Instance.TileCountInc); ++i) {
			
				int random = UnityEngine.Random.Range (0, emptyPointList.Count);
				Point2D randomPointToUse = emptyPointList[random];
				
				// BlitzFever
				if(game.IsBlitzFeverMode && game.Player.IsFeverSkillAvailable("allPair")) {
					// During blitz fever with the allPair skill available, queued tiles get type
					// 20, the same code MakeFeverTiles uses.
					TileQueue[randomPointToUse.y][randomPointToUse.x] = 20;
				}
				else {
					TileQueue[randomPointToUse.y][randomPointToUse.x] = CreateRandomBlitzTile();
				}
				
				tilesAdded.Add(randomPointToUse);
				emptyPointList.RemoveAt(random);
				
			}
			
		}
		else {
			retVal.Add ("tilesAdded", tilesAdded);
			return retVal;
		}

		retVal.Add ("previewTiles", tilesAdded);
		return retVal;
		
	}

	public Hashtable ProcessTileAdd() {

		Hashtable retVal = new Hashtable ();
		List<Point2D> tilesAdded = new List<Point2D> ();
		List<int> tileTypes = new List<int> ();
		List<int> tileValues = new List<int> ();
		List<float> attackTimers = new List<float> ();

		// Move Tiles From Tile Queue to Game Table
		for (int i = 0; i < 14; ++i) {
			// The outer loop walks columns and the inner loop walks rows, so tiles are reported
			// column by column; TileQueue is indexed [row][column] and Point2D(i, j) is (x, y).
			for (int j = 0; j < 14; ++j) {
				if (TileQueue [j] [i] != EmptyTile) {
					Tiles.TileTable [j] [i] = new ZZDP_TileBlitz (TileQueue [j] [i]);
					tilesAdded.Add (new Point2D (i, j));
					tileTypes.Add (Tiles.TileTable [j] [i].Type);
					// Plain tiles carry no value or timer, so -1 fills those slots to keep the
					// lists parallel.
					tileValues.Add (-1);
					attackTimers.Add (-1.0f);
				}
			}	
		}
		
		// The queue is set up again through InitTileQueue once its tiles have been moved onto the
		// board.
		InitTileQueue ();

		retVal.Add ("tilesAdded", tilesAdded);
		retVal.Add ("tileTypes", tileTypes);
		retVal.Add ("tileValues", tileValues);
		retVal.Add ("attackTimers", attackTimers);
		return retVal;
		
	}

	public int EnemyCount {
		get {
			return enemyCount;
		}
		set {
			enemyCount = value;
		}
	}

	public Hashtable ProcessEnemyAutoAttack(int _tileCount) {
		
		ZZDP_Game game = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		Hashtable retVal = new Hashtable ();
		List<Point2D> damagedTiles = new List<Point2D> ();
		List<int> tileValues = new List<int> ();
		bool isCritical = false;

		float comboModifier = 1f;
		float modifier = UnityEngine.Random.Range (-0.05f, 0.05f); //-0.05f <= Damage <= 0.05f
		// Damage is CalculateCurrentAttack times AttackModifier times ExtraAttackModifier,
		// truncated to int and then shifted by a random amount within 5 percent either way.
		// Example: 250 with modifiers 1 and 2 gives 500, and a roll of 0.03 adds 15 for 515.
		int attackValue = (int) (CalculateCurrentAttack () * comboModifier * game.AttackModifier * game.ExtraAttackModifier);
		attackValue += (int)(attackValue * modifier);

		// A boost above 1 drops back to 1 after this one attack, so an extraAttack from
		// ZZDP_CharacterPassive.UseSkill lasts for a single hit.
		if (game.ExtraAttackModifier > 1.0f) {
			game.ExtraAttackModifier = 1.0f;
		}

		Debug.Log ("Attack Value: " + attackValue);

		bool allAttack = false;
		int damagedValue = attackValue;
		
		bool isDead = false;
		int deadEnemySize = 0;
		
		for (int i = 0; i < 14; ++i) {
			for(int j = 0; j < 14; ++j) {
				// With allAttack false, only cells of type 1009 are hit.
				if (Tiles.TileTable[i][j].Type == 1009 || (allAttack && Tiles.TileTable[i][j] is ZZDP_TileEnemy)) {
					ZZDP_TileEnemy enemyTile = Tiles.TileTable[i][j] as ZZDP_TileEnemy;
					// damagedValue becomes the remaining HP only when the hit both overshoots it
					// and exceeds MaxHp. Example: with Hp 300 and MaxHp 400, an attack of 500
					// reports 300, while an attack of 350 still reports 350.
					if (enemyTile.Hp - attackValue < 0 && attackValue > enemyTile.MaxHp) {
						damagedValue = enemyTile.Hp;
					}
					// HP is clamped at 0, and a cell that reaches 0 is replaced with an empty
					// ZZDP_Tile; deadEnemySize keeps the size of the last enemy to die.
					enemyTile.Hp = Mathf.Max(enemyTile.Hp - attackValue, 0);
					damagedTiles.Add(new Point2D(j,i));
					tileValues.Add (enemyTile.Hp);
					
					if(enemyTile.Hp <= 0) {
						isDead = true;
						deadEnemySize = enemyTile.EnemySize;
						Tiles.TileTable[i][j] = new ZZDP_Tile(EmptyTile);
					}
				}
			}
		}

		if(isDead) {
			retVal.Add ("isDead", true);
			retVal.Add ("deadEnemySize", deadEnemySize);
		}
		else {
			retVal.Add ("isDead", false);
		}

		retVal.Add("allAttack", allAttack);
		retVal.Add ("damagedTiles", damagedTiles);
		retVal.Add ("tileValues", tileValues);
		retVal.Add ("damagedValue", damagedValue);
		retVal.Add ("isDamageCritical", isCritical);
		
		return retVal;
		
	}


	public ZZDP_TileEnemy GetCurrentEnemy() {
		
		// Builds a new enemy from the first wave table row for CurrentWave without placing it on
		// the board.
		ZZData_BlitzWaveTable waveData = ZZDataContainer_163.Instance.blitzwavetable.Find(
			delegate(ZZData_BlitzWaveTable item) {
				return (item.wave == CurrentWave);
			}
		);
		
		ZZDP_TileEnemy enemy = new ZZDP_TileEnemy(waveData);
		
		return enemy;
		
	}


	public override int CalculateScore(List<Point2D> _path) {
		// The base is CurrentCombo times 10, multiplied by CurrentWave during fever. A bonus of
		// that base times BonusScoreModifier is added to the result and also to the game's
		// BonusScore. Example: combo 4 at wave 3 in fever gives 120, and a modifier of 0.5 adds 60
		// for 180.
		int retVal = CurrentCombo * 10;
		
		// if fever mode, multiply by wave
		if (isInFeverMode()) {
			retVal *= CurrentWave;
		}
		
		ZZDP_Game game = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		int bonus = (int) (retVal * game.BonusScoreModifier);
		game.BonusScore += bonus;
		retVal += bonus;

		
		return retVal;
		
	}

	
	public int CalculateBlitzKillScore(int _level, ZZDP_TileEnemy _enemy, int _damage) {
		
		ZZDP_Game game = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		
		// Integer math runs left to right, so the full product is formed before the division by
		// MaxHp and only that final step truncates. Example: level 2, size 2, damage 300 and MaxHp
		// 400 give 60000 / 400 = 150.
		int retVal = _level * 50 * _enemy.EnemySize * _damage / _enemy.MaxHp;

		int bonus = (int) (retVal * game.BonusScoreModifier);
		game.BonusScore += bonus;
		retVal += bonus;

		return retVal;
		
	}
	
	public int CalculateBlitzResultScore() {
		// Adds a percentage bonus to the game's Score: 50 percent for no misses, plus 1 percent
		// per wave reached and per over kill, truncated to int. Example: no misses, wave 10 and no
		// over kills give a bonus of about 0.6, turning 1000 into about 1600.
		int retVal = ZZGlobalSingletonData<ZZDP_Game>.Instance.Score;
		
		// calculate bonus percent
		float bonus = 0.0f;
		
		// no miss
		if(MissCount == 0) {
			bonus += 0.5f;
		}
		
		// clear all waves
		bonus += 0.01f * CurrentWave;
		
		// every over kill
		bonus += 0.01f * OverKillCount;
		
		retVal += (int)(retVal * bonus);
		
		return retVal;
		
	}

	public override int CalculateGold(int _score) {
		// Score earns no gold in Blitz; gold comes per kill from CalculateBlitzKillGold instead.
		return 0;
	}

	/// <summary>
	/// Gold and experience per kill come straight from the enemy's own values.
	/// </summary>
	public int CalculateBlitzKillGold(ZZDP_TileEnemy _enemy) {

		return _enemy.Gold;

	}
	
	public int CalculateBlitzKillExp(ZZDP_TileEnemy _enemy) {

		return _enemy.Exp;
		
	}

	/*-------------------- End Overrides ---------------*/

}
