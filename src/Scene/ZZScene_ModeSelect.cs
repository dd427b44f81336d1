/*
 * Runs the mode-select menu: Start resets game and stamina data, tells the view to refresh, and
 * starts coroutines for stamina regeneration, the day/night background, and the tutorial. Stamina
 * regeneration writes into the shared player data, and the view is updated through broadcast
 * messages. Button handlers play a sound, open the loading panel, and load the stage, blitz or
 * register scene after a delay. The blitz button also requests the blitz lobby from the server,
 * and the response may advance the tutorial. Other buttons cycle notice banners, open configured
 * links, or quit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using solvoLix.Network;
using solvoLix.Network.WebIO;
using solvoLix.Manager;
using solvoLix.Scene;
using Packet.Web;
using Packet;

public class ZZScene_ModeSelect : solvoLix.Scene.ZZScene
{
	/// <summary>
	/// One-based index of the shown notice banner, kept in 1..noticeCount by the prev/next
	/// handlers.
	/// </summary>
	private int noticeIndex = 1;

	private int noticeCount = 2;

	/// <summary>
	/// Seconds to wait before a scene load or tutorial save, so the loading panel can show first.
	/// </summary>
	private float sceneLoadDelay = 2.0f;

	/// <summary>
	/// Game data and both stamina values are initialized before the stamina coroutines start,
	/// because those coroutines read them.
	/// </summary>
	void Start ()
	{
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		dpGame.Init();
		dpGame.Player.InitStamina();
		dpGame.Player.InitBlitzStamina();
		NtUniSdk.Unity3d.SdkU3d.setCallbackModule("Scene_ModeSelect");

		ZZSoundManager.Instance.PlayBGM("ui_v1", true, 1f, 1f);

		BroadCastViewMessage("ShowLoadingClose", new Hashtable());

		dpGame.IsPrevModeSelectScene = true;
		dpGame.LastSelectStageIndex = -1;
		this.noticeIndex = 1;
		BroadCastViewMessage("UpdateModeSelectStamina", new Hashtable());
		BroadCastViewMessage("UpdateModeSelectBlitzStamina", new Hashtable());
		BroadCastViewMessage("UpdatePlayerData", new Hashtable());
		BroadCastViewMessage("UpdateNoticeBanner", this.noticeIndex);
		StartCoroutine(UpdateBlitzStaminaView());
		StartCoroutine(UpdateStaminaView());
		ZenvaLorLog.P1_LogSender.Log_Load();

		StartCoroutine(StartTutorial());
		StartCoroutine(ElapseTime());

		Debug.Log("Stage Clear Index: " + dpGame.GetHighestClearStageIndex());
		// The blitz lock shows unless the stage tutorial is seen, blitz is open and the highest
		// cleared stage index is at least 9, or unless the blitz tutorial is already seen. For
		// example, a player with highest index 5 who has not seen the blitz tutorial gets the
		// lock.
		if (!(dpGame.SawTutorialStage && dpGame.IsBlitzModeOpened && dpGame.GetHighestClearStageIndex() >= 9))
		{
			if (!dpGame.SawTutorialBlitz)
			{
				BroadCastViewMessage("ShowBlitzLock", new Hashtable());
			}
		}
	}

	/// <summary>
	/// Daytime is hours 7 through 18 on the local clock, so the first background is picked from the
	/// starting hour alone.
	/// </summary>
	IEnumerator ElapseTime ()
	{
		int previousHour = System.DateTime.Now.Hour;

		int currentHour = System.DateTime.Now.Hour;

		if ((previousHour >= 7 && previousHour < 19))
		{
			BroadCastViewMessage("ShowDayBG", new Hashtable());
		}
		else
		{
			BroadCastViewMessage("ShowNightBG", new Hashtable());
		}

		// The hour is checked every 60 seconds, and a transition plays only when the boundary is
		// crossed. For example, 18 then 19 shows the night transition, while 19 then 20 shows
		// nothing.
		while (true)
		{
			yield return new WaitForSeconds(60f);

			currentHour = System.DateTime.Now.Hour;

			if ((currentHour >= 7 && currentHour < 19)
				&& (previousHour < 7 || previousHour >= 19))
			{
				BroadCastViewMessage("ShowDayTransition", new Hashtable());
			}
			else if ((currentHour < 7 || currentHour >= 19)
				&& (previousHour >= 7 && previousHour < 19))
			{
				BroadCastViewMessage("ShowNightTransition", new Hashtable());
			}
			
			previousHour = currentHour;
		}
	}

	/// <summary>
	/// The scene load is queued only once the blitz tutorial has been seen, but the loading panel
	/// and lobby request happen on every click.
	/// </summary>
	public void OnClickBlitzMode (GameObject _obj)
	{
		if (ZZGlobalSingletonData<ZZDP_Game>.Instance.SawTutorialBlitz)
		{
			LoadSceneWithDelay("BlitzMenu", sceneLoadDelay);
		}
		BroadCastViewMessage("ShowLoadingOpen", new Hashtable());
		RequestResponseBlitzRankingLobby();

		ZZSoundManager.Instance.PlayEffect("3_ui_stone", false, false, 1f);
	}

	/// <summary>
	/// The request is sent with a 5-second value and ResponseBlitzRankingLobby as its callback.
	/// </summary>
	private void RequestResponseBlitzRankingLobby()
	{
		REQ_INFINITE_LOBBY req = new REQ_INFINITE_LOBBY();
		req.uid = GameDefine.GetAID();
		string msgJson = ZZJsonProtocol.ToString(req);
		ZZNetManager.instance.Request(msgJson, req.RestApiString(), this.ResponseBlitzRankingLobby, 5.0f, true);
	}

	public void OnClickStageMode (GameObject _obj)
	{
		BroadCastViewMessage("ShowLoadingOpen", new Hashtable());
		ZZSoundManager.Instance.PlayEffect("3_ui_stone", false, false, 1f);

		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		// A first-time player still in the TitleStage section is moved to StageSelect and the
		// tutorial data is saved instead of loading StageMenu here.
		if (!dpGame.SawTutorialStage && dpGame.CurrentTutorialSection.Equals("TitleStage"))
		{
			dpGame.CurrentTutorialSection = "StageSelect";
			dpGame.CurrentTutorialSectionCount = 1;
			BroadCastViewMessage("TutorialCleanUp", new Hashtable());
			StartCoroutine(StoreTutorialDataWithDelay(sceneLoadDelay));
		}
		else
		{
			LoadSceneWithDelay("StageMenu", sceneLoadDelay);
		}
	}

	/// <summary>
	/// Waits for the delay before persisting the tutorial progress set by the caller.
	/// </summary>
	private IEnumerator StoreTutorialDataWithDelay (float _delay)
	{
		yield return new WaitForSeconds(_delay);

		ZZGlobalSingletonData<ZZDP_Game>.Instance.StoreTutorialData();
	}

	/// <summary>
	/// A response whose success flag is false falls through without any broadcast or log.
	/// </summary>
	private void ResponseBlitzRankingLobby(ZZWebRequest _req, ZZWebResponse _res)
	{
		if (_res.success)
		{
			ACK_INFINITE_LOBBY ack = ZZJsonProtocol.ToObject<ACK_INFINITE_LOBBY>(_res._txt);

			switch (ack.result)
			{
				// The lobby data is stored for later scenes, and if the player is in the
				// TitleBlitz section it moves to BlitzStart and is saved after the delay.
				case 200:
				{
					ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.InfinityLobby = ack;
					Debug.Log("ResponseBlitzLobby succeed");

					ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
					if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("TitleBlitz"))
					{
						dpGame.CurrentTutorialSection = "BlitzStart";
						dpGame.CurrentTutorialSectionCount = 1;
						BroadCastViewMessage("TutorialCleanUp", new Hashtable());
						StartCoroutine(StoreTutorialDataWithDelay(sceneLoadDelay));
					}
					break;
				}

				// A 401 and any other result code both show the connection-invalid message and
				// differ only in the log text.
				case 401:
				{
					ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
					Debug.Log("ResponseBlitzLobby fail");
					break;
				}

				default:
				{
					ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
					Debug.Log("unhandle ResponseBlitzLobby");
					break;
				}
			}
		}
	}

	/// <summary>
	/// The mask is enabled at once so the menu can't be used during the one-second wait before the
	/// tutorial panel shows.
	/// </summary>
	private IEnumerator StartTutorial ()
	{
		if (!ZZGlobalSingletonData<ZZDP_Game>.Instance.SawTutorialStage)
		{
			ZZScene.Instance.BroadCastViewMessage("EnableTutorialMask", new Hashtable());
		}

		yield return new WaitForSeconds(1f);

		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		if (!dpGame.SawTutorialStage)
		{
			dpGame.CurrentTutorialSection = "TitleStage";
			dpGame.CurrentTutorialSectionCount = 1;
			BroadCastViewMessage("UpdateTutorialPanel", new Hashtable());
		}
		else if ((dpGame.SawTutorialStage && !dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("TitleBlitz") && dpGame.IsBlitzModeOpened))
		{
			BroadCastViewMessage("UpdateTutorialPanel", new Hashtable());
		}
		else
		{
			ZZScene.Instance.BroadCastViewMessage("TutorialCleanUp", new Hashtable());
		}
	}

	/// <summary>
	/// Regenerates blitz stamina for as long as the scene runs: while full it resets the countdown
	/// every frame, otherwise it ticks once a second.
	/// </summary>
	IEnumerator UpdateBlitzStaminaView ()
	{
		ZZDP_Player dpPlayer = ZZGlobalSingletonData<ZZDP_Game>.Instance.Player;
		Hashtable parameter = new Hashtable();
		while (true)
		{
			if (dpPlayer.BlitzStamina >= dpPlayer.BlitzMaxStamina)
			{
				dpPlayer.BlitzRestStaminaQueue = GameDefine.StaminaChargeTime;
				yield return new WaitForEndOfFrame();
			}
			else
			{
				// For example, with the countdown at 2, one tick leaves 1, the next reaches 0, so
				// stamina rises by one and the countdown resets to the charge time.
				dpPlayer.BlitzRestStaminaQueue --;
				if (dpPlayer.BlitzRestStaminaQueue <= 0)
				{
					dpPlayer.BlitzRestStaminaQueue = GameDefine.StaminaChargeTime;
					dpPlayer.BlitzStamina ++;
				}
			
				BroadCastViewMessage("UpdateModeSelectBlitzStamina", parameter);
				yield return new WaitForSeconds(1f);
			}
		}
	}

	/// <summary>
	/// Same countdown as the blitz version, applied to normal stamina and its own countdown.
	/// </summary>
	IEnumerator UpdateStaminaView()
	{
		ZZDP_Player dpPlayer = ZZGlobalSingletonData<ZZDP_Game>.Instance.Player;
		Hashtable parameter = new Hashtable();
		while (true)
		{
			if (dpPlayer.Stamina >= dpPlayer.MaxStamina)
			{
				dpPlayer.RestStaminaQueue = GameDefine.StaminaChargeTime;
				yield return new WaitForEndOfFrame();
			}
			else
			{
				dpPlayer.RestStaminaQueue -- ;
				if (dpPlayer.RestStaminaQueue <= 0)
				{
					dpPlayer.RestStaminaQueue = GameDefine.StaminaChargeTime;
					dpPlayer.Stamina++;
				}
				BroadCastViewMessage("UpdateModeSelectStamina", parameter);
				yield return new WaitForSeconds(1f);
			}
		}
	}

	public void OnClickButtonPrev (GameObject _obj)
	{
		// Wraps below 1 to the last banner, so with two banners, prev from 1 shows 2.
		this.noticeIndex--;
		if (this.noticeIndex < 1)
		{
			this.noticeIndex = this.noticeCount;
		}
		ZZSoundManager.Instance.PlayEffect("3_ui_stone", false, false, 1f);
		BroadCastViewMessage("UpdateNoticeBanner", this.noticeIndex);
	}

	public void OnClickButtonNext (GameObject _obj)
	{
		// Wraps past noticeCount to 1, so with two banners, next from 2 shows 1.
		this.noticeIndex++;
		if (this.noticeIndex > this.noticeCount)
		{
			this.noticeIndex = 1;
		}
		ZZSoundManager.Instance.PlayEffect("3_ui_stone", false, false, 1f);
		BroadCastViewMessage("UpdateNoticeBanner", this.noticeIndex);
	}

	public void OnClickButtonHomepage (GameObject _obj)
	{
		// Each link handler loads the downloaded config asset, parses it as JSON and opens the URL
		// only if its key is present.
		TextAsset text = ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.DownloadedResource.Load("H19_Config") as TextAsset;
		Dictionary<string, object> dicJson = ZZJsonProtocol.ToJsonObject(text.text);
		if (dicJson.ContainsKey("homepageurl"))
		{
			Application.OpenURL((string)dicJson["homepageurl"]);
		}
	}

	public void OnClickButtonCopyright (GameObject _obj)
	{
		TextAsset text = ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.DownloadedResource.Load("H19_Config") as TextAsset;
		Dictionary<string, object> dicJson = ZZJsonProtocol.ToJsonObject(text.text);
		if (dicJson.ContainsKey("copyrighturl"))
		{
			Application.OpenURL((string)dicJson["copyrighturl"]);
		}
	}

	public void OnClickButtonHelp (GameObject _obj)
	{
		TextAsset text = ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.DownloadedResource.Load("H19_Config") as TextAsset;
		Dictionary<string, object> dicJson = ZZJsonProtocol.ToJsonObject(text.text);
		if (dicJson.ContainsKey("helpurl"))
		{
			Application.OpenURL((string)dicJson["helpurl"]);
		}
	}

	public void OnClickBackToTitle (GameObject _obj)
	{
		// The scene load is queued before the loading panel opens.
		LoadSceneWithDelay("UserRegister", 2.0f);

		BroadCastViewMessage("ShowLoadingOpen", new Hashtable());
	}

	public void OnClickEplay(GameObject _obj)
	{
		EPlay.Login(string.Empty);
		EPlay.Show(1);
	}

	/// <summary>
	/// Only opens the SDK exit view; the game quits later through OnClickGameExitConfirm.
	/// </summary>
	public void OnClickGameExit (GameObject _obj)
	{
		NtUniSdk.Unity3d.SdkU3d.ntOpenExitView();
		Debug.Log("exit");
	}

	public void OnClickGameExitConfirm ()
	{
		Debug.Log("OnClickGameExitConfirm");

		Application.Quit();
	}
}
