/*
 * Drives the stage-select scene by reading and writing game data held in ZZGlobalSingletonData
 * singletons and pushing every view change through BroadCastViewMessage with a message name and a
 * Hashtable. Start resets the game data, builds a nested list of themes and stages plus the
 * story-mode ranking, and sends it all in one UpdateMainUI message. Picking a stage splits a flat
 * index into theme and stage, requests that stage's top ranking, and shows the stage panel when
 * the reply is 200. Confirming runs an enter animation that spends one stamina, then sends a
 * stage-enter request; its reply syncs stamina with the server and loads the Stage scene. A
 * tutorial state, kept as a section string and count in the game data, is moved forward by several
 * click handlers and shown again by StartTutorial.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using solvoLix.Network;
using solvoLix.Network.WebIO;
using solvoLix.Manager;
using solvoLix.Scene;
using Packet.Web;

/// <summary>
/// The key strings added to each Hashtable here must match the keys the receiving views read for
/// the matching message name.
/// </summary>
public class ZZScene_StageSelect : ZZScene
{
	/// <summary>
	/// Flipped by OnClickMenu to choose between ShowMenuStage and HideMenuStage; OnClickMenuFriend
	/// forces it back to false.
	/// </summary>
	private bool isMenuPanelOn = false;
	/// <summary>
	/// Flipped by OnClickRanking to choose between ShowRankingStage and HideRankingStage.
	/// </summary>
	private bool isRankingPanelOn = false;
	/// <summary>
	/// Sent as "questCount" with the main UI and the menu messages; no code in this class changes
	/// it from 0.
	/// </summary>
	private int questCount = 0;
	/// <summary>
	/// Set by the three item click handlers and read later by OnClickItemBuyOK and
	/// ResponseItemBuyOK. While it is still empty, none of the cash checks match and purchaseCode
	/// keeps its default value.
	/// </summary>
	private string selectedBuyItemName = string.Empty;

	/// <summary>
	/// Runs the scene setup in a fixed order: reset data, load a theme, build and send the UI
	/// tables, then start the unlock or tutorial, retry and stamina coroutines.
	/// </summary>
	void Start ()
	{
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;

		ZZSoundManager.Instance.PlayBGM("ui_v1", true, 1.0f, 1.0f);

		dpGame.Init();
		dpGame.Player.InitStamina();
		ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.FeverPetIndex = -1;

		// Themes are treated as 1-based (the view loop below also starts at 1), so an index of 0
		// falls back to theme 1.
		if(dpGame.CurrentThemeIndex == 0) dpGame.LoadTheme(1);
		else dpGame.LoadTheme(ZZGlobalSingletonData<ZZDP_Game>.Instance.CurrentThemeIndex);

		// -1 means no stage is picked yet; OnClickStageItem or ShowRetryStage sets a real index.
		dpGame.CurrentStageIndex = -1;
		dpGame.IsStageMode = true;

		// Lifts the first stage of theme 1 out of NotShow so that at least this stage is always
		// listed, even on a fresh save.
		ZZDP_Stage freeStage = dpGame.Themes.ThemeList[1].StageList[0];
		if(freeStage.Grade == StageGrade.NotShow) freeStage.Grade = StageGrade.NotEntered;

		Hashtable param = new Hashtable();
		param.Add("stamina", dpGame.Player.Stamina);
		param.Add("restTime", dpGame.Player.RestStaminaQueue);

		// Holds one inner list per theme, starting at theme 1, so outer position 0 is theme 1.
		List<List<Hashtable>> tileViewList = new List<List<Hashtable>>();
		param.Add("themeList", tileViewList);

		List<ZZDP_Theme> themeList = dpGame.Themes.ThemeList;
		int stageCount = 0;
		
		for(int themeIndex=1; themeIndex<themeList.Count; themeIndex++)
		{
			List<Hashtable> stageListViewList = new List<Hashtable>();
			for(int stageIndex=0; stageIndex<themeList[themeIndex].StageList.Count; stageIndex++)
			{
				ZZDP_Theme theme = themeList[themeIndex];
				ZZDP_Stage stage = theme.StageList[stageIndex];
				Hashtable stageHashTable = new Hashtable();
				stageHashTable.Add("stageName", stage.Name);
				stageHashTable.Add("stageGrade", stage.Grade);
				stageHashTable.Add("highScore", stage.Highscore);
				// The counter runs on across themes instead of restarting at 0. For example, if
				// theme 1 had 3 stages they get 0, 1 and 2, and theme 2 starts at 3.
				stageHashTable.Add("stageIndex", stageCount++);
				stageHashTable.Add("isBlock", stage.IsBlockStage);

				stageListViewList.Add(stageHashTable);
			}

			tileViewList.Add(stageListViewList);
		}

		// Adds "rankingList" and "playerIndex" to param, so it must run before UpdateMainUI is
		// broadcast.
		this.ProcessStageRanking(param);

		param.Add("questCount", this.questCount);

		param.Add("animName", dpGame.FaceDoorOpenAnimName);

		BroadCastViewMessage("UpdateMainUI", param);

		// Coming back from the mode-select scene closes the loading screen; otherwise the
		// face-door open animation named in "animName" is played.
		if(ZZGlobalSingletonData<ZZDP_Game>.Instance.IsPrevModeSelectScene == true)
			BroadCastViewMessage("ShowLoadingClose", param);
		else
			BroadCastViewMessage("ShowFaceDoorOpen", param);

		BroadCastViewMessage("ShowStageMenuRank", new Hashtable());
			
		Debug.Log("Stage Clear Index: " + dpGame.GetHighestClearStageIndex());

		// A newly opened theme takes priority, and on that path no tutorial coroutine is started.
		// Otherwise a newly opened stage makes the tutorial wait 5.0 s instead of 2.3 s, and the
		// flag is cleared so the longer wait happens only once.
		if(dpGame.IsNextThemeOpen == true)
		{
			StartCoroutine(StartThemeUnlockAnim(0.8f));
		}
		else
		{
			if(dpGame.IsNextStageOpen == true)
			{
				dpGame.IsNextStageOpen = false;
				StartCoroutine(StartTutorial(5.0f));
			}
			else StartCoroutine(StartTutorial(2.3f));
		}


		// This coroutine has no yield before its work, so any retry selection happens right away,
		// during Start.
		StartCoroutine(ShowRetryStage());

		// Stamps the real time at which this visit to stage select began.
		dpGame.Player.StageStartElapseTime = Time.realtimeSinceStartup;
		
		// 스폰서 SDK
		NtUniSdk.Unity3d.SdkU3d.setCallbackModule("Scene_StageSelect");
		NtUniSdk.Unity3d.SdkU3d.ntIsDarenUpdated();
		
		// Starts the stamina countdown loop, which runs for the whole life of this scene.
		StartCoroutine(this.UpdateStaminaView());
	}

	/// <summary>
	/// Waits, shows the theme unlock with the bare current theme index as its argument, then clears
	/// both open flags so the unlock is not shown again on the next visit.
	/// </summary>
	IEnumerator StartThemeUnlockAnim(float _dealy)
	{
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		yield return new WaitForSeconds(_dealy);
		BroadCastViewMessage("ShowThemeUnlock", dpGame.CurrentThemeIndex);
		dpGame.IsNextStageOpen = false;
		dpGame.IsNextThemeOpen = false;
		
	}


	/// <summary>
	/// Shows the tutorial panel that matches the current section after _delay. The mask is turned
	/// on before the wait, and only while the stage tutorial is unseen.
	/// </summary>
	IEnumerator StartTutorial(float _delay)
	{
		if(ZZGlobalSingletonData<ZZDP_Game>.Instance.SawTutorialStage == false)
		{
			ZZScene.Instance.BroadCastViewMessage("EnableTutorialMask", new Hashtable());
		}
		
		yield return new WaitForSeconds(_delay);

		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		Hashtable param = new Hashtable();

		float stageClearAnimationDelay = 1.5f;

		// While the stage tutorial is unseen, most sections only show their panel again. If the
		// section matches none of the checks, control falls through to the blitz check.
		if(dpGame.SawTutorialStage == false &&
		   dpGame.CurrentTutorialSection.Equals("StageSelect"))
		{
			BroadCastViewMessage("UpdateTutorialPanel", param);
		}
		else if(dpGame.SawTutorialStage == false &&
		        dpGame.CurrentTutorialSection.Equals("StageStart"))
		{
			BroadCastViewMessage("UpdateTutorialPanel", param);
		}
		else if(dpGame.SawTutorialStage == false &&
		        dpGame.CurrentTutorialSection.Equals("NextStage"))
		{
			BroadCastViewMessage("UpdateTutorialPanel", param);
		}
		else if(dpGame.SawTutorialStage == false &&
		        dpGame.CurrentTutorialSection.Equals("StageQuest"))
		{
			// StageQuest is turned into NextStage and then shown after an extra 1.5 s wait.
			dpGame.CurrentTutorialSection = "NextStage";
			dpGame.CurrentTutorialSectionCount = 1;

			yield return new WaitForSeconds(stageClearAnimationDelay);
			BroadCastViewMessage("UpdateTutorialPanel", param);
		}
		else if(dpGame.SawTutorialStage == false &&
		        dpGame.CurrentTutorialSection.Equals("StageItemEnter"))
		{
			BroadCastViewMessage("UpdateTutorialPanel", param);
		}
		else if(dpGame.SawTutorialStage == false &&
		        dpGame.CurrentTutorialSection.Equals("StageItem"))
		{
			BroadCastViewMessage("UpdateTutorialPanel", param);
		}
		else if(dpGame.SawTutorialStage == false &&
		        dpGame.CurrentTutorialSection.Equals("StageTutorialEnd"))
		{
			BroadCastViewMessage("UpdateTutorialPanel", param);
		}
		else if(dpGame.SawTutorialBlitz == false &&
			dpGame.GetHighestClearStageIndex() >= 9 &&
			dpGame.IsBlitzModeOpened == false)
		{
			dpGame.CurrentTutorialSection = "Stage10Cleared";
			dpGame.CurrentTutorialSectionCount = 1;

			yield return new WaitForSeconds(stageClearAnimationDelay);
			BroadCastViewMessage("UpdateTutorialPanel", param);
		}
		else
		{
			// Used when no tutorial applies, so no leftover tutorial UI stays on screen.
			ZZScene.Instance.BroadCastViewMessage("TutorialCleanUp", new Hashtable());
		}
	}

	/// <summary>
	/// When a retry was requested, picks the last stage again. The stage part is the index modulo
	/// 50; for example, 57 gives stage 7. The flag is cleared so the retry happens only once.
	/// </summary>
	private IEnumerator ShowRetryStage()
	{
		if(ZZGlobalSingletonData<ZZDP_Game>.Instance.IsRetryStage == true)
		{
			int stageIndex = ZZGlobalSingletonData<ZZDP_Game>.Instance.LastSelectStageIndex % 50;
			ZZGlobalSingletonData<ZZDP_Game>.Instance.CurrentStageIndex = stageIndex;
			ZZGlobalSingletonData<ZZDP_Game>.Instance.IsRetryStage = false;
			// Passes the full flat index, so OnClickStageItem works out the theme and stage again
			// and runs its stamina and inventory checks.
			this.OnClickStageItem(ZZGlobalSingletonData<ZZDP_Game>.Instance.LastSelectStageIndex);
		}

		yield break;
	}

	/// <summary>
	/// Runs two separate countdowns, one per button, each started at 3–6 s and reset to 2–6 s after
	/// it fires. Each frame subtracts Time.deltaTime from both countdowns.
	/// </summary>
	private IEnumerator ElapseTime()
	{
		Hashtable param = new Hashtable();

		float rankingButtonTime = UnityEngine.Random.Range(3.0f, 6.0f);
		float menuButtonTime = UnityEngine.Random.Range(3.0f, 6.0f);
		
		while (true) {
			yield return new WaitForEndOfFrame();
			
			rankingButtonTime -= Time.deltaTime;
			if(rankingButtonTime <= 0)
			{
				rankingButtonTime = UnityEngine.Random.Range(2.0f, 6.0f);
				BroadCastViewMessage("ShowRankingButtonBoring", param);
			}
			
			menuButtonTime -= Time.deltaTime;
			if(menuButtonTime <= 0)
			{
				menuButtonTime = UnityEngine.Random.Range(2.0f, 6.0f);
				BroadCastViewMessage("ShowMenuButtonBoring", param);
			}
		}
	}
	
	// Update is called once per frame
	public void Update () {
	}

	/// <summary>
	/// Turns StoryModeRanking into view hashtables in server order. playerIndex ends up as the last
	/// index whose uid equals GetAID(), or -1 when the player is not in the list.
	/// </summary>
	private void ProcessStageRanking(Hashtable parameter)
	{
		List<Hashtable> rankingList = new List<Hashtable>();
		parameter.Add("rankingList", rankingList);

		Hashtable rankHashTable = null;
		int playerIndex = -1;	// 스폰서 랭킹에 Player가 있는지... 

		ZZDP_ReceivedServer dpServer = ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance;
		for(int index=0; index<dpServer.StoryModeRanking.Length; index++)
		{
			PROGRESS_INFO element = dpServer.StoryModeRanking[index];

			// 스폰서 랭킹에 Player가 있는지... 
			string uid = element.uid;
			if(uid == GameDefine.GetAID()) playerIndex = index;

			rankHashTable = new Hashtable();
			rankHashTable.Add("userName", element.personal.nickname);
			// A highClearIndex of -1 is shown as 0, so "nothing cleared" and index 0 look the same
			// in the view.
			if(element.stage.highClearIndex == -1)
				rankHashTable.Add("userStage", 0);
			else
				rankHashTable.Add("userStage", (element.stage.highClearIndex));
			rankHashTable.Add("profileID", 0);
			rankHashTable.Add("isTopRank", false);
			rankHashTable.Add("isNearestRank", false);
			rankHashTable.Add("isSuddenRank", false);
			
			rankingList.Add(rankHashTable);
		}

		parameter.Add("playerIndex", playerIndex);
	}

	/// <summary>
	/// Counts the time to the next stamina point in one-second ticks while stamina is below the
	/// maximum. At or above the maximum, it holds the counter at StaminaChargeTime and checks again
	/// every frame.
	/// </summary>
	IEnumerator UpdateStaminaView()
	{
		ZZDP_Player dpPlayer = ZZGlobalSingletonData<ZZDP_Game>.Instance.Player;
		Hashtable parameter = new Hashtable();

		while(true)
		{
			if(dpPlayer.Stamina >= dpPlayer.MaxStamina)
			{
				dpPlayer.RestStaminaQueue = GameDefine.StaminaChargeTime;
				yield return new WaitForEndOfFrame();
			}else
			{
				// Example: with RestStaminaQueue at 1, this tick makes it 0, so stamina goes up by
				// one and the counter restarts at StaminaChargeTime.
				dpPlayer.RestStaminaQueue--;
				if(dpPlayer.RestStaminaQueue <= 0)
				{
					dpPlayer.RestStaminaQueue = GameDefine.StaminaChargeTime;
					dpPlayer.Stamina++;
				}
				
				BroadCastViewMessage("UpdateStamina", parameter);
				yield return new WaitForSeconds(1);
			}
		}
	}

	/// <summary>
	/// Stores the new theme index and sends it to the views; the previous-theme handler below sends
	/// an empty table instead.
	/// </summary>
	public void OnUpdateNextThemeIndex(int _index)
	{
		ZZGlobalSingletonData<ZZDP_Game>.Instance.CurrentThemeIndex = _index;
		
		Hashtable param = new Hashtable();
		param.Add("currentThemeIndex", ZZGlobalSingletonData<ZZDP_Game>.Instance.CurrentThemeIndex);

		BroadCastViewMessage("UpdateNextTheme", param);
	}

	public void OnUpdatePrevThemeIndex(int _index)
	{
		ZZGlobalSingletonData<ZZDP_Game>.Instance.CurrentThemeIndex = _index;
		
		Hashtable param = new Hashtable();
		BroadCastViewMessage("UpdatePrevTheme", param);
	}

	public void OnClickGameStartBack(GameObject _obj)
	{
		BroadCastViewMessage("HideGameStart", new Hashtable());
	}

	/// <summary>
	/// Acts only during the stage tutorial. StageSelect moves on to StageStart and picks flat index
	/// 0, and NextStage moves on to StageItemEnter and picks flat index 1. In any other state a
	/// click here does nothing.
	/// </summary>
	public void OnClickStageItem(GameObject _obj)
	{
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;

		if(dpGame.SawTutorialStage == false && 
		   dpGame.CurrentTutorialSection.Equals("StageSelect"))
		{
			dpGame.CurrentTutorialSection = "StageStart";
			dpGame.CurrentTutorialSectionCount = 1;
			BroadCastViewMessage("TutorialCleanUp", new Hashtable());
			OnClickStageItem(0);
		}
		else if(dpGame.SawTutorialStage == false && 
		        dpGame.CurrentTutorialSection.Equals("NextStage"))
		{
			dpGame.CurrentTutorialSection = "StageItemEnter";
			dpGame.CurrentTutorialSectionCount = 1;
			BroadCastViewMessage("TutorialCleanUp", new Hashtable());
			OnClickStageItem(1);
		}
	}

	/// <summary>
	/// Entry point for picking a stage by flat index. It stops early with a message when stamina is
	/// 0 or less, or when the inventory count is not larger than the number of owned pets.
	/// </summary>
	public void OnClickStageItem(int _index)
	{
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;

		if(dpGame.Player.Stamina <= 0)
		{
			BroadCastViewMessage("ShowNoStamina", new Hashtable());
			return;
		}

		if(dpGame.Player.CurrentInventoryCount <= dpGame.Player.HasPets.Count)
		{
			ZZScene.Instance.BroadCastViewMessage("ShowExpendInventory", new Hashtable());
			return;
		}

		// Picking a different stage clears both cached rankings, so OnClickStageStartRank fetches
		// new data instead of toggling old data.
		if(_index != dpGame.LastSelectStageIndex)
		{
			ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.StageRankingTop = null;
			ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.StageRankingMy = null;
		}

		// Example: index 57 gives theme slot 1 and stage 7; LoadTheme then gets 2 because themes
		// are 1-based.
		int themeIndex = _index / 50;		// 몇번째 테마인가?
		int stageIndex = _index % 50;		// 몇번째 스테이지인가?

		dpGame.LoadTheme(themeIndex+1);
		dpGame.LastSelectStageIndex = _index;
		dpGame.CurrentStageIndex = stageIndex;

		REQ_STAGE_TOP_RANKING packet = new REQ_STAGE_TOP_RANKING();
		packet.uid = GameDefine.GetAID();
		packet.stageIndex = _index;
		string jsonData = ZZJsonProtocol.ToString(packet);

		// The reply is handled in ResponseStageRanking, which fills and opens the stage panel.
		ZZNetManager.instance.Request(jsonData, packet.RestApiString(), ResponseStageRanking, 5.0f, true);

		BroadCastViewMessage("ShowConnectionServer", new Hashtable());
		ZZScene.Instance.BroadCastViewMessage("HideMenuButton", new Hashtable());

		ZZSoundManager.Instance.PlayEffect("3_ui_stone", true, false, 1.0f);
	}

	private void ResponseStoryRanking(ZZWebRequest _req, ZZWebResponse _res)
	{
	}

	/// <summary>
	/// Nothing happens here when _res.success is false. Code 200 fills the stage panel and, during
	/// the stage tutorial, shows the tutorial again after 0.2 s.
	/// </summary>
	private void ResponseStageRanking(ZZWebRequest _req, ZZWebResponse _res)
	{
		if(_res.success)
		{
			ACK_STAGE_TOP_RANKING packet = ZZJsonProtocol.ToObject<ACK_STAGE_TOP_RANKING>(_res._txt);
			int result = packet.result;
			
			switch(result)
			{
				case 200:
					ProcessStageRanking(packet);

					ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
					if(dpGame.SawTutorialStage == false)
						StartCoroutine(StartTutorial(0.2f));

					Debug.Log("respone complete");
					break;
					
				case 401:
					ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
					Debug.Log("respone fail");
					break;
					
				default:
					ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
					Debug.Log("unhandle ResponseStageRanking");
					break;
			}
		}
	}
	
	/// <summary>
	/// Code 200 goes on to ProcessStageEnter, which loads the Stage scene; any other code shows the
	/// invalid-connection message.
	/// </summary>
	private void ResponseStageEnter(ZZWebRequest _req, ZZWebResponse _res)
	{
		if(_res.success)
		{
			ACK_STAGE_ENTER packet = ZZJsonProtocol.ToObject<ACK_STAGE_ENTER>(_res._txt);
			int result = packet.result;
			
			switch(result)
			{
			case 200:
				ProcessStageEnter(packet);
				Debug.Log("respone stage enter complete");
				break;
				
			case 401:
				ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
				Debug.Log("respone stage enter fail");
				break;
				
			default:
				ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
				Debug.Log("unhandle ResponseStageEnter");
				break;
			}
		}
	}
	
	/// <summary>
	/// Replaces the local stamina with the server's values before the Stage scene loads.
	/// </summary>
	private void ProcessStageEnter(ACK_STAGE_ENTER _packet)
	{
		BroadCastViewMessage("HideConnectionServer", new Hashtable());
		
		// 스태미나 수정
		ZZDP_Player dpPlayer = ZZGlobalSingletonData<ZZDP_Game>.Instance.Player;

		// stageStaminaTime is read as milliseconds after 1970-01-01 00:00 in local time; for
		// example, 86,400,000 gives 1970-01-02 00:00 local.
		System.DateTime localTime = new System.DateTime ( 1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Local );
		dpPlayer.LastStaminaTime = localTime.AddMilliseconds (_packet.stageStaminaTime);

		Debug.Log ("bugstamina : last stamina time:" + dpPlayer.LastStaminaTime.ToString());

		dpPlayer.ServerStamina = dpPlayer.Stamina = _packet.stageStamina;	

		// 스태미나가 최대치가 아닐 경우를 고려
		if(dpPlayer.Stamina >= 4)
		{
			Debug.Log ("bugstamina : reset game time");
			dpPlayer.ServerTime = dpPlayer.LastStaminaTime;
			dpPlayer.StartGameTime = System.DateTime.Now;
		}

		// Called after Stamina and the times are set, so it works from the server values.
		dpPlayer.InitStamina();
		BroadCastViewMessage("UpdateStamina", new Hashtable());
		
		LoadSceneWithDelay("Stage", 0.0f);
	}

	/// <summary>
	/// Builds the stage panel data. It loads the current stage's tiles and marks the stage as
	/// concentration mode when the rule is either concentration variant.
	/// </summary>
	private void ProcessStageRanking(ACK_STAGE_TOP_RANKING _packet)
	{
		Hashtable parameter = new Hashtable();

		parameter.Add("stageName", ZZGlobalSingletonData<ZZDP_Game>.Instance.GetCurrentStage().Name);

		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		ZZDP_Stage currentStage = dpGame.GetCurrentStage();
		currentStage.LoadCurrentStage();
		ZZDP_Tiles tiles = currentStage.Tiles;
		parameter.Add("tileTable", tiles.TileTable);
		parameter.Add("IsConcentrationMode", (currentStage.Rule == StageRule.Rule_Concentration_Count ||
		                                      currentStage.Rule == StageRule.Rule_Concentration_Time));
		parameter.Add("themeIndex", currentStage.ThemeIndex);

		List<STAGE_RANKING_ELEMENT> rankList = new List<STAGE_RANKING_ELEMENT>();
		
		if(_packet.stageTopRanking != null)
		{
			rankList.AddRange(_packet.stageTopRanking);
			
			// The lambda names its parameters in reverse order, so it returns
			// second.CompareTo(first) and sorts highest score first; for example, 100, 300, 200
			// become 300, 200, 100.
			rankList.Sort( ( STAGE_RANKING_ELEMENT right, STAGE_RANKING_ELEMENT left ) =>
			              {
				return left.highScore.CompareTo(right.highScore);
			}
			               );
		}

		List<LEADER_INFO_ELEMENT> leaderInfos = new List<LEADER_INFO_ELEMENT>();
		// Null lists from the server become empty lists, so the views always get a list.
		if(_packet.leaderInfos != null) leaderInfos.AddRange(_packet.leaderInfos);
		
		parameter.Add("rankList", rankList);
		parameter.Add("leaderInfos", leaderInfos);
		BroadCastViewMessage("HideConnectionServer", parameter);
		BroadCastViewMessage("ShowStageSelect", parameter);
	}

	/// <summary>
	/// Scrolls to the first flat index of the chosen theme; for example, selectIndex 2 gives 100.
	/// </summary>
	public void OnClickThemeShortcutItem(solvoLix.Definition.Type.DropDownMenuSelectItem _item)
	{
		int index = _item.selectIndex * 50;

		Hashtable parameter = new Hashtable();
		parameter.Add("stageIndex", index);

		BroadCastViewMessage("ScrollStageList", parameter);
		
		ZZSoundManager.Instance.PlayEffect("3_ui_stone", false, false, 1.0f);
	}

	/// <summary>
	/// Toggles the "isDebug" PlayerPrefs flag, which counts as 0 when the key is missing.
	/// </summary>
	public void OnClickDebug(GameObject _obj)
	{
		int isDebug = 0;
		if(PlayerPrefs.HasKey("isDebug")) isDebug = PlayerPrefs.GetInt("isDebug");
		
		if(isDebug == 0)
		{
			REQ_DEBUG_ON packet = new REQ_DEBUG_ON();
			packet.uid = GameDefine.GetAID();
			string jsonData = ZZJsonProtocol.ToString(packet);

			// Sent with no callback, so the Title scene loads without waiting for a reply.
			ZZNetManager.instance.Request(jsonData, packet.RestApiString(), null, 5.0f, true);

			isDebug = 1;
		}
		else 
		{
			// Turning debug off also hides every stage locally by setting each grade to NotShow.
			ZZGlobalSingletonData<ZZDP_Game>.Instance.Themes.AllStageList.ForEach (delegate(ZZDP_Stage item) {
				item.Grade = StageGrade.NotShow;
			});

			REQ_DEBUG_OFF packet = new REQ_DEBUG_OFF();
			packet.uid = GameDefine.GetAID();
			string jsonData = ZZJsonProtocol.ToString(packet);

			ZZNetManager.instance.Request(jsonData, packet.RestApiString(), null, 5.0f, true);

			isDebug = 0;
		}

		PlayerPrefs.SetInt("isDebug", isDebug);
		Application.LoadLevel ("Title");
	}

	//----------------------------------------
	public void OnClickStageStartRank(GameObject _obj)
	{
		if(ZZGlobalSingletonData<ZZDP_Game>.Instance.GetCurrentStage().Grade == StageGrade.NotEntered) return;

		if(ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.StageRankingMy != null )
		{
			BroadCastViewMessage("ToggleRank", new Hashtable());
			return;
		}

		// When control gets here, StageRankingMy is always null, because the non-null case
		// returned above.
		if(ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.StageRankingMy == null)
		{
			REQ_STAGE_MY_RANKING packet = new REQ_STAGE_MY_RANKING();
			packet.uid = GameDefine.GetAID();
			packet.stageIndex = ZZGlobalSingletonData<ZZDP_Game>.Instance.LastSelectStageIndex;
			string jsonData = ZZJsonProtocol.ToString(packet);

			ZZNetManager.instance.Request(jsonData, packet.RestApiString(), ResponseStageRankingMe, 5.0f, true);

			BroadCastViewMessage("ShowConnectionServer", new Hashtable());
		}
	}

	/// <summary>
	/// On code 200, sorts the nearby ranking highest score first, sends it to the views, and then
	/// caches the packet so the next click only toggles.
	/// </summary>
	private void ResponseStageRankingMe(ZZWebRequest _req, ZZWebResponse _res)
	{
		if(_res.success)
		{
			ACK_STAGE_MY_RANKING packet = ZZJsonProtocol.ToObject<ACK_STAGE_MY_RANKING>(_res._txt);
			int result = packet.result;
			
			switch(result)
			{
				case 200:
					Hashtable parameter = new Hashtable();
					
					List<STAGE_RANKING_ELEMENT> rankList = new List<STAGE_RANKING_ELEMENT>();
					if(packet.stageNearRanking != null) rankList.AddRange(packet.stageNearRanking);
					
					rankList.Sort( ( STAGE_RANKING_ELEMENT right, STAGE_RANKING_ELEMENT left ) =>
					              {
						return left.highScore.CompareTo(right.highScore);
					}
					               );
					
					List<LEADER_INFO_ELEMENT> leaderInfos = new List<LEADER_INFO_ELEMENT>();
					if(packet.leaderInfos != null) leaderInfos.AddRange(packet.leaderInfos);
					
					parameter.Add("rankList", rankList);
					parameter.Add("leaderInfos", leaderInfos);
					
					BroadCastViewMessage("InitRankListMe", parameter);
					BroadCastViewMessage("HideConnectionServer", new Hashtable());

					ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.StageRankingMy = packet;

					
					Debug.Log("ResponseStageRankingMe complete");
					break;
					
				case 401:
					ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
					Debug.Log("ResponseStageRankingMe fail");
					break;
					
				default:
					ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
					Debug.Log("unhandle ResponseStageRankingMe");
					break;
			}
		}
	}

	/// <summary>
	/// During the StageStart or StageItem tutorial sections, this only moves the section forward
	/// and saves tutorial data, without starting the enter animation. Outside those sections it
	/// starts the enter sequence.
	/// </summary>
	public void OnClickStageStartOK(GameObject _obj)
	{
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;

		// 사운드
		ZZSoundManager.Instance.PlayEffect("1_ui_start", true, false, 1.0f);	
		ZZSoundManager.Instance.PlayEffect("14_ui_energy", true, false, 1.0f);

		if(dpGame.SawTutorialStage == false && 
		   dpGame.CurrentTutorialSection.Equals("StageStart"))
		{
			dpGame.CurrentTutorialSection = "StagePlay";
			dpGame.CurrentTutorialSectionCount = 1;
			BroadCastViewMessage("TutorialCleanUp", new Hashtable());
			dpGame.StoreTutorialData();
			// 스테이지 내로 돌아온다.
		}
		else if(dpGame.SawTutorialStage == false && 
		        dpGame.CurrentTutorialSection.Equals("StageItem"))
		{
			dpGame.CurrentTutorialSection = "StageItemPlay";
			dpGame.CurrentTutorialSectionCount = 1;
			BroadCastViewMessage("TutorialCleanUp", new Hashtable());
			dpGame.StoreTutorialData();
			
		}
		else {

			StartCoroutine(ShowStageEnterAnim());
		}
	}

	public void StartStageEnterAnim()
	{
		StartCoroutine(ShowStageEnterAnim());
	}

	/// <summary>
	/// Spends one stamina locally before any server contact; ProcessStageEnter later overwrites it
	/// with the server value.
	/// </summary>
	IEnumerator ShowStageEnterAnim()
	{
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
	
		//------------	
		Hashtable parameter = new Hashtable();
		
		ZZDP_Player dpPlayer = dpGame.Player;
		dpPlayer.Stamina--;
		
		// If the countdown had run out and stamina is now below the maximum, the countdown
		// restarts so UpdateStaminaView begins charging.
		if(dpPlayer.RestStaminaQueue <= 0)
		{
			if(dpPlayer.Stamina < dpPlayer.MaxStamina)
				dpPlayer.RestStaminaQueue = GameDefine.StaminaChargeTime;
		}
		
		BroadCastViewMessage("UpdateStamina", parameter);
		BroadCastViewMessage("ShowStageEnter", parameter);
		
		// The enter animation gets 2.0 s and the door-close animation 0.8 s before the request is
		// sent.
		yield return new WaitForSeconds(2.0f);

		BroadCastViewMessage("ShowFaceDoorClose", parameter);

		yield return new WaitForSeconds(0.8f);

		REQ_STAGE_ENTER packet = new REQ_STAGE_ENTER();
		packet.uid = GameDefine.GetAID();
		packet.stageIndex = dpGame.LastSelectStageIndex;
		
		string jsonData = ZZJsonProtocol.ToString(packet);
		
		ZZNetManager.instance.Request(jsonData, packet.RestApiString(), ResponseStageEnter, 5.0f, true);

		// Stops the theme's ambient effect, whose name is built from the index; theme 2 gives
		// "theme_env_2".
		ZZSoundManager.Instance.StopEffect("theme_env_"+dpGame.CurrentThemeIndex);

		yield break;
	}

	public void OnClickStageStartCancel(GameObject _obj)
	{
		// 스테이지를 고를 수 있다.
		BroadCastViewMessage("HideStageSelect", new Hashtable());
		ZZScene.Instance.BroadCastViewMessage("ShowMenuButton", new Hashtable());
		ZZSoundManager.Instance.PlayEffect("3_ui_stone", false, false, 1.0f);
	}


	/// <summary>
	/// Opens the item shop. In the StageItemEnter tutorial section it moves to StageItem and shows
	/// that panel again after 0.2 s.
	/// </summary>
	public void OnClickStageStartNext(GameObject _obj)
	{
		// 스테이지 아이템 구역으로 이동한다.
		Hashtable param = new Hashtable();
		
		BroadCastViewMessage("ShowStageItemShop", param);

		// 사운드
		ZZSoundManager.Instance.PlayEffect("1_ui_start", false, false, 1.0f);

		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		if(dpGame.SawTutorialStage == false && 
		   dpGame.CurrentTutorialSection.Equals("StageItemEnter"))
		{
			dpGame.CurrentTutorialSection = "StageItem";
			dpGame.CurrentTutorialSectionCount = 1;
			BroadCastViewMessage("TutorialCleanUp", new Hashtable());


			StartCoroutine(StartTutorial(0.2f));
		}
	}

	public void OnClickStageStartPrev(GameObject _obj)
	{
		// 스테이지를 고를 수 있다.
		BroadCastViewMessage("HideStageItemShop", new Hashtable());
		ZZScene.Instance.BroadCastViewMessage("ShowMenuButton", new Hashtable());
	}

	public void OnClickItemBack(GameObject _obj)
	{
		BroadCastViewMessage("HideStageItemShop", new Hashtable());
	}

	
	/// <summary>
	/// Sends the menu message opposite to the current state and flips the flag.
	/// </summary>
	public void OnClickMenu(GameObject _obj)
	{
		Hashtable param = new Hashtable();
		param.Add("questCount", this.questCount);

		if(isMenuPanelOn == true)
		{
			isMenuPanelOn = false;
			BroadCastViewMessage("HideMenuStage", param);
		}
		else
		{
			isMenuPanelOn = true;
			BroadCastViewMessage("ShowMenuStage", param);
		}
	}

	#region Item Buy
	/// <summary>
	/// In the StageItem tutorial, this click is one of three steps that raise the section count,
	/// along with a successful purchase and OnClickBuyCompleteOK.
	/// </summary>
	public void OnClickItemTimeBonus(GameObject _obj)
	{
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		if(dpGame.SawTutorialStage == false && 
		   dpGame.CurrentTutorialSection.Equals("StageItem"))
		{
			dpGame.CurrentTutorialSectionCount++;

			BroadCastViewMessage("UpdateTutorialPanel", new Hashtable());
		}

		this.selectedBuyItemName = "TimeBonus";
		
		Hashtable param = new Hashtable();
		param.Add("itemName", "TimeBonus");
		param.Add("itemCost", GameDefine.StageItemTiemBonusCost);
		BroadCastViewMessage("ShowBuyItemPanel", param);
	}

	public void OnClickItemComboBonus(GameObject _obj)
	{
		this.selectedBuyItemName = "ComboBonus";
		
		Hashtable param = new Hashtable();
		param.Add("itemName", "ComboBonus");
		param.Add("itemCost", GameDefine.StageItemComboBonusCost);
		BroadCastViewMessage("ShowBuyItemPanel", param);
	}

	public void OnClickItemEasyMode(GameObject _obj)
	{
		this.selectedBuyItemName = "Easy";
		
		Hashtable param = new Hashtable();
		param.Add("itemName", "Easy");
		param.Add("itemCost", GameDefine.StageItemEasyModeBonusCost);
		BroadCastViewMessage("ShowBuyItemPanel", param);
	}

	/// <summary>
	/// Stops silently when local cash is below the chosen item's cost. Cash is not taken here; it
	/// is taken only when the reply reports success.
	/// </summary>
	public void OnClickItemBuyOK(GameObject _obj)
	{
		if(this.selectedBuyItemName == "TimeBonus" && 
		   ZZGlobalSingletonData<ZZDP_Game>.Instance.Cash < GameDefine.StageItemTiemBonusCost)
			return;
		if(this.selectedBuyItemName == "ComboBonus" && 
		   ZZGlobalSingletonData<ZZDP_Game>.Instance.Cash < GameDefine.StageItemComboBonusCost)
			return;
		if(this.selectedBuyItemName == "Easy" && 
		   ZZGlobalSingletonData<ZZDP_Game>.Instance.Cash < GameDefine.StageItemEasyModeBonusCost)
			return;
			
		REQ_ITEM_BUY_IN_STAGE packet = new REQ_ITEM_BUY_IN_STAGE();
		packet.uid = GameDefine.GetAID();

		if(this.selectedBuyItemName == "TimeBonus")packet.purchaseCode = 1000;
		else if(this.selectedBuyItemName == "ComboBonus")packet.purchaseCode = 1001;
		else if(this.selectedBuyItemName == "Easy")packet.purchaseCode = 1002;
				
		string jsonData = ZZJsonProtocol.ToString(packet);
		
		ZZNetManager.instance.Request(jsonData, packet.RestApiString(), ResponseItemBuyOK, 5.0f, true);
		
		BroadCastViewMessage("ShowConnectionServer", new Hashtable());
	}

	/// <summary>
	/// Reads selectedBuyItemName when the reply arrives, so the item and cost applied are those of
	/// the most recent item click, not necessarily the one that was requested.
	/// </summary>
	private void ResponseItemBuyOK(ZZWebRequest _req, ZZWebResponse _res)
	{
		if(_res.success)
		{
			ACK_ITEM_BUY_IN_STAGE packet = ZZJsonProtocol.ToObject<ACK_ITEM_BUY_IN_STAGE>(_res._txt);
			int result = packet.result;
			
			switch(result)
			{
				case 200:
					// 게임 캐쉬를 갱신, 아이템을 추가해준다
					ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
					if(dpGame.SawTutorialStage == false && 
					   dpGame.CurrentTutorialSection.Equals("StageItem"))
					{
						dpGame.CurrentTutorialSectionCount++;
						
						BroadCastViewMessage("UpdateTutorialPanel", new Hashtable());
					}

					Hashtable parameter = new Hashtable();

					if(this.selectedBuyItemName == "TimeBonus")
					{
						ZZGlobalSingletonData<ZZDP_Game>.Instance.ItemTimeBonusCount += 1;
						ZZGlobalSingletonData<ZZDP_Game>.Instance.Cash -= GameDefine.StageItemTiemBonusCost;
					}else if(this.selectedBuyItemName == "ComboBonus")
					{
						ZZGlobalSingletonData<ZZDP_Game>.Instance.ItemComboBonusCount += 1;
						ZZGlobalSingletonData<ZZDP_Game>.Instance.Cash -= GameDefine.StageItemComboBonusCost;
					}else if(this.selectedBuyItemName == "Easy")
					{
						ZZGlobalSingletonData<ZZDP_Game>.Instance.ItemEasyModeCount += 1;
						ZZGlobalSingletonData<ZZDP_Game>.Instance.Cash -= GameDefine.StageItemEasyModeBonusCost;
					}

					parameter.Add("itemName", this.selectedBuyItemName);
					BroadCastViewMessage("UpdateCash", parameter);
					BroadCastViewMessage("UpdateItemCount", parameter);
					BroadCastViewMessage("HideBuyItemPanel", parameter);
					BroadCastViewMessage("ShowBuyCompleteItemPanel", parameter);
					BroadCastViewMessage("HideConnectionServer", parameter);
					
					Debug.Log("respone stage enter complete");
					break;
					
				case 401:
					ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
					Debug.Log("respone stage enter fail");
					break;
					
				default:
					ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
					Debug.Log("unhandle ResponseStageEnter");
					break;
			}
			
		}
	}

	public void OnClickItemBuyCancel(GameObject _obj)
	{
		BroadCastViewMessage("HideBuyItemPanel", new Hashtable());
	}

	public void OnClickBuyCompleteOK(GameObject _obj)
	{
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		if(dpGame.SawTutorialStage == false && 
		   dpGame.CurrentTutorialSection.Equals("StageItem"))
		{
			dpGame.CurrentTutorialSectionCount++;
			
			BroadCastViewMessage("UpdateTutorialPanel", new Hashtable());
		}
		
		BroadCastViewMessage("HideBuyCompleteItemPanel", new Hashtable());
	}

	#endregion
	public void OnClickShopCancel(GameObject _obj)
	{
		BroadCastViewMessage("HideStageShop", new Hashtable());
	}


	/// <summary>
	/// Closes the menu panel and resets its flag.
	/// </summary>
	public void OnClickMenuFriend(GameObject _obj)
	{
		Hashtable param = new Hashtable();
		param.Add("questCount", this.questCount);

		isMenuPanelOn = false;
		BroadCastViewMessage("HideMenuStage", param);
	}

	public void OnClickFriendCancel(GameObject _obj)
	{
	}


	/// <summary>
	/// Leaves stage mode, loads the blitz stage with its rule forced to Rule_Basic, and switches to
	/// the Blitz scene.
	/// </summary>
	public void OnClickMenuBlitz(GameObject _obj)
	{
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		dpGame.IsStageMode = false;
		dpGame.BlitzStage.LoadCurrentBlitzStage();
		dpGame.BlitzStage.Rule = StageRule.Rule_Basic;
		
		Application.LoadLevel("Blitz");
	}
	
	/// <summary>
	/// Sends the ranking message opposite to the current state and flips the flag.
	/// </summary>
	public void OnClickRanking(GameObject _obj)
	{
		Hashtable param = new Hashtable();
		
		if(isRankingPanelOn == true)
		{
			isRankingPanelOn = false;
			BroadCastViewMessage("HideRankingStage", param);
		}
		else
		{
			isRankingPanelOn = true;
			BroadCastViewMessage("ShowRankingStage", param);
		}
	}
	
	//----------------------
	public void OnClickProfile(int _index)
	{
		Hashtable param = new Hashtable();
		param.Add("stageIndex", _index);
		
		BroadCastViewMessage("ScrollStageList", param);
	}
	
	/// <summary>
	/// Turns UI input back on. Once the stage tutorial is seen, unless the section is
	/// Stage10Cleared, it picks the next flat index automatically; for example, 57 leads to 58,
	/// which still goes through the stamina and inventory checks.
	/// </summary>
	public void OnCallCompleteNextStageOpenAnim()
	{
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		
		tk2dUIManager.Instance.InputEnabled = true;

		if(ZZGlobalSingletonData<ZZDP_Game>.Instance.SawTutorialStage == true &&
		   dpGame.CurrentTutorialSection != "Stage10Cleared")
			this.OnClickStageItem(ZZGlobalSingletonData<ZZDP_Game>.Instance.LastSelectStageIndex+1);
	}
}
