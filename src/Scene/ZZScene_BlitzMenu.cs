/*
 * Drives the Blitz menu scene. On start it resets game data for Blitz and sends the first view
 * messages for the menu, rank, stamina and transition. It also starts a once-per-second stamina
 * regeneration ticker and a delayed tutorial step. Pressing ready spends one stamina locally,
 * plays the entry and door-close animations, then posts an enter request. The reply replaces local
 * stamina with the server's values and loads the Blitz scene unless a Blitz tutorial section is
 * active. The ranking buttons flip between the season and tier lists, and the tier list is fetched
 * only while its cached copy is null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using solvoLix.Definition;

using solvoLix.Scene;
using solvoLix.Manager;
using solvoLix.Object;

using Packet.Web;
using solvoLix.Network;
using solvoLix.Network.WebIO;

using solvoLix.AGS;
using solvoLix.Definition.Type;

public class ZZScene_BlitzMenu : ZZScene
{
    /// <summary>
    /// Which ranking list is shown: false for the season list, which is the starting state, and
    /// true for the tier list. Every next or prev click flips it.
    /// </summary>
    bool isTireRanking = false;

	// Use this for initialization
	void Start () 
    {
        //play sound
        ZZSoundManager.Instance.PlayBGM("ui_v1", true, 1.0f, 1.0f);

        //initialize game data
        ZZGlobalSingletonData<ZZDP_Game>.Instance.Init();
        // Ordered after Init() so the stamina setup and the FeverPetIndex value of -1 are applied
        // to the freshly initialised game data.
        ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.InitBlitzStamina();
        ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.FeverPetIndex = -1;

        // Marks the session as Blitz rather than stage mode; ProcessStartBlitzGame sets this again
        // right after ProcessStageInit.
        ZZGlobalSingletonData<ZZDP_Game>.Instance.IsStageMode = false;

        //create view message
        Hashtable parameter = new Hashtable();

        //transit and setting view
        BroadCastViewMessage("InitBlitzMenu", parameter);
        // The rank list and stamina display are filled right after the menu is initialised, and
        // all these messages share the same empty parameter table.
        BroadCastViewMessage("ShowBlitzMenuRank", parameter);

        BroadCastViewMessage("UpdateRankList", parameter);

        BroadCastViewMessage("UpdateBlitzStamina", parameter);

        // Returning from the mode-select scene closes the loading screen; any other origin plays
        // the face-door opening transition instead.
        if (ZZGlobalSingletonData<ZZDP_Game>.Instance.IsPrevModeSelectScene)
        {
            BroadCastViewMessage("ShowLoadingClose", parameter);
        }
        else
        {
            BroadCastViewMessage("ShowFaceDoorOpen", parameter);
        }
        // The stamina ticker runs for the scene's lifetime because its loop never exits.
        StartCoroutine(UpdateStaminaView());

        // Any tierRewardID other than -1 shows the season tier-change view on entry.
        if(ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.SeasonRewardInfo.tierRewardID != -1)
        {
            BroadCastViewMessage("ShowSeasonTierChange", new Hashtable());
        }

        // The tutorial step runs after a 0.8 s delay; see StartTutorial.
        StartCoroutine(StartTutorial(0.8f));


        // Registers this scene's name as the SDK callback module, then issues the ntIsDarenUpdated
        // query.
        NtUniSdk.Unity3d.SdkU3d.setCallbackModule("Scene_BlitzMenu");
        NtUniSdk.Unity3d.SdkU3d.ntIsDarenUpdated();
	}

    /// <summary>
    /// While the Blitz tutorial is unseen, enables the tutorial mask at once, then waits _delay
    /// seconds. If the current section is one of the six menu-side sections, it shows the tutorial
    /// panel. Otherwise, including when the tutorial was already seen, it broadcasts
    /// TutorialCleanUp. The section is read after the wait, so changes made during the delay take
    /// effect.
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
        if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("BlitzStart"))
        {
            BroadCastViewMessage("UpdateTutorialPanel", param);
        }
        else if(!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("BlitzMenuClick"))
        {
            BroadCastViewMessage("UpdateTutorialPanel", param);
        }
        else if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("BlitzCharacterMenuEnter"))
        {
            BroadCastViewMessage("UpdateTutorialPanel", param);
        }
        else if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("BlitzFriendEnter"))
        {
            BroadCastViewMessage("UpdateTutorialPanel", param);
        }
        else if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("BlitzCharacterCombineMenu"))
        {
            BroadCastViewMessage("UpdateTutorialPanel", param);
        }
        else if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("BlitzEnd"))
        {
            BroadCastViewMessage("UpdateTutorialPanel", param);
        }
        else
        {
            ZZScene.Instance.BroadCastViewMessage("TutorialCleanUp", new Hashtable());
        }

    }

    /// <summary>
    /// Spends one Blitz stamina locally and starts the entry sequence; the server's enter reply
    /// later overwrites this local value.
    /// </summary>
    void ProcessStartBlitzGame()
    {
        ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
        dpGame.ProcessStageInit();
        dpGame.IsStageMode = false;

        dpGame.BlitzStage.LoadCurrentBlitzStage();
        dpGame.BlitzStage.Rule = StageRule.Rule_Basic;

        ZZDP_Player dpPlayer = dpGame.Player;

        dpPlayer.BlitzStamina--;

        // Starts the recharge countdown only when none is running and stamina is now below max.
        // Example: with max 5, stamina drops from 5 to 4 with the queue at 0, so the queue is set
        // to StaminaChargeTime and UpdateStaminaView starts counting it down.
        if (dpPlayer.BlitzRestStaminaQueue <= 0 && dpPlayer.BlitzMaxStamina > dpPlayer.BlitzStamina)
        {
            dpPlayer.BlitzRestStaminaQueue = GameDefine.StaminaChargeTime;
        }


        BroadCastViewMessage("UpdateBlitzStamina", new Hashtable());

        //ShowBlitzApearence
        StartCoroutine(ShowBlitzEnterAnim());
        ZZSoundManager.Instance.PlayEffect("14_ui_energy", false, false, 1.0f);
    }

    /// <summary>
    /// Outside the BlitzPlay tutorial section it shows the Blitz entry animation and waits 1.5 s;
    /// inside that section it waits only 0.5 s. The door then closes over 0.8 s, so the enter
    /// request goes out 2.3 s or 1.3 s after the click.
    /// </summary>
    public IEnumerator ShowBlitzEnterAnim()
    {
        ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
        Hashtable parameter = new Hashtable();

        if(dpGame.CurrentTutorialSection != "BlitzPlay")
        {
            BroadCastViewMessage("ShowBlitzEnter", parameter);
            yield return new WaitForSeconds(1.5f);
        }
        else
        {
            yield return new WaitForSeconds(0.5f);
        }

        BroadCastViewMessage("ShowFaceDoorClose", parameter);
        yield return new WaitForSeconds(0.8f);

        RequestBlitzEnter();
    }

    /// <summary>
    /// When the ready button is the current tutorial step, it advances the tutorial: BlitzStart
    /// moves to BlitzPlay and BlitzFriendConfirm to BlitzPlayCharacterChange, each at count 1.
    /// ResponseBlitzEnter checks for these two target sections and stores progress instead of
    /// loading the scene.
    /// </summary>
    public void OnClickBlitzReady(GameObject _obj)
    {
        ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
        if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("BlitzStart"))
        {
            dpGame.CurrentTutorialSection = "BlitzPlay";
            dpGame.CurrentTutorialSectionCount = 1;
            BroadCastViewMessage("TutorialCleanUp", new Hashtable());
        }
        else if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("BlitzFriendConfirm"))
        {
            dpGame.CurrentTutorialSection = "BlitzPlayCharacterChange";
            dpGame.CurrentTutorialSectionCount = 1;
            ZZScene.Instance.BroadCastViewMessage("TutorialCleanUp", new Hashtable());
        }
        ProcessStartBlitzGame();

        ZZSoundManager.Instance.PlayEffect("1_ui_start", true, false, 1.0f);
    }

    /// <summary>
    /// Builds the enter packet from the account id. When a friend is selected it adds that friend's
    /// uid and follow flag; otherwise those fields keep their defaults. The packet is posted as
    /// JSON with a 5 s timeout and answered by ResponseBlitzEnter.
    /// </summary>
    void RequestBlitzEnter()
    {
        REQ_INFINITE_ENTER packet = new REQ_INFINITE_ENTER();
        packet.uid = GameDefine.GetAID();

        if (ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.SelectedFriend != null)
        {
            packet.follow = ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.SelectedFriend.FriendData.uid;
            packet.isFriend = ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.SelectedFriend.IsFollow;
        }

        string postData = ZZJsonProtocol.ToString(packet);
        ZZNetManager.instance.Request(postData,
                                      packet.RestApiString(),
                                      ResponseBlitzEnter,
                                      5.0f, 
                                      true);
    }

    /// <summary>
    /// Acts only when the transport succeeded; a failed response changes nothing here. Result 200
    /// syncs stamina from the server, and every other result shows the invalid-connection view.
    /// </summary>
    void ResponseBlitzEnter(ZZWebRequest _req, ZZWebResponse _res)
    {
        if (_res.success)
        {
            ACK_INFINITE_ENTER packet = ZZJsonProtocol.ToObject<ACK_INFINITE_ENTER>(_res._txt);

            int result = packet.result;
            switch (result)
            {
                case 200:
                    {
                        ZZDP_Player dpPlayer = ZZGlobalSingletonData<ZZDP_Game>.Instance.Player;
                        // infiniteStaminaTime is read as milliseconds since the Unix epoch with
                        // local kind; for example, 86400000 gives one day after the epoch.
                        dpPlayer.BlitzLastStaminaTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Local).AddMilliseconds(packet.infiniteStaminaTime);
                        // Both the server and local stamina take the server's value, replacing the
                        // local decrement made in ProcessStartBlitzGame.
                        dpPlayer.ServerBlitzStamina = dpPlayer.BlitzStamina = packet.infiniteStamina;

                        // Only when max stamina is at least 4 do ServerTime and StartGameTime
                        // move, to the last stamina time and to now, before InitBlitzStamina runs.
                        if(dpPlayer.BlitzMaxStamina >= 4)
                        {
                            dpPlayer.ServerTime = dpPlayer.BlitzLastStaminaTime;
                            dpPlayer.StartGameTime = System.DateTime.Now;
                        }

                        dpPlayer.InitBlitzStamina();

                        
                        ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
                        // In the two tutorial sections set by OnClickBlitzReady, tutorial progress
                        // is stored and the Blitz scene is not loaded from here; otherwise the
                        // scene loads with no delay.
                        if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("BlitzPlay"))
                        {
                            dpGame.StoreTutorialData();
                        }
                        else if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("BlitzPlayCharacterChange"))
                        {
                            dpGame.StoreTutorialData();
                        }
                        else
                        {
                            LoadSceneWithDelay("Blitz", 0.0f);
                        }

                        Debug.Log("blitz enter s\u200Bucceed");
                    }
                    break;

                case 401:
                    {
                        ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
                        Debug.Log("blitz enter fail");
                    }
                    break;
                default:
                    {
                        ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
                        Debug.Log("unhandle level up");
                    }
                    break;
            }
        }
    }

    public void OnClickBlitzReadyClose(GameObject _obj)
    {
        BroadCastViewMessage("HideBlitzReady", new Hashtable());

        ZZSoundManager.Instance.PlayEffect("3_ui_stone", false, false, 1.0f);
    }

    /// <summary>
    /// While stamina is below max, this decrements BlitzRestStaminaQueue once per second. When the
    /// queue reaches 0 or less, it refills to StaminaChargeTime, one stamina is added and the view
    /// refreshes. At or above max it idles frame by frame without touching the queue. Example: with
    /// queue 2 and stamina 3 of 5, the queue is 1 after 1 s; after 2 s it reaches 0, resets, and
    /// stamina becomes 4.
    /// </summary>
    IEnumerator UpdateStaminaView()
    {
        // The player object is captured once, so every tick updates this same instance.
        ZZDP_Player dpPlayer = ZZGlobalSingletonData<ZZDP_Game>.Instance.Player;
        Hashtable parameter = new Hashtable();
        
        while (true)
        {
            if(dpPlayer.BlitzStamina >= dpPlayer.BlitzMaxStamina)
            {
                yield return new WaitForEndOfFrame();
                continue;
            }

            dpPlayer.BlitzRestStaminaQueue -- ;
            if(dpPlayer.BlitzRestStaminaQueue <= 0)
            {
                dpPlayer.BlitzRestStaminaQueue = GameDefine.StaminaChargeTime;
                dpPlayer.BlitzStamina++;
            }

            BroadCastViewMessage("UpdateBlitzStamina", parameter);

            yield return new WaitForSeconds(1.0f);
        }
    }

    /// <summary>
    /// Pages through a three-page tutorial kept in PlayerPrefs under blitzTutorial: page 1 shows
    /// page 2 and page 2 shows page 3. Page 3, or any other value, hides it; a missing key reads as
    /// 0 and also hides it. Hiding from page 3 leaves the stored value at 3.
    /// </summary>
    public void OnClickTutorialNext(GameObject _obj)
    {
        int nowTutorialpage = PlayerPrefs.GetInt("blitzTutorial");
        switch (nowTutorialpage)
        {
            case 1:
                PlayerPrefs.SetInt("blitzTutorial", 2);
                BroadCastViewMessage("ShowTutorial2", new Hashtable());
                break;
            case 2:
                PlayerPrefs.SetInt("blitzTutorial", 3);
                BroadCastViewMessage("ShowTutorial3", new Hashtable());
                break;
            case 3:
                BroadCastViewMessage("HideTutorial", new Hashtable());
                break;

            default:
                BroadCastViewMessage("HideTutorial", new Hashtable());
                break;
        }
    }

    /// <summary>
    /// Next and previous both just toggle, because there are only two ranking lists.
    /// </summary>
    public void OnClickButtonNextRanking(GameObject _obj)
    {
        UpdateToggleBlitzRanking();
    }

    public void OnClickButtonPrevRanking(GameObject _obj)
    {
        UpdateToggleBlitzRanking();
    }

    /// <summary>
    /// The tier list is requested only while InfinityTireRanking is null; once a reply has been
    /// cached, later toggles redraw from it.
    /// </summary>
    void UpdateToggleBlitzRanking()
    {
        isTireRanking = !isTireRanking;

        if(isTireRanking)
        {
            if(ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.InfinityTireRanking == null)
            {
                RequestInfinityRankingTire();
            }
            else
            {
                BroadCastViewMessage("UpdateBlitzTireRankingList", new Hashtable());
            }
        }
        else
        {
            BroadCastViewMessage("UpdateBlitzSeasonRankingList", new Hashtable());
        }
    }

    /// <summary>
    /// Asks for 20 tier-ranking entries at tier 0. The offset is the player's tierRanking, or 0
    /// when that is -1. The connecting view is shown while the reply is pending.
    /// </summary>
    void RequestInfinityRankingTire()
    {
        REQ_INFINITE_RANKING packet = new REQ_INFINITE_RANKING();
        packet.uid = GameDefine.GetAID();
        packet.tier = 0;

        if (ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.InfinityLobby.tierRanking != -1)
        {
            packet.offset = ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.InfinityLobby.tierRanking;
        }
        else
        {
            packet.offset = 0;
        }
        packet.count = 20;

        string postData = ZZJsonProtocol.ToString(packet);
        ZZNetManager.instance.Request(postData,
                                      packet.RestApiString(),
                                      ResponseBlitzRankingTire,
                                      5.0f,
                                      true);

        ZZScene.Instance.BroadCastViewMessage("ShowConnectionServer", new Hashtable());
    }

    /// <summary>
    /// On result 200 it caches the packet so later toggles skip the request, then redraws the tier
    /// list and hides the connecting view. Other results show the invalid-connection view and leave
    /// the cache null.
    /// </summary>
    void ResponseBlitzRankingTire(ZZWebRequest _req, ZZWebResponse _res)
    {
        if (_res.success)
        {
            ACK_INFINITE_RANKING packet = ZZJsonProtocol.ToObject<ACK_INFINITE_RANKING>(_res._txt);

            int result = packet.result;
            switch (result)
            {
                case 200:
                    {
                        ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.InfinityTireRanking = packet;

                        Hashtable parameter = new Hashtable();
                        BroadCastViewMessage("UpdateBlitzTireRankingList", parameter);

                        ZZScene.Instance.BroadCastViewMessage("HideConnectionServer", parameter);
                        Debug.Log("ResponseBlitzRankingTire s\u200Bucceed");
                    }
                    break;

                case 401:
                    {
                        ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
                        Debug.Log("ResponseBlitzRankingTire fail");
                    }
                    break;
                default:
                    {
                        ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
                        Debug.Log("unhandle ResponseBlitzRankingTire");
                    }
                    break;
            }
        }
    }
}
