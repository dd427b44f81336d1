/*
 * Handles app-wide events for a scene. On quit or pause it uploads user info, saves the logout
 * time in PlayerPrefs and logs the logout; on resume it re-initialises both stamina counters. SDK
 * login or logout completion, and exiting after an invalid connection, close the face door and
 * load the UserRegister level 0.8 s later. It also runs the server timeout dialog, the SDK update
 * flag and the shared tutorial state machine, which advances CurrentTutorialSection and triggers
 * gameplay through SendMessage.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using solvoLix.Definition;

using solvoLix.Scene;
using solvoLix.Object;
using solvoLix.Manager;

using Packet.Web;
using solvoLix.Network;
using solvoLix.Network.WebIO;

using solvoLix.AGS;
using solvoLix.Definition.Type;

using ZenvaLorLog;

public class ZZScene_Common : MonoBehaviour
{
    void OnApplicationQuit()
    {
		GameDefine.UploadZenvalorUserInfo();
        // Stored as whole UTC seconds since the Unix epoch, cast to int; for example, 90.7 s after
        // the epoch is stored as 90.
        PlayerPrefs.SetInt("last_logout_time", (int)DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1)).TotalSeconds);
        P1_LogSender.Log_LogoutRole();
        Debug.Log("log out!");
    }

	public void ResponseLogout(ZZWebRequest _req, ZZWebResponse _res)
	{

    }

	void OnCompleteUniSDKLogin()
	{
		// Skips the transition when UserRegister is already the loaded level; a logout always
		// transitions.
		if(Application.loadedLevelName != "UserRegister")
		{ 
			StartCoroutine(OnCompleteUniSDKLoginAnim()); 
		}
	}

    void OnCompleteLogout()
    {
        StartCoroutine(OnCompleteUniSDKLoginAnim());
    }

	IEnumerator OnCompleteUniSDKLoginAnim()
	{
		ZZScene.Instance.BroadCastViewMessage("ShowFaceDoorClose", new Hashtable());
		yield return new WaitForSeconds(0.8f);
		
		Application.LoadLevel("UserRegister");
	}

	void OnApplicationPause(bool _pauseStatus)
	{
		// Pausing does the same logout bookkeeping as quitting. Resuming uploads user info and
		// re-runs both stamina initialisers, but only once IsGameInit is set.
		if(_pauseStatus)
		{
			GameDefine.UploadZenvalorUserInfo();
			PlayerPrefs.SetInt("last_logout_time", (int)DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1)).TotalSeconds);
            P1_LogSender.Log_LogoutRole();
		}
		else
		{
			GameDefine.UploadZenvalorUserInfo();
			if (ZZGlobalSingletonData<ZZDP_Game>.Instance.IsGameInit)
			{
				ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.InitStamina();
				ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.InitBlitzStamina();
			}
		}
	}

	public void OnServerConnectingTimeOut()
	{
		ZZScene.Instance.BroadCastViewMessage("ShowConnectionTimeOutServer", new Hashtable());
	}

	public void OnClickServerConnectingTimeOutOK()
	{
		// Closes the timeout dialog, shows the connecting view again and resends the last request
		// through the net manager.
		ZZScene.Instance.BroadCastViewMessage("HideConnectionTimeOutServer", new Hashtable());
		ZZScene.Instance.BroadCastViewMessage("ShowConnectionServer", new Hashtable());

		ZZNetManager.instance.RetryLastRequest();
	}

	public void OnClickServerConnectingInvaildExit(GameObject _obj)
	{
		// Hides the timeout dialog, then returns to UserRegister through the door-close
		// transition.
		ZZScene.Instance.BroadCastViewMessage("HideConnectionTimeOutServer", new Hashtable());
		StartCoroutine(OnCompleteServerConnectingInvaildExit());
	}

	IEnumerator OnCompleteServerConnectingInvaildExit()
	{
		ZZScene.Instance.BroadCastViewMessage("ShowFaceDoorClose", new Hashtable());
		yield return new WaitForSeconds(0.8f);

		Application.LoadLevel("UserRegister");
	}

	public void OnCompleteIsDarenUpdated(bool _isUpdated)
	{
		ZZGlobalSingletonData<ZZDP_Game>.Instance.IsNewMassageUpdated = _isUpdated;
		// Broadcasts the bool itself as the message parameter rather than a Hashtable.
		ZZScene.Instance.BroadCastViewMessage("ShowNewMessageSDK", _isUpdated);
	}

    public void OnClickTutorialNext()
    {
        ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;

        // Advances to the next page of the current tutorial section and redraws the panel with
        // ShowNoAnimation set to true.
        dpGame.CurrentTutorialSectionCount ++;
        ZZSoundManager.Instance.PlayEffect("3_ui_stone", false, false, 1.0f);

        Hashtable param = new Hashtable();
        param.Add("ShowNoAnimation", true);
        ZZScene.Instance.BroadCastViewMessage("UpdateTutorialPanel", param);
    }

    /// <summary>
    /// Only the first branch whose section matches runs, so a section set by one branch is not
    /// handled again in the same call. For example, BlitzInstantFever becomes BlitzInstantFeverEnd
    /// and waits for the next click. Stage and Blitz branches depend on their Saw flags, but the
    /// per-stage-type tutorials do not. Each of those sets a PlayerPrefs key of the same name to 1
    /// and resumes play via RestartTime. The sound and TutorialCleanUp follow every call, even when
    /// no branch matched.
    /// </summary>
    public void OnClickTutorialEnd()
    {
        ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;

        if (!dpGame.SawTutorialStage && dpGame.CurrentTutorialSection.Equals("StagePlay"))
        {
            dpGame.CurrentTutorialSection = "StageClear";
            dpGame.CurrentTutorialSectionCount = 1;
        }
        else if (!dpGame.SawTutorialStage && dpGame.CurrentTutorialSection.Equals("StageItemPlay"))
        {
            dpGame.CurrentTutorialSection = "StageClearSecond";
            dpGame.CurrentTutorialSectionCount = 1;
        }
        else if (!dpGame.SawTutorialStage && dpGame.CurrentTutorialSection.Equals("StageTutorialEnd"))
        {
            // Finishing the stage tutorial marks it seen, clears the section to empty with count
            // -1, and persists the tutorial data.
            dpGame.SawTutorialStage = true;
            dpGame.CurrentTutorialSection = string.Empty;
            dpGame.CurrentTutorialSectionCount = -1;
            dpGame.StoreTutorialData();
        }
        else if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("BlitzPlay"))
        {
            dpGame.CurrentTutorialSection = "BlitzInstantFever";
            dpGame.CurrentTutorialSectionCount = 1;
        }
        else if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("BlitzInstantFever"))
        {
            dpGame.CurrentTutorialSection = "BlitzInstantFeverEnd";
            dpGame.CurrentTutorialSectionCount = 1;
            // Forces a fever with pet 0. Tiles come from ProcessFeverExplodeSame using the stored
            // tutorial tile type and point, and the enemy auto-attack uses the tile count. The
            // same table is reused, so ShowBlitzFeverExplode receives both petIndex and
            // removeTiles.
            Hashtable param = new Hashtable();
            param.Add("petIndex", 0);
            ZZScene.Instance.BroadCastViewMessage("ShowUseFeverSkillInstant", param);

            List<Point2D> tiles = dpGame.GetCurrentStage().Tiles.ProcessFeverExplodeSame(dpGame.TempTutorialTileType, dpGame.TempTutorialPoint);
            Hashtable enemyParameter = dpGame.BlitzStage.ProcessEnemyAutoAttack(tiles.Count);
            ZZScene.Instance.BroadCastViewMessage("ShowExtraAttack", enemyParameter);

            param.Add("removeTiles", tiles);
            ZZScene.Instance.BroadCastViewMessage("ShowBlitzFeverExplode", param);

            // The mask goes on at once and the next panel appears 2 s later, after TutorialCleanUp
            // at the end of this method has cleared the current panel.
            StartCoroutine(StartTutorial(2.0f));
        }
        else if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("BlitzPlayCharacterChange"))
        {
            dpGame.CurrentTutorialSection = "BlitzFeverMode";
            dpGame.CurrentTutorialSectionCount = 1;
        }
        else if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("BlitzFeverMode"))
        {
            dpGame.CurrentTutorialSection = "BlitzFeverModeEnd";
            dpGame.CurrentTutorialSectionCount = 1;

            // SendMessage calls the named method on every component of this GameObject that has
            // it.
            SendMessage("ProcessFeverSkillFreeMatch");
        }
        else if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("BlitzInstantFeverEnd"))
        {
            dpGame.CurrentTutorialSection = "BlitzPlayLevelUp";
            dpGame.CurrentTutorialSectionCount = 1;
            ZZScene.Instance.BroadCastViewMessage("EnableTutorialMask", new Hashtable());
            SendMessage("ProcessGameOver");
        }
        else if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("BlitzEnd"))
        {
            dpGame.CurrentTutorialSection = string.Empty;
            dpGame.CurrentTutorialSectionCount = -1;
            dpGame.SawTutorialBlitz = true;
            // Ending the Blitz tutorial resets player data and restores party members from the
            // login packet before the tutorial state is saved.
            dpGame.Player.InitPlayerData();
            dpGame.Player.UpdatePartyMemberFromServer(ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.LoginPacket.partyMembers);
            dpGame.StoreTutorialData();
            ZZScene.Instance.BroadCastViewMessage("EnableTutorialMask", new Hashtable());
            ZZScene.Instance.BroadCastViewMessage("ShowFaceDoorClose", new Hashtable());
        }
        else if (dpGame.CurrentTutorialSection.Equals("StageTimedModeTutorial"))
        {
            dpGame.CurrentTutorialSection = string.Empty;
            dpGame.CurrentTutorialSectionCount = -1;
            PlayerPrefs.SetInt("StageTimedModeTutorial", 1);
            Debug.Log("tutorial : clear StageTimedModeTutorial");

            SendMessage("RestartTime");
        }
        else if (dpGame.CurrentTutorialSection.Equals("StageWallTutorial"))
        {
            dpGame.CurrentTutorialSection = string.Empty;
            dpGame.CurrentTutorialSectionCount = -1;
            PlayerPrefs.SetInt("StageWallTutorial", 1);
            Debug.Log("tutorial : clear StageWallTutorial");
            SendMessage("RestartTime");
        }
        else if (dpGame.CurrentTutorialSection.Equals("StageXenocideKeyTutorial"))
        {
            dpGame.CurrentTutorialSection = string.Empty;
            dpGame.CurrentTutorialSectionCount = -1;
            PlayerPrefs.SetInt("StageXenocideKeyTutorial", 1);
            Debug.Log("tutorial : clear StageXenocideKeyTutorial");
            SendMessage("RestartTime");
        }
        else if (dpGame.CurrentTutorialSection.Equals("StageBoundaryTutorial"))
        {
            dpGame.CurrentTutorialSection = string.Empty;
            dpGame.CurrentTutorialSectionCount = -1;
            PlayerPrefs.SetInt("StageBoundaryTutorial", 1);
            Debug.Log("tutorial : clear StageBoundaryTutorial");
            SendMessage("RestartTime");
        }
        else if (dpGame.CurrentTutorialSection.Equals("StageVanishTutorial"))
        {
            dpGame.CurrentTutorialSection = string.Empty;
            dpGame.CurrentTutorialSectionCount = -1;
            PlayerPrefs.SetInt("StageVanishTutorial", 1);
            Debug.Log("tutorial : clear StageVanishTutorial");
            SendMessage("RestartTime");
        }
        else if (dpGame.CurrentTutorialSection.Equals("StageSecretTutorial"))
        {
            dpGame.CurrentTutorialSection = string.Empty;
            dpGame.CurrentTutorialSectionCount = -1;
            PlayerPrefs.SetInt("StageSecretTutorial", 1);
            Debug.Log("tutorial : clear StageSecretTutorial");
            SendMessage("RestartTime");
        }

        ZZSoundManager.Instance.PlayEffect("3_ui_stone", false, false, 1.0f);

        ZZScene.Instance.BroadCastViewMessage("TutorialCleanUp", new Hashtable());
    }

    /// <summary>
    /// Enables the mask at once while the Blitz tutorial is unseen, then waits _delay seconds. Only
    /// the BlitzInstantFeverEnd section gets a panel; any other section, or an already-seen
    /// tutorial, gets TutorialCleanUp.
    /// </summary>
    IEnumerator StartTutorial(float _delay)
    {
        if (!ZZGlobalSingletonData<ZZDP_Game>.Instance.SawTutorialBlitz)
        {
            ZZScene.Instance.BroadCastViewMessage("EnableTutorialMask", new Hashtable());
        }
        yield return new WaitForSeconds(_delay);

        ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
        Hashtable param = new Hashtable();
        if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("BlitzInstantFeverEnd"))
        {
            ZZScene.Instance.BroadCastViewMessage("UpdateTutorialPanel", param);
        }
        else
        {
            ZZScene.Instance.BroadCastViewMessage("TutorialCleanUp", new Hashtable());
        }

    }
}
