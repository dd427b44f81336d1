/*
 * Runs one play session of a tile-matching stage. Start resets the shared ZZDP_Game singleton and
 * loads the current stage. ShowStartSequence then starts the tutorial check and the ElapseTime
 * loop, which counts down time, runs changeling, vanishing and bomb tiles, and routes to
 * ProcessGameOver. Game data lives in that singleton, and every screen change is a named message
 * sent through BroadCastViewMessage with a Hashtable payload. A clear is scored and its results
 * shown; leaving the clear screen sends a stage-complete web request, on success a progress
 * request, and then shows quests or loads StageMenu. Paid continue and shuffle go through a web
 * request whose callback adds time or count, or reshuffles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using solvoLix.Definition.Type;
using solvoLix.Manager;
using solvoLix.Network;
using solvoLix.Network.WebIO;
using solvoLix.Scene;

//스테이지 플레이 씬
public class ZZScene_Stage : ZZScene
{
	// public
	public bool isTestStage;


	// private
	private bool isPaused;
	/// <summary>
	/// Quests finished during this stage. The queue is passed to Quests.RefreshQuestLists when the
	/// stage-complete request is built, and its Count sizes the request's doneQuests array.
	/// CheckResultQuest later empties it while granting rewards.
	/// </summary>
	private Queue<ZZDP_Quest> completeQuests = new Queue<ZZDP_Quest>();


	// execution

	IEnumerator Start()
	{
		// 게임 데이터 초기화
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		
		dpGame.Init();
		dpGame.ProcessStageInit();
		
		// dpGame and the Instance call on the next line refer to the same singleton, so both flags
		// land on one object.
		dpGame.IsStageMode = true;
		ZZGlobalSingletonData<ZZDP_Game>.Instance.IsPrevModeSelectScene = false;

		// 현재 스테이지 세팅
		if (isTestStage)
		{
			// In a test stage the theme comes from themetest rather than the saved progress. The
			// stage index is forced to 0, so GetCurrentStage resolves to index 0 of that theme.
			var testTheme = ZZDataContainer_163.Instance.themetest;
			dpGame.CurrentTheme = new ZZDP_Theme(testTheme, 1);
			dpGame.CurrentStageIndex = 0;
			
			dpGame.GetCurrentStage().LoadCurrentStage();
		}
		else
		{
			// A normal run loads whichever theme and stage index are already set on the singleton.
			dpGame.GetCurrentStage().LoadCurrentStage();
		}

		//GUI 초기화
		BroadCastViewMessage("ShowGameInit", new Hashtable());

		// Item counts are drawn once before play starts.
		RefreshItemsPanel();

		// Start only prepares the stage; timing and the first bomb pass happen in
		// ShowStartSequence, which OnClickStageStart can also launch.
		StartCoroutine(ShowStartSequence());

		yield break;
	}


	/// <summary>
	/// Opening sequence. The door animation plays first. After 0.3 s it sends GameStart and runs an
	/// initial bomb-tile pass, and 2.6 s later it starts the tutorial check and the timer loop.
	/// </summary>
	IEnumerator ShowStartSequence()
	{
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		// init 후 게임 시작
		Hashtable param = new Hashtable();
		param.Add("animName", "Open_Stage");
		BroadCastViewMessage("ShowFaceDoorOpen", param);

		yield return new WaitForSeconds(0.3f);

		BroadCastViewMessage("GameStart", param);
		//폭파타일 초기화
		param = dpGame.GetCurrentStage().Tiles.ProcessBombTiles( 0 );
		ZZScene.Instance.BroadCastViewMessage( "RefreshBombTiles", param );

		yield return new WaitForSeconds(2.6f);

		// The tutorial check and the timer start together. A tutorial branch that calls StopTime
		// sets isPaused, which holds the timer loop until RestartTime or resume clears it.
		StartCoroutine(StartTutorial(0.1f));
		//시간 흐르기
		StartCoroutine(ElapseTime());
	}


	/// <summary>
	/// Shows at most one tutorial, checked in priority order. First come the pending first-run
	/// sections, then one-time hints keyed in PlayerPrefs: timed mode, wall, xenocide, stage index
	/// 10, vanishing and concentration. If none applies it sends TutorialCleanUp. Test stages
	/// return before anything is shown.
	/// </summary>
	IEnumerator StartTutorial( float _delay )
	{
		if ( isTestStage )
		{
			yield break;
		}
		
		// The mask is requested before the delay, so it is in place for the whole wait.
		if (!ZZGlobalSingletonData<ZZDP_Game>.Instance.SawTutorialStage) {
			BroadCastViewMessage("EnableTutorialMask", new Hashtable());   
		}
		yield return new WaitForSeconds(_delay);
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		ZZDP_Stage dpStage = dpGame.GetCurrentStage();

		Hashtable param = new Hashtable();

		// The first five branches send the same message and differ only in which saved section
		// qualifies. None of them stops the clock or changes the section.
		if ( !dpGame.SawTutorialStage && dpGame.CurrentTutorialSection.Equals("StagePlay") )
		{
			BroadCastViewMessage("UpdateTutorialPanel", param);
		}
		else if ( !dpGame.SawTutorialStage && dpGame.CurrentTutorialSection.Equals("StageClear") )
		{
			BroadCastViewMessage("UpdateTutorialPanel", param);
		}
		else if ( !dpGame.SawTutorialStage && dpGame.CurrentTutorialSection.Equals("StageQuest") )
		{
			BroadCastViewMessage("UpdateTutorialPanel", param);
		}
		else if ( !dpGame.SawTutorialStage && dpGame.CurrentTutorialSection.Equals("StageItemPlay") )
		{
			BroadCastViewMessage("UpdateTutorialPanel", param);
		}
		else if ( !dpGame.SawTutorialStage && dpGame.CurrentTutorialSection.Equals("StageClearSecond") )
		{
			BroadCastViewMessage("UpdateTutorialPanel", param);
		}
		else if ( !dpStage.IsInCountMode() && 
		          !PlayerPrefs.HasKey("StageTimedModeTutorial")  )
		{
			Debug.Log("tutorial : StageTimedModeTutorial");
			// StopTime sets isPaused, freezing ElapseTime's countdown while the hint is shown.
			// This method only reads the PlayerPrefs keys; nothing in this file writes them.
			StopTime();
			dpGame.CurrentTutorialSection = "StageTimedModeTutorial";
			dpGame.CurrentTutorialSectionCount = 1;
			BroadCastViewMessage("UpdateTutorialPanel", param);
		}
		else if ( dpStage.GetGimmickTileCount(GimmickTiles.Wall) > 0 &&
		          !PlayerPrefs.HasKey("StageWallTutorial")  )
		{
			Debug.Log("tutorial : StageWallTutorial");
			StopTime();
			dpGame.CurrentTutorialSection = "StageWallTutorial";
			dpGame.CurrentTutorialSectionCount = 1;
			BroadCastViewMessage("UpdateTutorialPanel", param);
		}
		else if ( dpStage.GetGimmickTileCount(GimmickTiles.Xenocide) > 0 &&
		          !PlayerPrefs.HasKey("StageXenocideKeyTutorial")  )
		{
			Debug.Log("tutorial : StageXenocideKeyTutorial");
			StopTime();
			dpGame.CurrentTutorialSection = "StageXenocideKeyTutorial";
			dpGame.CurrentTutorialSectionCount = 1;
			BroadCastViewMessage("UpdateTutorialPanel", param);
		}
		else if ( dpGame.CurrentStageIndex == 10 &&
		          !PlayerPrefs.HasKey("StageBoundaryTutorial") &&
		         !dpGame.StageClear  )
		{
			Debug.Log("tutorial : StageBoundaryTutorial");
			StopTime();
			dpGame.CurrentTutorialSection = "StageBoundaryTutorial";
			dpGame.CurrentTutorialSectionCount = 1;
			BroadCastViewMessage("UpdateTutorialPanel", param);
		}
		else if ( dpStage.GetGimmickTileCount(GimmickTiles.Vanishing) > 0 &&
		          !PlayerPrefs.HasKey("StageVanishTutorial")  )
		{
			Debug.Log("tutorial : StageVanishTutorial");
			StopTime();
			dpGame.CurrentTutorialSection = "StageVanishTutorial";
			dpGame.CurrentTutorialSectionCount = 1;
			BroadCastViewMessage("UpdateTutorialPanel", param);
		}
		else if ( dpStage.GetGimmickTileCount(GimmickTiles.Concentration) > 0 &&
		          !PlayerPrefs.HasKey("StageSecretTutorial")  )
		{
			Debug.Log("tutorial : StageSecretTutorial");
			StopTime();
			dpGame.CurrentTutorialSection = "StageSecretTutorial";
			dpGame.CurrentTutorialSectionCount = 1;
			BroadCastViewMessage("UpdateTutorialPanel", param);
		}
		else
		{
			// Reached when no tutorial applies, as happens on every later call once all hint keys
			// exist.
			ZZScene.Instance.BroadCastViewMessage("TutorialCleanUp", new Hashtable());
		}
	}

	/// <summary>
	/// Per-frame game clock. Each pass waits one frame, or the pending TimeStop. In timed mode it
	/// then subtracts deltaTime, runs changeling and vanishing tiles each frame, and ticks bombs
	/// about once per second. It ends on stage clear, on a tile game over, or when TimeRemaining
	/// reaches zero.
	/// </summary>
	IEnumerator ElapseTime()
	{
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		ZZDP_Stage dpStage = dpGame.GetCurrentStage();
		// The mode is sampled once, when the loop starts.
		bool isInCountMode = dpStage.IsInCountMode();
		Hashtable param = new Hashtable();

		//timer
		float vanishTime = 0;
		float bombTime = 0;
		
		// In count mode TimeRemaining is not decreased here, so the loop runs until StageClear, or
		// until ProcessTileClickCleanup copies an exhausted StageCount into TimeRemaining.
		while ( dpGame.TimeRemaining > 0.0f )
		{
			// A clear from any path, whether ProcessStageClear or a pause exit, ends this loop at
			// its next pass.
			if (ZZGlobalSingletonData<ZZDP_Game>.Instance.StageClear == true)
			{
				yield break;
			}
			// TimeStop is a one-shot wait in seconds. Example: with TimeStop 2 the loop sleeps 2
			// s, zeroes it, and then runs the frame's updates below once.
			if ( dpGame.TimeStop > 0 )
			{
				yield return new WaitForSeconds(dpGame.TimeStop);
				dpGame.TimeStop = 0;
			}
			else 
			if ( isPaused )
			{
				// While paused every update is skipped, combo time included. WaitForEndOfFrame
				// does not depend on timeScale, so the loop keeps cycling under the pause menu.
				yield return new WaitForEndOfFrame();
				continue;
			}
			else
			{
				yield return new WaitForEndOfFrame();
			}

			//timer
			if ( !isInCountMode )
			{
				// deltaTime is scaled, so with timeScale 0 from the pause menu the clock cannot
				// move.
				dpGame.TimeRemaining -= Time.deltaTime;
			}
			//히트 시간 감소
			dpStage.CurrentComboTime += Time.deltaTime;
			
			//체인지 타일 적용
			vanishTime += Time.deltaTime;
			// vanishTime starts at 0 and only grows, so this condition holds on every unpaused
			// frame in timed mode.
			if ( vanishTime >= 0.0f && !isInCountMode )
			{
				vanishTime = 0;
				//벤스터치 이후 게임종료가 되는 경우가 있어 순서를 바꿈
				 param = dpStage.Tiles.ProcessChangelingTiles();
				 ZZScene.Instance.BroadCastViewMessage("ShowChangelingTiles", param);
				
				 param = dpStage.Tiles.ProcessVanishingTiles();
				// The vanishing pass reports isGameOver in its Hashtable. When it is set,
				// ProcessGameOver runs instead of the vanish animation and the loop stops;
				// ProcessGameOver still checks for a clear first.
				if ( (bool)param["isGameOver"] )
				{
					//게임 오버
					ProcessGameOver();
					yield break;
				}
				else
				{
					ZZScene.Instance.BroadCastViewMessage("ShowVanishingTiles", param);
				}
			}
			//폭파타일
			bombTime += Time.deltaTime;
			// Example: at 60 fps bombTime gains about 0.0167 per frame. After roughly 60 frames it
			// passes 1.0, resets, and bombs tick once.
			if ( bombTime >= 1.0f && !isInCountMode )
			{
				bombTime = 0;
				// A true result means the bomb game-over coroutine has already started, so this
				// loop exits without calling ProcessGameOver itself.
				if ( ProcessBombCheck() )
					yield break;
			}
		}

		// Reached when TimeRemaining drops to zero or below. In count mode ProcessTileClickCleanup
		// has already called ProcessGameOver.
		if ( !isInCountMode )
		{
			//game over
			ProcessGameOver();
		}
	}

	/// <summary>
	/// Sent after every item count change in this file, always with an empty payload.
	/// </summary>
	public void RefreshItemsPanel()
	{
		Hashtable param = new Hashtable();
		ZZScene.Instance.BroadCastViewMessage("RefreshItemsPanel", param);
	}

	/// <summary>
	/// One bomb tick. It calls ProcessBombTiles(1), forwards the result to the view, and starts the
	/// explosion coroutine when isGameOver is set. It returns that flag so ElapseTime can stop.
	/// </summary>
	public bool ProcessBombCheck()
	{
		//폭파타일
		Hashtable param =  ZZGlobalSingletonData<ZZDP_Game>.Instance.GetCurrentStage().Tiles.ProcessBombTiles(1);
		ZZScene.Instance.BroadCastViewMessage( "RefreshBombTiles", param);
		
		if ( (bool)param[ "isGameOver" ] )
		{
			//게임 오버
			StartCoroutine(ProcessGameOverBomb(param));
		}
		return (bool)param[ "isGameOver" ];
	}
	
	/// <summary>
	/// The 0.3 s wait lets the explosion message play before ProcessGameOver decides between clear
	/// and fail.
	/// </summary>
	IEnumerator ProcessGameOverBomb(Hashtable _param)
	{
		ZZScene.Instance.BroadCastViewMessage("ExplodeBombTiles", _param);

		yield return new WaitForSeconds( 0.3f );
		
		ProcessGameOver();
	}
	
	/// <summary>
	/// Called when no match is left. It stops the clock, then either shows the no-continue screen
	/// when IsShuffleValid fails, or reshuffles and restarts the clock.
	/// </summary>
	IEnumerator ProcessNoMatchGameOver()
	{
		StopTime();
		if ( !ZZGlobalSingletonData<ZZDP_Game>.Instance.GetCurrentStage().Tiles.IsShuffleValid() )
		{
			//실제 게임오버 시 실행
			BroadCastViewMessage("ShowGameOverNoContinue", new Hashtable());
		}
		else
		{
			ShuffleTiles();
			RestartTime();
		}
		// The zero-second wait only gives the coroutine one yield after its work is done.
		yield return new WaitForSeconds( 0 );
	}
	
	/// <summary>
	/// isPaused is the pause signal ElapseTime reads; the view is told through its own message.
	/// </summary>
	public void StopTime()
	{
		isPaused = true;
		BroadCastViewMessage("StopTime", new Hashtable());
	}
	
	public void RestartTime()
	{
		isPaused = false;
		BroadCastViewMessage("RestartTime", new Hashtable());
	}
	
	/// <summary>
	/// Settles an end of play. A board that passes CheckStageClear is scored as a clear. Otherwise
	/// FaildStageCount rises and either the no-continue screen appears or ProcessStageResult runs,
	/// which offers a continue when CurrentGrade is Zero.
	/// </summary>
	void ProcessGameOver()
	{
		ZZDP_Tiles dpTiles = ZZGlobalSingletonData<ZZDP_Game>.Instance.GetCurrentStage().Tiles;

		//클리어 체크
		if ( dpTiles.CheckStageClear() )
		{
			//게임 클리어
			ZZGlobalSingletonData<ZZDP_Game>.Instance.TimeRemaining += 0.2f;
			// The 0.2 s added above counts toward the score. Example: a clear at TimeRemaining 0
			// with MaxTime 60 still earns ceil(0.2 / 60 * 40000) = 134 time points.
			StartCoroutine(
				ProcessStageClear( 0.0f ));
		}
		else
		{
			//게임 오버
			ZZGlobalSingletonData<ZZDP_Game>.Instance.FaildStageCount++;
			
			// ContinueCount rises by one for each successful continue or shuffle purchase, so only
			// a stage with none bought reaches the continue offer.
			if (ZZGlobalSingletonData<ZZDP_Game>.Instance.GetCurrentStage().ContinueCount > 0)
			{
				//실제 게임오버 시 실행
				BroadCastViewMessage("ShowGameOverNoContinue", new Hashtable());
			}
			else
			{
				Hashtable param = new Hashtable();
				param.Add("highScore", ZZGlobalSingletonData<ZZDP_Game>.Instance.BlitzHighScore);
				param.Add("currentScore", ZZGlobalSingletonData<ZZDP_Game>.Instance.Score );
				StartCoroutine(ProcessStageResult(0.0f));
			}
			
		}
	}
	
	
	/// <summary>
	/// Scores a clear once, because StageClear makes every later call return early. The gain is up
	/// to 40000 points in proportion to the time or count left, plus a flat 10000, and gold is then
	/// derived from the total score.
	/// </summary>
	IEnumerator ProcessStageClear( float delay )
	{
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;

		yield return new WaitForSeconds( delay );
		if ( dpGame.StageClear )
		{
			yield break;
		}

		ZZDP_Stage currentStage = dpGame.GetCurrentStage();

		int stageGainScore = 0;
		if ( currentStage.IsInCountMode() )
		{
			// Count mode uses StageCount over MaxStageCount in place of the time share.
			stageGainScore = Mathf.CeilToInt( (currentStage.StageCount / currentStage.MaxStageCount) * 40000.0f );
		}
		else
		{
			// Example: TimeRemaining 30 of MaxTime 60 gives ceil(0.5 * 40000) = 20000, so Score
			// rises by 30000.
			stageGainScore = Mathf.CeilToInt(dpGame.TimeRemaining / dpGame.MaxTime * 40000.0f);
		}
		dpGame.Score += stageGainScore + 10000;
		// Example: Score 100000 at LastSelectStageIndex 20 gives ceil(100000 * (0.0075 + 0.002)) =
		// 950 gold. The rate grows by 0.0001 per stage index.
		dpGame.StageGold = Mathf.CeilToInt( dpGame.Score * ( 0.0075f + (float)(dpGame.LastSelectStageIndex * 0.0001)) );
		// ProcessStageEnd runs after Score and StageGold are final for this clear, and the high
		// score sent to the view is read after it.
		dpGame.ProcessStageEnd();

		dpGame.GainGoldFromStage += dpGame.StageGold;

		
		// StageClear is set only after scoring; from here ElapseTime stops at its next pass.
		dpGame.StageClear = true;
		
		Hashtable paramter = new Hashtable ();
		paramter.Add( "highScore", dpGame.GetCurrentStage().Highscore);
		paramter.Add( "currentScore", dpGame.Score);

		BroadCastViewMessage( "ShowStageClear", paramter );
		StartCoroutine(ProcessStageResult(0.1f));

		//tutorial
		if ( !dpGame.SawTutorialStage && dpGame.CurrentTutorialSection.Equals("StageClear") )
		{
			// Both first-run clear sections rerun the tutorial check after 5.7 s. Because the
			// section still matches, that check sends UpdateTutorialPanel.
			StartCoroutine(StartTutorial( 5.7f ));
		}
		else if ( !dpGame.SawTutorialStage && dpGame.CurrentTutorialSection.Equals("StageClearSecond") )
		{
			StartCoroutine(StartTutorial( 5.7f ));
		}
		
	}
	
	/// <summary>
	/// Picks the end screen from CurrentGrade: Zero shows the continue screen, and any other grade
	/// shows the results. Both paths set FaceDoorOpenAnimName to Open.
	/// </summary>
	public IEnumerator ProcessStageResult( float _delay )
	{
		yield return new WaitForSeconds( _delay );
		ZZDP_Stage dpStage = ZZGlobalSingletonData<ZZDP_Game>.Instance.GetCurrentStage();

		bool isGameOver = dpStage.CurrentGrade == StageGrade.Zero;
		
		Hashtable parameter = new Hashtable();
		parameter.Add( "isGameOver", isGameOver );
		if ( isGameOver )
		{
			ZZGlobalSingletonData<ZZDP_Game>.Instance.FaceDoorOpenAnimName = "Open";
			BroadCastViewMessage("ShowGameContinue", parameter );
		}
		else
		{
			ZZGlobalSingletonData<ZZDP_Game>.Instance.FaceDoorOpenAnimName = "Open";
			BroadCastViewMessage("ShowStageResult", parameter );
		}
		
		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}
	
	// callback
	#region CallBack
	public void OnClickPauseRetry( GameObject _parameter )
	{
		// timeScale is restored because the pause menu sets it to 0. The delayed scene load that
		// follows uses WaitForSeconds, which runs on scaled time.
		Time.timeScale = 1.0f;
		ZZGlobalSingletonData<ZZDP_Game>.Instance.IsRetryStage = true;
		BroadCastViewMessage("HidePauseMenu", new Hashtable());
		// Retry reuses the exit path; the only difference is that IsRetryStage is set first.
		OnClickPauseExit(null);
		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}
	
	/// <summary>
	/// Abandons the stage. It forces CurrentGrade to Zero, closes the next-stage gate, and sets
	/// StageClear so ElapseTime and ProcessStageClear stop. It then closes the door and loads
	/// StageMenu after 0.6 s.
	/// </summary>
	public void OnClickPauseExit( GameObject _parameter )
	{
		Time.timeScale = 1.0f;

		ZZDP_Stage currentStage = ZZGlobalSingletonData<ZZDP_Game>.Instance.GetCurrentStage();
		
		currentStage.CurrentGrade = StageGrade.Zero;
		// Example: a stage whose Grade is NotEntered or Zero has its Highscore reset to 0, while a
		// stage already graded keeps its stored score.
		if ( currentStage.Grade == StageGrade.Zero || currentStage.Grade == StageGrade.NotEntered )
		{
			currentStage.Highscore = 0;
		}
		ZZGlobalSingletonData<ZZDP_Game>.Instance.IsNextStageOpen = false;
		
		// StageClear serves here as an end-of-play flag even though nothing was cleared.
		ZZGlobalSingletonData<ZZDP_Game>.Instance.StageClear = true;
		ZZGlobalSingletonData<ZZDP_Game>.Instance.FaceDoorOpenAnimName = "Open";
		Hashtable param = new Hashtable();
		param.Add("animName", ZZGlobalSingletonData<ZZDP_Game>.Instance.FaceDoorOpenAnimName);
		BroadCastViewMessage("HidePauseMenu", new Hashtable());
		BroadCastViewMessage("ShowFaceDoorClose", param);
		
		StartCoroutine(LoadSceneByDelay( 0.6f, "StageMenu" ));
		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}
	
	/// <summary>
	/// Undoes OnClickPause: timeScale returns to 1 and isPaused is cleared, so ElapseTime counts
	/// again.
	/// </summary>
	public void OnClickPauseResume( GameObject _parameter )
	{
		Time.timeScale = 1.0f;
		isPaused = false;
		BroadCastViewMessage("HidePauseMenu", new Hashtable());
		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}
	
	public void OnClickPause( GameObject _parameter )
	{
		// Pausing is ignored until the first-run tutorial has been seen.
		if( !ZZGlobalSingletonData<ZZDP_Game>.Instance.SawTutorialStage ) {
			return;
		}
		// Two things are set: timeScale 0 freezes scaled time, and isPaused makes ElapseTime skip
		// its updates.
		Time.timeScale = 0.0f;
		isPaused = true;
		BroadCastViewMessage("ShowPauseMenu", new Hashtable());
		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}

	/// <summary>
	/// Continue purchase. It checks cash locally and then sends the request; cash is deducted only
	/// in the callback, after a 200 result.
	/// </summary>
	public void OnClickContinueYes( GameObject _obj )
	{
		// With too little cash the tap does nothing at all, not even play a sound.
		if ( ZZGlobalSingletonData<ZZDP_Game>.Instance.Cash < GameDefine.ContinueCosumeCash )
		{
			return;
		}

		Packet.Web.REQ_STAGE_CONTINUE req = new Packet.Web.REQ_STAGE_CONTINUE();
		req.uid = GameDefine.GetAID();
		req.cash = GameDefine.ContinueCosumeCash;

		string jsonData = ZZJsonProtocol.ToString(req);
		
		ZZNetManager.instance.Request( jsonData, req.RestApiString(), ResponseStageContinue, 5.0f);
		
		BroadCastViewMessage("ShowConnectionServer", new Hashtable() );

		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}

	/// <summary>
	/// Handles the continue reply. On 200 it deducts the cost, counts the continue, adds
	/// ContinueIncreaseCount to StageCount in count mode or ContinueIncreaseTime to TimeRemaining
	/// in timed mode, and records the same amount in TimeBonus. A 401 or any other code shows the
	/// invalid-connection message. An unsuccessful response sends no message from this method.
	/// </summary>
	void ResponseStageContinue( ZZWebRequest _req,  ZZWebResponse _res )
	{
		if (_res.success)
		{
			Packet.Web.ACK_STAGE_CONTINUE ack = ZZJsonProtocol.ToObject<Packet.Web.ACK_STAGE_CONTINUE>(_res._txt);

			int resultVal	= ack.result;			
			switch(resultVal)
			{
				case 200:
					ZZGlobalSingletonData<ZZDP_Game>.Instance.Cash -= GameDefine.ContinueCosumeCash;
					ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;

					ZZDP_Stage cStage = dpGame.GetCurrentStage();
					bool isInCountMode  = cStage.IsInCountMode();
					cStage.ContinueCount++;
					Hashtable param = new Hashtable();
					param.Add("isCountMode", isInCountMode);
					if ( isInCountMode )
					{
						cStage.StageCount += GameDefine.ContinueIncreaseCount;
						dpGame.TimeBonus += GameDefine.ContinueIncreaseCount;
						param.Add("currentTime", cStage.StageCount);
					}
					else
					{
						dpGame.TimeRemaining += GameDefine.ContinueIncreaseTime;
						dpGame.TimeBonus += GameDefine.ContinueIncreaseTime;
						param.Add("currentTime", dpGame.TimeRemaining);
					}
					// The timer loop is not restarted here; OnCallCompleteContinueAnim starts a
					// new ElapseTime.
					BroadCastViewMessage("UpdateStageContinue", param);
					BroadCastViewMessage("HideConnectionServer", param);
					Debug.Log("stage continue succeed");
					break;
				case 401:
					ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
					Debug.Log ("stage continue failed");
					break;
				default:
					ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
					Debug.Log ("unhandle ResponseStageContinue");
					break;
			}
		}
	}

	/// <summary>
	/// Same request and cost as a continue, but the reply handler reshuffles the board and restarts
	/// the clock instead of adding time or count.
	/// </summary>
	public void OnClickShuffleContinueYes( GameObject _obj )
	{
		if ( ZZGlobalSingletonData<ZZDP_Game>.Instance.Cash < GameDefine.ContinueCosumeCash )
		{
			return;
		}

		Packet.Web.REQ_STAGE_CONTINUE req = new Packet.Web.REQ_STAGE_CONTINUE();
		req.uid = GameDefine.GetAID();
		req.cash = GameDefine.ContinueCosumeCash;
		
		string jsonData = ZZJsonProtocol.ToString(req);
		
		ZZNetManager.instance.Request( jsonData, req.RestApiString(), ResponseStageShuffle, 5.0f);
		
		BroadCastViewMessage("ShowConnectionServer", new Hashtable() );

		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}

	void ResponseStageShuffle( ZZWebRequest _req,  ZZWebResponse _res )
	{
		if (_res.success)
		{
			Packet.Web.ACK_STAGE_CONTINUE ack = ZZJsonProtocol.ToObject<Packet.Web.ACK_STAGE_CONTINUE>(_res._txt);

			int resultVal	= ack.result;			
			switch(resultVal)
			{
				case 200:
					ZZGlobalSingletonData<ZZDP_Game>.Instance.Cash -= GameDefine.ContinueCosumeCash;
				
					ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
					ZZDP_Stage cStage = dpGame.GetCurrentStage();
					bool isInCountMode  = cStage.IsInCountMode();
					cStage.ContinueCount++;

					// The shuffle runs before the view update, and ShuffleTiles sends the board to
					// the view itself.
					ShuffleTiles();

					Hashtable param = new Hashtable();
					param.Add("isCountMode", isInCountMode);
					if ( isInCountMode )
					{
						param.Add("currentTime", cStage.StageCount );
					}
					else
					{
						param.Add("currentTime", dpGame.TimeRemaining);
					}
					BroadCastViewMessage("UpdateStageContinue", param);
					BroadCastViewMessage("HideConnectionServer", param);
					// ElapseTime keeps cycling while paused, so clearing isPaused lets the
					// existing loop resume.
					RestartTime();
					Debug.Log("stage shuffle succeed");
					break;
				case 401:
					ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
					Debug.Log ("stage shuffle failed");
					break;
				default:
					ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
					Debug.Log ("unhandle ResponseStageShuffle");
					break;
			}
		}
	}

	public void OnCallCompleteContinueAnim()
	{
		StartCoroutine( ElapseTime() );
	}


	/// <summary>
	/// Declining sends GameOver with isGameOver true. Nothing is charged and no scene load starts
	/// here.
	/// </summary>
	public void OnClickContinueNo( GameObject _obj )
	{
		Hashtable param = new Hashtable();
		param.Add("isGameOver", true);
		BroadCastViewMessage("GameOver", param);
		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}
	
	/// <summary>
	/// After a match it asks the tile data whether any move remains. If none does,
	/// ProcessNoMatchGameOver chooses between a shuffle and the final game over.
	/// </summary>
	void ProcessTileMatchCleanup()
	{
		ZZDP_Tiles dpTiles = ZZGlobalSingletonData<ZZDP_Game>.Instance.GetCurrentStage().Tiles;
		
		//게임 오버 여부 체크
		if ( dpTiles.CheckTileGameOver() )
		{
			StartCoroutine( ProcessNoMatchGameOver() );
		}
	}
	
	/// <summary>
	/// Runs after any tile action. It resets the hint timer, checks for a clear, and for rules
	/// above Rule_Drop_Once checks for an exhausted count.
	/// </summary>
	void ProcessTileClickCleanup()
	{
		ZZDP_Tiles dpTiles = ZZGlobalSingletonData<ZZDP_Game>.Instance.GetCurrentStage().Tiles;
		//클리어 여부 체크
		ZZGlobalSingletonData<ZZDP_Game>.Instance.GetCurrentStage().CurrentHintTime = 0.0f;

		// While TimeStop is above 0 the clear is not scored by this call; ProcessGameOver checks
		// CheckStageClear again when play ends.
		if ( dpTiles.CheckStageClear() && ZZGlobalSingletonData<ZZDP_Game>.Instance.TimeStop <= 0.0f )
		{
			//게임 클리어
			StartCoroutine( ProcessStageClear( 0.12f ));
		}
		else if ( ZZGlobalSingletonData<ZZDP_Game>.Instance.GetCurrentStage().Rule > StageRule.Rule_Drop_Once &&
		          ZZGlobalSingletonData<ZZDP_Game>.Instance.GetCurrentStage().StageCount <= 0.0f )
		{
			// Example: StageCount 0 sets TimeRemaining to 0. ElapseTime's while loop then ends at
			// its next check, while ProcessGameOver settles clear or fail at once.
			ZZGlobalSingletonData<ZZDP_Game>.Instance.TimeRemaining = ZZGlobalSingletonData<ZZDP_Game>.Instance.GetCurrentStage().StageCount;
			ProcessGameOver();
		}
	}
	
	
	/// <summary>
	/// Runs the whole pause-retry path, which loads StageMenu after 0.6 s, and then disables the
	/// game-over buttons for that delay.
	/// </summary>
	public void OnClickStageGameOverRetry( GameObject _obj )
	{
		OnClickPauseRetry(null);

		BroadCastViewMessage("DisableStageOverButtons", new Hashtable());
		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}
	
	/// <summary>
	/// Home from the game-over screen. Unlike pause exit, it leaves CurrentGrade, StageClear and
	/// IsNextStageOpen untouched, but resets Highscore in the same Zero or NotEntered case.
	/// </summary>
	public void OnClickStageGameOverHome( GameObject _obj )
	{
		//씬 전환 처리
		Hashtable param = new Hashtable();
		param.Add("animName", "Open");
		BroadCastViewMessage("DisableStageOverButtons", param);
		BroadCastViewMessage("ShowFaceDoorClose", param);
		
		ZZDP_Stage currentStage = ZZGlobalSingletonData<ZZDP_Game>.Instance.GetCurrentStage();
		if ( currentStage.Grade == StageGrade.Zero || currentStage.Grade == StageGrade.NotEntered )
		{
			currentStage.Highscore = 0;
		}

		StartCoroutine(LoadSceneByDelay( 0.6f, "StageMenu" ));
		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}
	
	/// <summary>
	/// Sends the stage-complete request, then advances the first-run tutorial: StageClear moves to
	/// StageQuest, and StageClearSecond moves to StageTutorialEnd.
	/// </summary>
	public void OnClickStageClearHome( GameObject _obj )
	{
		StageClearHomeAnim();
		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		//tutorial
		if ( !dpGame.SawTutorialStage && dpGame.CurrentTutorialSection.Equals("StageClear") )
		{
			dpGame.CurrentTutorialSection = "StageQuest";
			dpGame.CurrentTutorialSectionCount = 1;		
			BroadCastViewMessage("TutorialCleanUp", new Hashtable());
		}
		else if ( !dpGame.SawTutorialStage && dpGame.CurrentTutorialSection.Equals("StageClearSecond") )
		{
			dpGame.CurrentTutorialSection = "StageTutorialEnd";
			dpGame.CurrentTutorialSectionCount = 1;		
			BroadCastViewMessage("TutorialCleanUp", new Hashtable());
		}
	}
	
	/// <summary>
	/// Retry after a clear still reports the clear to the server. IsRetryStage is set before that
	/// request chain starts.
	/// </summary>
	public void OnClickStageClearRetry( GameObject _obj )
	{
		ZZGlobalSingletonData<ZZDP_Game>.Instance.IsRetryStage = true;
		
		StageClearHomeAnim();
		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}
	
	/// <summary>
	/// Shares the localized stage-score text with no image path. CheckCaptureScreenShot is the
	/// variant that passes a saved screenshot.
	/// </summary>
	public void OnClickStageClearShare( GameObject _obj )
	{
		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
		EPlay.Login(string.Empty);
		EPlay.ShareWithEplay(false, 1, true, string.Empty, ZZLocalizationManager.Instance.Get("EplayStageScore"), this, OnCompleteEplayShare);
	}
	
	/// <summary>
	/// Waits for end of frame so the rendered frame can be copied with ReadPixels. It then writes
	/// the screen as PNG to _path and shares that file.
	/// </summary>
	IEnumerator CheckCaptureScreenShot(string _path)
	{
		yield return new WaitForEndOfFrame();
		
		Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		tex.Apply();
		
		byte[] bytes = tex.EncodeToPNG();
		File.WriteAllBytes(_path, bytes);
		
		while (File.Exists(_path) == false)
		{
			yield return null;
		}
		
		EPlay.ShareWithEplay(true, 1, false, _path, ZZLocalizationManager.Instance.Get("EplayStageScore"), this, OnCompleteEplayShare);
	}
	
	void OnCompleteEplayShare(string _str)
	{
		Debug.Log("Eplay : " + _str);
	}

	/// <summary>
	/// Builds REQ_STAGE_COMPLETE from the singleton and the stage: grade, stored high score, gold
	/// from ProcessStageClear, combo count, item flags and completed quest IDs. The clear buttons
	/// are disabled while the request is out.
	/// </summary>
	void StageClearHomeAnim()
	{
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		// The quest queue is refreshed before its Count is read for the array size below.
		dpGame.Quests.RefreshQuestLists(completeQuests);
		
		ZZDP_Stage dpStage = dpGame.GetCurrentStage();

		Packet.Web.REQ_STAGE_COMPLETE req = new Packet.Web.REQ_STAGE_COMPLETE();
		req.uid = GameDefine.GetAID();
		req.stageIndex		= dpGame.LastSelectStageIndex;
		req.grade			= (int)dpStage.Grade;
		
		req.score			= dpStage.Highscore;
		req.incGold		= dpGame.StageGold;
		req.doneQuests		= new int[completeQuests.Count];
		req.stageComboCount = dpGame.StageComboCount;

		// consumeItems holds three 0/1 flags in a fixed order: time bonus, combo bonus, easy mode.
		// Example: with only combo bonus active it is [0, 1, 0].
		req.consumeItems = new int[3];
		if ( dpGame.IsItemTimeBonusActive )  {
			req.consumeItems[0] = 1;
		}
		if ( dpGame.IsItemComboBonusActive ) {
			req.consumeItems[1] = 1;
		}
		if ( dpGame.IsItemEasyModeActive )   {
			req.consumeItems[2] = 1;
		}

		// ToArray copies the queue front to back without emptying it, so CheckResultQuest can
		// still drain it after the server replies.
		ZZDP_Quest[] arrayQuest = completeQuests.ToArray();
		for (int i = 0; i < completeQuests.Count; i++)
		{
			req.doneQuests[i]		= arrayQuest[i].IDNumber;
		}
		
		string jsonData = ZZJsonProtocol.ToString(req);
		
		ZZNetManager.instance.Request( jsonData, req.RestApiString(), ResponseStageComplete, 5.0f);
		
		Hashtable param = new Hashtable();
		BroadCastViewMessage("ShowConnectionServer", param);
		BroadCastViewMessage("DisableStageClearButtons", param);
	}
	
	
	/// <summary>
	/// On 200 the reply is stored for ProcessStageComplete and the progress request is chained.
	/// Error codes show the invalid-connection message and end the chain.
	/// </summary>
	public void ResponseStageComplete( ZZWebRequest _req, ZZWebResponse _res )
	{
		if (_res.success)
		{
			Packet.Web.ACK_STAGE_COMPLETE ack = ZZJsonProtocol.ToObject<Packet.Web.ACK_STAGE_COMPLETE>(_res._txt);

			int resultVal	= ack.result;

			switch(resultVal)
			{
				case 200:
					ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.StageComplete = ack;
					RequestStoryRanking();
					Debug.Log("stage complete succeed");
					break;
				case 401:
					ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
					Debug.Log ("stage complete failed");
					break;
				default:
					ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
					Debug.Log ("unhandle ResponseStageComplete");
					break;
			}
		}
	}
	
	
	/// <summary>
	/// Second request of the clear chain, sent only after stage-complete succeeds. Its reply stores
	/// ack.players as the story-mode ranking.
	/// </summary>
	void RequestStoryRanking()
	{
		Packet.Web.REQ_STAGE_PROGRESS req = new Packet.Web.REQ_STAGE_PROGRESS();
		req.uid = GameDefine.GetAID();
		
		string jsonData = ZZJsonProtocol.ToString(req);
		
		ZZNetManager.instance.Request( jsonData, req.RestApiString(), ResponseStoryRanking, 5.0f);
	}
	
	void ResponseStoryRanking( ZZWebRequest _req, ZZWebResponse _res )
	{
		if (_res.success)
		{
			Packet.Web.ACK_STAGE_PROGRESS ack = ZZJsonProtocol.ToObject<Packet.Web.ACK_STAGE_PROGRESS>(_res._txt);

			int resultVal	= ack.result;
			switch(resultVal)
			{
				case 200:
					ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.StoryModeRanking = ack.players;
					ProcessStageComplete();
					Debug.Log("story ranking succeed");
					break;
				case 401:
					ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
					Debug.Log ("story ranking failed");
					break;
				default:
					ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
					Debug.Log ("unhandle ResponseStageComplete");
					break;
			}
		}
	}
	
	/// <summary>
	/// Final step of the clear chain. With any completed quest, the quest screen appears and the
	/// tutorial check reruns after 2.4 s. Otherwise the door closes and StageMenu loads after 0.6
	/// s. At the end of the first-run tutorial, tutorial data is stored instead and no scene load
	/// starts here.
	/// </summary>
	void ProcessStageComplete()
	{
		Hashtable parameter = new Hashtable();

		BroadCastViewMessage("HideConnectionServer", parameter);
		
		Packet.Web.ACK_STAGE_COMPLETE receivedData = ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.StageComplete;
		// CheckResultQuest empties completeQuests and grants rewards, so a second call would find
		// the queue empty.
		bool isQuestModeActive = CheckResultQuest(parameter);
		bool isStageRankUp = receivedData.currRanking < receivedData.prevRanking && receivedData.neighborRanking.Length > 1;
		
		if ( isQuestModeActive )
		{
			BroadCastViewMessage("ShowStageResultQuest", parameter);
			StartCoroutine(StartTutorial( 2.4f ));
		}
		else
		{
			parameter.Add("animName", "Clear");
			BroadCastViewMessage("ShowFaceDoorClose", parameter);
			ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
			if ( !dpGame.SawTutorialStage && dpGame.CurrentTutorialSection.Equals("StageTutorialEnd") )
			{
				dpGame.StoreTutorialData(); 
			}
			else 
			{
				StartCoroutine(LoadSceneByDelay( 0.6f, "StageMenu" ));
			}
		}
	}
	
	/// <summary>
	/// Leaves the quest screen. It stops the firework sound, closes the door, and loads StageMenu
	/// unless the first-run tutorial is at StageQuest. In that case the section moves to NextStage
	/// and tutorial data is stored.
	/// </summary>
	public void OnClickQuestNext( GameObject _obj )
	{
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		ZZSoundManager.Instance.StopEffect("firework");
		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
		
		Packet.Web.ACK_STAGE_COMPLETE receivedData = ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.StageComplete;
		bool isStageRankUp = false; // 랭킹 페이지 끔
		
		if ( isStageRankUp && ZZGlobalSingletonData<ZZDP_Game>.Instance.SawTutorialStage )
		{
			Hashtable param = new Hashtable();
			BroadCastViewMessage("ShowStageResultRanking", param);
		}
		else
		{
			Hashtable param = new Hashtable();
			param.Add("animName", "Clear");
			BroadCastViewMessage("ShowFaceDoorCloseDepth", param);
			BroadCastViewMessage("HideStageResultRanking", new Hashtable());
			
			if ( dpGame.SawTutorialStage || !dpGame.CurrentTutorialSection.Equals("StageQuest") )
			{
				StartCoroutine(LoadSceneByDelay( 0.6f, "StageMenu" ));
			}
		}
		// This check runs after the branch above, so the scene-load decision still sees StageQuest
		// before the section changes.
		if ( !dpGame.SawTutorialStage && dpGame.CurrentTutorialSection.Equals("StageQuest") )
		{
			dpGame.CurrentTutorialSection = "NextStage";
			dpGame.CurrentTutorialSectionCount = 1;		
			BroadCastViewMessage("TutorialCleanUp", new Hashtable());
			dpGame.StoreTutorialData();
		}
	}
	
	public void OnClickRankingNext( GameObject _obj )
	{
		Hashtable param = new Hashtable();
		param.Add("animName", "Clear");
		BroadCastViewMessage("ShowFaceDoorCloseDepth", param);
		BroadCastViewMessage("HideStageResultRanking", new Hashtable());
		StartCoroutine(LoadSceneByDelay( 0.6f, "StageMenu" ));
		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}

	/// <summary>
	/// WaitForSeconds uses scaled time and would not finish at timeScale 0; the pause exits set
	/// timeScale to 1 before starting this.
	/// </summary>
	IEnumerator LoadSceneByDelay( float _delay, string _sceneName)
	{
		yield return new WaitForSeconds( _delay );
		Application.LoadLevel( _sceneName );
	}

	/// <summary>
	/// Hides the objective panel and reruns the opening sequence, which starts ElapseTime and the
	/// tutorial check again.
	/// </summary>
	public void OnClickStageStart( GameObject _obj )
	{
		BroadCastViewMessage("HideGameObjective", new Hashtable());
		StartCoroutine(ShowStartSequence());
	}
    #endregion
	

	

	/// <summary>
	/// Lists the quests from UpdateNewQuestList, called before the drain. It then drains
	/// completeQuests, turning each quest into a view parameter and calling ProcessRewards on it.
	/// Returns true only when at least one quest was completed.
	/// </summary>
	bool CheckResultQuest(Hashtable _parameter)
	{
		ZZDP_Quests dpQuests = ZZGlobalSingletonData<ZZDP_Game>.Instance.Quests;
		List<ZZDP_Quest> newQuestLists = dpQuests.UpdateNewQuestList();

		List<Hashtable> doneQuests = new List<Hashtable>();
		// Count is captured before the loop because Dequeue shrinks the queue on each pass.
		int counter = completeQuests.Count;
		for (int i = 0; i < counter; ++i)
		{
			ZZDP_Quest quest = completeQuests.Dequeue();
			Hashtable questParameter = dpQuests.GetQuestParameter( quest );
			doneQuests.Add( questParameter );
			quest.ProcessRewards();
		}

		List<Hashtable> newQuests = new List<Hashtable>();
		for (int i = 0; i < newQuestLists.Count; ++i )
		{
			ZZDP_Quest quest = newQuestLists[i];
			Hashtable questParameter = dpQuests.GetQuestParameter( quest );
			newQuests.Add(questParameter);
		}
		_parameter.Add("completeQuests", doneQuests);
		_parameter.Add("newQuests",	newQuests);

		return doneQuests.Count > 0;
	}

	/// <summary>
	/// Spends ItemComboBonusCount as the shuffle charge. It decrements the count and shuffles the
	/// tile data, then ShuffleTiles runs CheckTileShuffle and sends the table to the view. The
	/// sound plays even with no charge left.
	/// </summary>
	public void OnClickItemShuffle( GameObject _obj )
	{
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;

		if (dpGame.ItemComboBonusCount > 0)
		{
			dpGame.ItemComboBonusCount--;
			RefreshItemsPanel();
			ZZDP_Tiles dpTiles = dpGame.GetCurrentStage().Tiles;
			dpTiles.ShuffleTiles();

			ShuffleTiles();
		}
		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}

	/// <summary>
	/// Shared by the item, no-match and paid shuffle paths. IsConcentrationMode is true for both
	/// concentration rules.
	/// </summary>
	void ShuffleTiles()
	{
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		ZZDP_Tiles dpTiles = dpGame.GetCurrentStage().Tiles;

		dpTiles.CheckTileShuffle();

		Hashtable paramter = new Hashtable();
		paramter.Add("tileTable", dpTiles.TileTable );
		paramter.Add ("IsConcentrationMode", ( dpGame.GetCurrentStage().Rule == StageRule.Rule_Concentration_Count || dpGame.GetCurrentStage().Rule == StageRule.Rule_Concentration_Time ) );
		BroadCastViewMessage ("ShowTileShuffle", paramter);
	}
	
	/// <summary>
	/// Bomb item, charged from ItemTimeBonusCount. The count is decremented before
	/// ProcessItemBomb(2) runs. If matchList comes back empty, the method returns without effect
	/// messages or sound.
	/// </summary>
	public void OnClickItemBomb( GameObject _obj )
	{
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		
		if (dpGame.ItemTimeBonusCount > 0)
		{
			dpGame.ItemTimeBonusCount--;
			RefreshItemsPanel();
			ZZDP_Tiles dpTiles = dpGame.GetCurrentStage().Tiles;
			Hashtable param = dpTiles.ProcessItemBomb(2);
			List<Point2D> matchTiles = param["matchList"] as List<Point2D>;
			if ( matchTiles.Count <= 0 )
			{
				return;
			}
			BroadCastViewMessage("ShowBombEffect", param);
			ProcessTileMatchCleanup();
			// Same cleanup order as a hand match: first the no-move check, then the clear and
			// count check.
			ProcessTileClickCleanup();
		}
		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}
	
	
	/// <summary>
	/// Easy-mode item, charged from ItemEasyModeCount before the search. It plays the pair found by
	/// FindMatchTiles as a match and runs the hand-match cleanup.
	/// </summary>
	public void OnClickItemMatch( GameObject _obj )
	{
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		
		if (dpGame.ItemEasyModeCount > 0)
		{
			dpGame.ItemEasyModeCount--;
			RefreshItemsPanel();
			Hashtable param = new Hashtable();
			ZZDP_Tiles dpTiles = dpGame.GetCurrentStage().Tiles;
			//매칭 가능한 타일 찾기
			List<Point2D> matchTiles = dpTiles.FindMatchTiles();
			if ( matchTiles.Count <= 0 )
			{
				return;
			}
			//연출을 위해 이전 용 타일, 현재 타일, 경로、타일타입을 갱신함
			if ( dpTiles.TileTable[ matchTiles[0].y][matchTiles[0].x].CheckForGimmick(GimmickTiles.Freeze) ) {
				param.Add ("isPrevTileFreeze", true);
			} else {
				param.Add ("isPrevTileFreeze", false);
			}
			if ( dpTiles.TileTable[matchTiles[1].y][matchTiles[1].x].CheckForGimmick(GimmickTiles.Freeze) ) {
				param.Add ("isCurrentTileFreeze", true);
			} else {
				param.Add ("isCurrentTileFreeze", false);
			}
			param.Add ("tiles", matchTiles);
			param.Add ("path", dpTiles.ProcessMatch( matchTiles[0], matchTiles[1] ) );
			// The type is read from the first tile's cell after ProcessMatch has run.
			int currentType = dpTiles.TileTable[matchTiles[0].y][matchTiles[0].x].Type;
			param.Add("tileType", currentType);
			param.Add ("IsConcentrationMode",  ( dpGame.GetCurrentStage().Rule == StageRule.Rule_Concentration_Count || dpGame.GetCurrentStage().Rule == StageRule.Rule_Concentration_Time ) );
			ZZScene.Instance.BroadCastViewMessage("ShowMatchTileConcentration", param);
			
			
			//벽 매칭
			if (currentType == ZZDP_Stage.Switch_Red_tile || currentType == ZZDP_Stage.Switch_Green_tile || currentType == ZZDP_Stage.Switch_Blue_tile)
			{
				List<Point2D> wallTiles = dpTiles.ProcessColorWallSwitch( currentType );
				param.Add("wallsCleared", wallTiles);
				ZZScene.Instance.BroadCastViewMessage("ShowWallClear", param);
			}

			ProcessTileMatchCleanup();			
			ProcessTileClickCleanup();
		}
		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}

	public void OnClickItem4( GameObject _obj )
	{
	}

	/// <summary>
	/// Writes the value onto the current stage's CurrentStageRanking.
	/// </summary>
	public void UpdateCurrentStageRanking( int _ranking )
	{
		ZZGlobalSingletonData<ZZDP_Game>.Instance.GetCurrentStage().CurrentStageRanking = _ranking;
	}
}
