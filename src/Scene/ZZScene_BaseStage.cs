/*
 * Handles a tap on a board tile in both stage mode and blitz mode. It turns each tap into a
 * deselect, a first selection, a successful match or a wrong match, and reports every outcome to
 * the views through ZZScene.Instance.BroadCastViewMessage. Selection state lives in the stage's
 * tile data: PrevIndex holds the first tile, and (-1, -1) means nothing is selected. This class
 * also keeps one flag of its own across taps. Blitz fever skills, passive pet skills and enemy
 * spawn checks run as coroutines started from the match path. Work outside this class is asked for
 * with gameObject.SendMessage.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using solvoLix.Data;
using solvoLix.Definition;
using solvoLix.Definition.Type;
using solvoLix.Manager;
using solvoLix.Scene;
using solvoLix.Utility;

/// <summary>
/// Most methods read the shared ZZDP_Game singleton instead of fields, so a tap's outcome depends
/// on whatever mode, stage and tutorial state that singleton holds at the time.
/// </summary>
public class ZZScene_BaseStage : MonoBehaviour
{
	/// <summary>
	/// Set when a tapped tile's ConcentrationInstant gimmick is used up, and cleared on a deselect,
	/// a match or a wrong match. A deselect costs one StageCount only while this is true.
	/// </summary>
	private bool isPrevConcentration = false;
	
	/// <summary>
	/// 핵심 Logic. (stage mode / blitz mode)
	/// </summary>
	/// <param name="_parameter">Parameter.</param>
	public void OnClickTile(ButtonClickParameter _parameter)
	{
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		ZZDP_Player dpPlayer = dpGame.Player;
		
		// set info
		Point2D currentIndex = new Point2D((int)_parameter.parameter["x"], (int)_parameter.parameter["y"]);
		
		// Stage mode reads the current stage and blitz mode reads BlitzStage. All tile, rule and
		// count checks below use the chosen stage.
		ZZDP_Stage dpStage;
		if(ZZGlobalSingletonData<ZZDP_Game>.Instance.IsStageMode == true)
		{
			dpStage = dpGame.GetCurrentStage();
		}
		else
		{
			dpStage = dpGame.BlitzStage;
		}
		
		ZZDP_Tiles dpTiles = dpStage.Tiles;
		Hashtable param = new Hashtable();
		// TileTable is indexed by row first, so y comes before x.
		int currentType = dpTiles.TileTable[currentIndex.y][currentIndex.x].Type;
		
		// when tile is dummy
		if(currentType == ZZDP_Stage.EmptyTile) 
		{
			// no process
			return;
		}
		
		// These early returns happen before anything is added to param or to the selection, so
		// tapping a wall keeps any existing selection.
		if(dpTiles.TileTable[currentIndex.y][currentIndex.x].CheckForGimmick(GimmickTiles.Wall) || dpTiles.TileTable[currentIndex.y][currentIndex.x].Type == ZZDP_Stage.Wall_tile)
		{
			// wall, no process
			return;
		}
		
		if(dpTiles.TileTable[currentIndex.y][currentIndex.x].CheckForGimmick(GimmickTiles.VanishingWall))
		{
			// vanishingwall, no process
			return;
		}
		
		if(dpTiles.TileTable[currentIndex.y][currentIndex.x].CheckForGimmick(GimmickTiles.WallRed) ||
		   dpTiles.TileTable[currentIndex.y][currentIndex.x].CheckForGimmick(GimmickTiles.WallGreen) ||
		   dpTiles.TileTable[currentIndex.y][currentIndex.x].CheckForGimmick(GimmickTiles.WallBlue))
		{
			// color wall, no process
			return;
		}
		
		// concentration mode
		bool isConcentrationMode = 
			dpStage.Rule == StageRule.Rule_Concentration_Count ||
			dpStage.Rule == StageRule.Rule_Concentration_Time;
		
		// One Hashtable collects keys for every broadcast in this tap. Hashtable.Add throws on a
		// repeated key, so each branch adds a given key only once.
		param.Add("IsConcentrationMode", isConcentrationMode);
		param.Add("tileType", currentType);
		
		// True for rules whose integer value is above 3. It controls every StageCount decrement
		// here and the time, changeling and vanishing update at the end.
		bool isIncrementCount = ((int)dpStage.Rule > 3);
		
		param.Add("IsTileConcentration", dpTiles.TileTable[currentIndex.y][currentIndex.x].CheckForGimmick(GimmickTiles.Concentration));
		
		if(dpTiles.TileTable[currentIndex.y][currentIndex.x].CheckForGimmick(GimmickTiles.ConcentrationInstant))
		{
			// The gimmick is removed on the first tap, so tapping the same tile again later does
			// not set the flag a second time.
			dpTiles.TileTable[currentIndex.y][currentIndex.x].RemoveGimmick(GimmickTiles.ConcentrationInstant);
			isPrevConcentration = true;
		}
		
		// when click same tile twice, deselect
		if(currentIndex == dpTiles.PrevIndex)	
		{
			param.Add("x", currentIndex.x);
			param.Add("y", currentIndex.y);
			
			// Tapping the selected tile again sends only its coordinates, then ClearIndexInfo
			// resets the stored selection.
			ZZScene.Instance.BroadCastViewMessage("ShowDeselectTile", param);
			
			dpTiles.ClearIndexInfo();
			
			// stage count process
			if (isIncrementCount && isPrevConcentration)
			{
				// A deselect uses up a count only under a counting rule, and only if an instant
				// concentration gimmick was used up since the flag was last cleared.
				dpStage.StageCount--;
			}
			
			isPrevConcentration = false;
		}
		// 1st matching tile
		else if(dpTiles.PrevIndex == new Point2D(-1, -1))
		{
			// PrevIndex equals the (-1, -1) sentinel, so this tap becomes the first selection. The
			// view gets FindMatchList's result for highlighting.
			param.Add("x", currentIndex.x);
			param.Add("y", currentIndex.y);
			param.Add("matchList", dpTiles.FindMatchList(currentIndex));
			
			ZZScene.Instance.BroadCastViewMessage("ShowSelectTile", param);
			
			// The selection is stored after the broadcast, so the next tap on another tile falls
			// through to the pairing branch.
			dpTiles.PrevIndex = currentIndex;
		}
		// 2nd matching tile
		else 
		{
			// A pair counts only if CalculateMatch accepts it and the two tiles are not both enemy
			// tiles. An enemy tile paired with a normal tile can match, but two enemy tiles go to
			// the wrong-match branch.
			if(dpTiles.CalculateMatch(dpTiles.PrevIndex, currentIndex, false, false) == true &&
			   !(ZZDP_Stage.isEnemyTile(dpTiles.TileTable[dpTiles.PrevIndex.y][dpTiles.PrevIndex.x].Type) && ZZDP_Stage.isEnemyTile(currentType)))	// 적 타일끼리 매칭은 되지 않는다.
			{
				isPrevConcentration = false;
				
				// Read before ProcessMatch changes the table, because the switch and xenocide
				// checks still need the first tile's original type.
				int prevTileType = dpTiles.TileTable[dpTiles.PrevIndex.y][dpTiles.PrevIndex.x].Type;
				
				List<Point2D> tiles = new List<Point2D>();
				tiles.Add(dpTiles.PrevIndex);
				tiles.Add(currentIndex);
				
				// Holds [previous, current] unless the xenocide branch below replaces it with the
				// list of removed tiles.
				param.Add ("tiles", tiles);
				
				// calculate score
				List<Point2D> path = new List<Point2D>();
				int gainScore = 0;
				// Computed once per successful match. It drives the auto-pair broadcast at 50 or
				// more in stage mode and blitz fever at 10 or more.
				int comboIndex = dpStage.CalculateCombo();
				
				if(ZZGlobalSingletonData<ZZDP_Game>.Instance.IsStageMode == true)
				{
					if (comboIndex >= 50)
					{
						// stage mode에서만
						ZZScene.Instance.BroadCastViewMessage("ShowAutoPair", new Hashtable());
					}
				}
		
				// check xenocide
				if(currentType == ZZDP_Stage.Xenocide || prevTileType == ZZDP_Stage.Xenocide)
				{
					// xenocide, no need similar tiles
					int normalTileType;
					// Whichever tapped tile is the xenocide tile gives the index here. The other
					// tile's type chooses which tiles ProcessXenocide returns.
					Point2D specialTileIndex;
					
					// 6011의 인덱스랑 일반적인 타일의 type/index를 추출하기 위한 조건문
					if(currentType == ZZDP_Stage.Xenocide)
					{
						normalTileType = prevTileType;
						specialTileIndex = currentIndex;	// click한 순서와 Tile_Xenocide가 위치한 곳에 따라 Xenocide에서 제외되는 타일이 결정됨
					}
					else
					{
						normalTileType = currentType;
						specialTileIndex = dpTiles.PrevIndex;
					}
					
					// 같은 색 타일을 제거할 리스트 획득
					List<Point2D> xenoTilesToRemove = dpTiles.ProcessXenocide(normalTileType, specialTileIndex);
					
					// In this branch path stays the new empty list, so CalculateScore below
					// receives an empty path for xenocide matches.
					param.Add ("xenoTiles", xenoTilesToRemove);
					param.Add ("path", path);
					
					// 제거할 타일 리스트로 호출 Hashtable을 구성해줌
					param["tiles"] = xenoTilesToRemove;
			
					// "tiles" already exists, so it is overwritten with the indexer rather than
					// Add, and the view removes the xenocide list instead of the pair.
					ZZScene.Instance.BroadCastViewMessage("ShowXenocide", param);
				}
				else
				{
					// Both non-xenocide branches add the freeze flags for each tile and the
					// connecting path. Only blitz also resolves an enemy attack.
					if(dpGame.IsStageMode == false)
					{
						// blitz mode 일 때
						
						// process ability : freeze
						if(dpTiles.TileTable[dpTiles.PrevIndex.y][dpTiles.PrevIndex.x].CheckForGimmick(GimmickTiles.Freeze))
						{
							param.Add("isPrevTileFreeze", true);
						}
						else
						{
							param.Add("isPrevTileFreeze", false);
						}
						
						if(dpTiles.TileTable[currentIndex.y][currentIndex.x].CheckForGimmick(GimmickTiles.Freeze))
						{
							param.Add("isCurrentTileFreeze", true);
						}
						else
						{
							param.Add("isCurrentTileFreeze", false);
						}
						
						param.Add("path", dpStage.Tiles.Path);
						
						// Blitz passes a fixed 2 here, whereas the fever skills below pass the
						// number of tiles they removed.
						Hashtable enemyParam = dpGame.BlitzStage.ProcessEnemyAutoAttack(2);
						
						enemyParam.Add("path", dpStage.Tiles.Path);
						
						ZZScene.Instance.BroadCastViewMessage("ShowEnemyDamage", enemyParam);
						
						// Cast without a check, so ProcessEnemyAutoAttack's result must always
						// contain "isDead".
						if((bool)enemyParam["isDead"])
						{
							foreach(ZZDP_Pet pet in dpPlayer.EquipPets)
							{
								if(pet == null) 
								{
									continue;
								}
								
								// Checks run left to right, so DecrementCounter is called only for
								// pets that have a passive whose TriggerValue equals the dead
								// enemy size.
								if(pet.Passive != null && pet.Passive.TriggerValue == (int)enemyParam["deadEnemySize"] && pet.Passive.DecrementCounter("enemySize", 1f))
								{
									ZZScene.Instance.BroadCastViewMessage("ShowDisableSkill", new Hashtable());
								}
							}
						}
					}
					else
					{
						// stage mode 일 때
						
						// process ability : freeze
						if(dpTiles.TileTable[dpTiles.PrevIndex.y][dpTiles.PrevIndex.x].CheckForGimmick(GimmickTiles.Freeze))
						{
							param.Add("isPrevTileFreeze", true);
						}
						else
						{
							param.Add("isPrevTileFreeze", false);
						}
						
						if(dpTiles.TileTable[currentIndex.y][currentIndex.x].CheckForGimmick(GimmickTiles.Freeze))
						{
							param.Add("isCurrentTileFreeze", true);
						}
						else
						{
							param.Add("isCurrentTileFreeze", false);
						}
						
						 param.Add("path", dpStage.Tiles.Path);
					}
					
					// path is taken from the tile data before ProcessMatch, and CalculateScore
					// uses it later to score the match.
					path = dpStage.Tiles.Path;
					
					// process match
					dpTiles.ProcessMatch(currentIndex, dpTiles.PrevIndex);
					
					// Counted after the match. For example, 20 normal tiles with a threshold of 4
					// reports 16.
					param.Add("tilesLeft", dpStage.GetNormalTileCount() - dpGame.TileCountThreshold);
					
					ZZScene.Instance.BroadCastViewMessage("ShowMatchTileConcentration", param);
				}
				
				// process color wall switch
				if(currentType ==  ZZDP_Stage.Switch_Red_tile ||
				   currentType ==  ZZDP_Stage.Switch_Green_tile ||
				   currentType ==  ZZDP_Stage.Switch_Blue_tile)
				{
					// Only the second tile's type is checked for a switch. A switch tapped first
					// does not clear walls.
					List<Point2D> wallToClear = dpTiles.ProcessColorWallSwitch(currentType);
					param.Add("wallsCleared", wallToClear);
					
					// animation & flag
					ZZScene.Instance.BroadCastViewMessage("ShowWallClear", param);
				}
				
				// Stored before the gain is added, so the view gets both the old total and the new
				// total.
				param.Add("preTotalScore", ZZGlobalSingletonData<ZZDP_Game>.Instance.Score);
				gainScore = dpStage.CalculateScore(path);
				
				Debug.Log ("gain score : " + gainScore);
				
				dpGame.Score += gainScore;
				
				param.Add("totalScore", ZZGlobalSingletonData<ZZDP_Game>.Instance.Score);
				param.Add("score", gainScore);
				
				// Gold comes from this match's score alone and builds up in StageGold for the
				// stage.
				int gainGold = dpStage.CalculateGold(gainScore);
				dpGame.StageGold += gainGold;
				param.Add("gold", gainGold);
				param.Add("combo", comboIndex);
				// For example, combo 3 on wave 2 gives a rate of 6.
				param.Add("scoreRate", dpStage.CurrentCombo * dpGame.CurrentWave);
				
				// stage count process
				if(dpGame.IsStageMode == false)
				{
					Hashtable arguments = new Hashtable();
					arguments.Add("comboIndex", comboIndex - 1);
					arguments.Add("tileType", currentType);
					
					// Fever starts at a combo of 10 or more, and only when not already in fever.
					// The combo is reset first, so the next match starts counting again. Tutorial
					// sections come first, and after them only the first available fever skill in
					// this order is used.
					if(comboIndex >= 10 && dpGame.IsBlitzFeverMode == false)
					{
						dpGame.BlitzStage.ResetCombo();

						ZZSoundManager.Instance.PlayEffect("23_vo_fever", true, false, 1f);
						
						Hashtable showFeverSkillParam = new Hashtable();
						List<Point2D> removeTiles = new List<Point2D>();
						
						// 튜토리얼 상태일 때
						if(dpGame.SawTutorialBlitz == false && dpGame.CurrentTutorialSection.Equals("BlitzInstantFever"))
						{
							// During these tutorial sections no skill fires. The tile is stored so
							// the tutorial panel can point at it.
							dpGame.TempTutorialTileType = currentType;
							dpGame.TempTutorialPoint = currentIndex;
							
							ZZScene.Instance.BroadCastViewMessage("UpdateTutorialPanel", param);
						}
						else if(dpGame.SawTutorialBlitz == false && dpGame.CurrentTutorialSection.Equals("BlitzFeverMode"))
						{
							dpGame.TempTutorialTileType = currentType;
							dpGame.TempTutorialPoint = currentIndex;
							
							ZZScene.Instance.BroadCastViewMessage("UpdateTutorialPanel", param);
						}
						// same color 타일이 터지는 스킬 쓰는 경우
						else if(dpPlayer.IsFeverSkillAvailable("explodeSameCard"))
						{
							showFeverSkillParam.Add("petIndex", dpPlayer.FeverPetIndex);
							
							ZZScene.Instance.BroadCastViewMessage("ShowUseFeverSkillInstant", showFeverSkillParam);
							
							removeTiles = dpGame.GetCurrentStage().Tiles.ProcessFeverExplodeSame(currentType, currentIndex);
							
							// The attack is scaled by how many tiles the skill removed, and the
							// spawn check runs 0.4 seconds later.
							Hashtable enemyParam = dpGame.BlitzStage.ProcessEnemyAutoAttack(removeTiles.Count); // 제거되는 타일 개수만큼 적들에게 터지는 적들의 공격력을 누적데미지로 처리
							
							ZZScene.Instance.BroadCastViewMessage("ShowExtraAttack", enemyParam);
							
							showFeverSkillParam.Add("removeTiles", removeTiles);
							
							ZZScene.Instance.BroadCastViewMessage("ShowBlitzFeverExplode", showFeverSkillParam);
							
							StartCoroutine(CheckEnemySpawnWithDelay());
						}
						// 라샤 테어 가까운 색 타일 다 터짐
						else if(dpPlayer.IsFeverSkillAvailable("explodeLastSelected"))
						{
							showFeverSkillParam.Add("petIndex", dpPlayer.FeverPetIndex);
							
							ZZScene.Instance.BroadCastViewMessage("ShowUseFeverSkillInstant", showFeverSkillParam);
							
							removeTiles = dpGame.GetCurrentStage().Tiles.ProcessFeverExplodeAll(currentType, currentIndex);
							
							Hashtable enemyParam = dpGame.BlitzStage.ProcessEnemyAutoAttack(removeTiles.Count); // 제거되는 타일 개수만큼 적들에게 터지는 적들의 공격력을 누적데미지로 처리
							
							ZZScene.Instance.BroadCastViewMessage("ShowExtraAttack", enemyParam);

							showFeverSkillParam.Add("removeTiles", removeTiles);
							
							ZZScene.Instance.BroadCastViewMessage("ShowBlitzFeverExplodeAll", showFeverSkillParam);
							
							StartCoroutine(CheckEnemySpawnWithDelay());
						}
						// Island 같은 색 타일이 붙어 있으면 터지는 스킬 쓰는 경우
						else if(dpPlayer.IsFeverSkillAvailable("explodeIsland"))
						{
							showFeverSkillParam.Add("petIndex", dpPlayer.FeverPetIndex);
							
							ZZScene.Instance.BroadCastViewMessage("ShowUseFeverSkillInstant", showFeverSkillParam);
							
							removeTiles = dpGame.GetCurrentStage().Tiles.ProcessFeverExplodeChain(currentType, currentIndex);
							
							Hashtable enemyParam = dpGame.BlitzStage.ProcessEnemyAutoAttack(removeTiles.Count); // 제거되는 타일 개수만큼 적들에게 터지는 적들의 공격력을 누적데미지로 처리
							
							ZZScene.Instance.BroadCastViewMessage("ShowExtraAttack", enemyParam);
							
							showFeverSkillParam.Add("removeTiles", removeTiles);
							
							ZZScene.Instance.BroadCastViewMessage("ShowBlitzFeverExplode", showFeverSkillParam);
							
							StartCoroutine(CheckEnemySpawnWithDelay());
						}
						// 주인공 퍼피 전체 타일 Match가 되도록 수정하는 스킬 쓰는 경우
						else if(dpPlayer.IsFeverSkillAvailable("allPair"))
						{
							// The two timed skills start a five-second fever through
							// UpdateBlitzFeverMode instead of removing tiles at once.
							ProcessFeverSkillAllPair();
						}

						// free match 스킬 사용 한 경우
						else if(dpPlayer.IsFeverSkillAvailable("freeMatch"))
						{
							ProcessFeverSkillFreeMatch();
						}
					}

					// 패시브 스킬 체크 (match skill, combo skill)
					StartCoroutine(ProcessPassiveSkills("match", 0f));
					StartCoroutine(ProcessPassiveSkills("combo", 0f));
				}
				
				// AddRanking User Name & Score
				if (ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.UsersRanking != null)
				{
					// Each ranking entry must contain playerName, highScore and profileIndex, or
					// the dictionary lookup throws.
					List<Hashtable> rankingList = new List<Hashtable>();
					param.Add("rankingList", rankingList);
					
					foreach (Dictionary<string, object> user in ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.UsersRanking)
					{
						Hashtable userData = new Hashtable();
						userData.Add("userName", user["playerName"]);
						userData.Add("userScore", user["highScore"]);
						userData.Add("profileID", user["profileIndex"]);
						rankingList.Add(userData);
					}
				}
				
				ZZScene.Instance.BroadCastViewMessage("UpdateScore", param);
				
				// if this tile is pet skill tile, scneario change required
				if(currentType >= 3000 && currentType < 6000)
				{
					// Types in [3000, 6000) hand control to ProcessPetActiveSkillMsg and return.
					// This skips the fountain, cleanup, count and time updates, and the final
					// ProcessTileClickCleanup. DontRequireReceiver avoids an error if nothing
					// handles the message.
					gameObject.SendMessage("ProcessPetActiveSkillMsg", currentType, UnityEngine.SendMessageOptions.DontRequireReceiver);	// when skill finishes, tiles will be cleared
					return;
				}
				else
				{
					// when tile match occurs
					dpTiles.ProcessFountainTiles(param);
					// Sent with default options, so Unity reports an error if no component on this
					// GameObject handles it.
					gameObject.SendMessage("ProcessTileMatchCleanup");
					
					// update stage count
					if (isIncrementCount)
					{
						// The move is charged before ProcessBombCheck runs, so the bomb check sees
						// the updated count.
						dpStage.StageCount--;
						
						gameObject.SendMessage("ProcessBombCheck");
					}
				}
			}
			else	// wrong match.
			{
				// The combo reset and miss count only apply once the blitz tutorial has been seen,
				// in both modes.
				isPrevConcentration = false;
				
				if(dpGame.SawTutorialBlitz == true)
				{
					dpStage.ResetCombo();
					dpStage.MissCount += 1;
				}
				
				List<Point2D> tiles = new List<Point2D>();
				tiles.Add(dpTiles.PrevIndex);
				tiles.Add(currentIndex);
				
				param.Add ("tiles", tiles);
				param.Add("tileType1", dpTiles.TileTable[dpTiles.PrevIndex.y][dpTiles.PrevIndex.x].Type);
				param.Add("tileType2", currentType);
				param.Add("x", currentIndex.x);
				param.Add("y", currentIndex.y);
				param.Add("matchList", dpTiles.FindMatchList(currentIndex));
				param.Add("IsPrevTileConcentration", dpTiles.TileTable[dpTiles.PrevIndex.y][dpTiles.PrevIndex.x].CheckForGimmick(GimmickTiles.Concentration));
				
				ZZScene.Instance.BroadCastViewMessage("ShowWrongMatch", param);
				
				// The wrongly paired tile becomes the new first selection, so the player can go on
				// from it without tapping again.
				dpTiles.PrevIndex = currentIndex;
				dpTiles.CurrentIndex = new Point2D(-1, -1);
				
				Debug.Log("PrevType: " + dpTiles.TileTable[dpTiles.PrevIndex.y][dpTiles.PrevIndex.x].Type + " CurrentType: " + currentType);
				
				// stage count process
				if(isIncrementCount && dpGame.SawTutorialStage)
				{
					// Wrong matches use up a count only after the stage tutorial has been seen.
					dpStage.StageCount--;
					gameObject.SendMessage("ProcessBombCheck");
				}
				
				if(!dpTiles.CheckStageClear() && dpTiles.HintCount > 0)
				{
					Hashtable paramsHint = new Hashtable();
					paramsHint.Add("hintCount", dpTiles.HintCount);
					paramsHint.Add("delay", 0.1f);
					// A hint is offered after a miss only when the stage is not cleared and hints
					// remain.
					gameObject.SendMessage("ProcessItemHint", paramsHint, UnityEngine.SendMessageOptions.DontRequireReceiver);
				}
			}
		}
		
		// update time
		if(isIncrementCount)
		{
			// Every branch reaches this point except the early returns and the pet-skill return.
			param.Add("currentTime", dpStage.StageCount);
			param.Add("currentGrade", dpStage.GetCurrentStageGrade(dpStage.StageCount));
			ZZScene.Instance.BroadCastViewMessage("UpdateTime", param);
			
			
			
			// update changeling
			param = dpGame.GetCurrentStage().Tiles.ProcessChangelingTiles();
			// param is replaced here with ProcessChangelingTiles' table, so the earlier keys are
			// not sent with the changeling and vanishing broadcasts.
			ZZScene.Instance.BroadCastViewMessage("ShowChangelingTiles", param);
			
			// update vanishingtile info visual
			param = dpGame.GetCurrentStage().Tiles.ProcessVanishingTiles();
			
			// The vanishing result either ends the game or is shown. It is never both.
			if((bool)param["isGameOver"])
			{
				gameObject.SendMessage("ProcessGameOver");
			}
			else
			{
				ZZScene.Instance.BroadCastViewMessage("ShowVanishingTiles", param);
			}
		}

		// when tile click cleanup occurs
		gameObject.SendMessage("ProcessTileClickCleanup");
	}
	
	
	/// <summary>
	/// Runs fever for five seconds of scaled time, then undoes everything the fever skills set up.
	/// </summary>
	private IEnumerator UpdateBlitzFeverMode()
	{
		float elapseTime = 0f;
		
		ZZSoundManager.Instance.PlayEffect("58_ui_fevermode", true, true, 1f);
		
		// Time.deltaTime is scaled, so a time scale of 0 stops this timer. At 60 fps it takes
		// about 300 frames.
		while(5f > elapseTime)
		{
			elapseTime += Time.deltaTime;

			yield return new WaitForEndOfFrame();
		}
		
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		
		dpGame.IsBlitzFeverMode = false;
		dpGame.BlitzStage.ResetCombo();
		// Called even after freeMatch, which did not call MakeFeverTiles.
		dpGame.BlitzStage.UndoFeverTiles();
		
		ZZScene.Instance.BroadCastViewMessage("ShowBlitzFeverModeEnd", new Hashtable());
		
		dpGame.Player.DisablePassiveSkills("fever");
		
		ZZSoundManager.Instance.StopEffect("58_ui_fevermode");
		
		// In the fever-end tutorial section, ending fever also ends the game.
		if(dpGame.SawTutorialBlitz == false && dpGame.CurrentTutorialSection.Equals("BlitzFeverModeEnd"))
		{
			ZZScene.Instance.BroadCastViewMessage("EnableTutorialMask", new Hashtable());
			gameObject.SendMessage("ProcessGameOver");
		}
	}
	
	
	/// <summary>
	/// Runs the passives of the given option for each equipped pet after the delay, then always
	/// queues an enemy spawn check.
	/// </summary>
	private IEnumerator ProcessPassiveSkills(string _skillOption, float _delay)
	{
		yield return new WaitForSeconds(_delay);

		int index = 0;
		
		foreach(ZZDP_Pet pet in ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.EquipPets)
		{
			if(pet == null)
			{
				// index counts empty slots too, so petIndex matches the slot position. For
				// example, [null, petA] reports petA as 1.
				index++;
				
				continue;
			}
			
			if(pet.UsePassiveSkill(_skillOption) == true)
			{
				Hashtable param = new Hashtable();
				param.Add("petIndex", index);
				ZZScene.Instance.BroadCastViewMessage("ShowUseSkill", param);
				
				if(pet.Passive.SkillType.Equals("extraAttack"))
				{
					// extraAttack passives hit enemies with the same fixed 2 as a normal blitz
					// match.
					Hashtable enemyParam = ZZGlobalSingletonData<ZZDP_Game>.Instance.BlitzStage.ProcessEnemyAutoAttack(2);
					ZZScene.Instance.BroadCastViewMessage("ShowExtraAttack", enemyParam);
				}
			}
			
			index++;
		}
		
		StartCoroutine(CheckEnemySpawnWithDelay());
	}
	
	
	private IEnumerator CheckEnemySpawnWithDelay()
	{
		// The 0.4-second wait gives the attack broadcasts time to play before spawning is checked.
		yield return new WaitForSeconds(0.4f);
		
		ZZScene.Instance.SendMessage("CheckEnemySpawn");
	}
	


	/**
	 * Pause Button click하면 Pause Menu(Popup) 갱신
	 */
	public void OnClickPauseOption(GameObject _obj)
	{
		// Opening and closing options swap the pause menu and options panels in opposite orders,
		// and both play the same sound.
		ZZScene.Instance.BroadCastViewMessage("HidePauseMenu", new Hashtable());
		ZZScene.Instance.BroadCastViewMessage("ShowPauseOption", new Hashtable());
		ZZSoundManager.Instance.PlayEffect("3_ui_stone", true, false, 1f);
	}
	
	public void OnClickPauseOptionClose(GameObject _obj)
	{
		ZZScene.Instance.BroadCastViewMessage("HidePauseOption", new Hashtable());
		ZZScene.Instance.BroadCastViewMessage("ShowPauseMenu", new Hashtable());
		ZZSoundManager.Instance.PlayEffect("3_ui_stone", true, false, 1f);
	}

	public void OnSliderChangeBGM(float _value)
	{
		// Slider values go straight to ZZFMODManager with no scaling.
		ZZFMODManager.Instance.SetVolumeBGM(_value);
	}
	
	public void OnSliderChangeSE(float _value)
	{
		ZZFMODManager.Instance.SetVolumeEffect(_value);
	}
	
	// Process Fever Skill for all pair
	public void ProcessFeverSkillAllPair()
	{
		// Turns on fever, converts the board with MakeFeverTiles, and starts the timer that undoes
		// it.
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;

		Hashtable param = new Hashtable();
		param.Add("petIndex", dpGame.Player.FeverPetIndex);
		
		ZZScene.Instance.BroadCastViewMessage("ShowUseFeverSkillTime", param);
		
		dpGame.IsBlitzFeverMode = true;
		
		dpGame.BlitzStage.MakeFeverTiles();
		
		ZZScene.Instance.BroadCastViewMessage("ShowBlitzFeverModeStart", new Hashtable());
		ZZScene.Instance.BroadCastViewMessage("ShowTilesPuffFX", new Hashtable());
		
		StartCoroutine(UpdateBlitzFeverMode());
	}
	
	// Process Fever Skill for free match
	public void ProcessFeverSkillFreeMatch()
	{
		// Same as all-pair but without MakeFeverTiles, so only the fever flag and timer apply.
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;

		Hashtable param = new Hashtable();
		param.Add("petIndex", dpGame.Player.FeverPetIndex);
		
		ZZScene.Instance.BroadCastViewMessage("ShowUseFeverSkillTime", param);
		
		dpGame.IsBlitzFeverMode = true;
		
		ZZScene.Instance.BroadCastViewMessage("ShowBlitzFeverModeStart", new Hashtable());
		StartCoroutine(UpdateBlitzFeverMode());
	}
}
