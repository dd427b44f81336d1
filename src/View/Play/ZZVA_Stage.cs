/*
 * Coordinates the stage screen by turning game-flow messages into calls on the stage's child
 * panels in vrpDict and on a theme background it creates. MessageInformations maps message names
 * to handlers, several under a different name, such as GameOver to ShowGameOverAni and both
 * ShowGameInit and ShowGameObjective to ShowGameInit. ShowGameInit has to run before the start and
 * clear handlers because it creates currentThemeBG, which they message. Timed sequences use
 * SendMessage extension overloads that take a delay in seconds and run them with StartCoroutine.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using System.Collections;
using solvoLix.View;
using solvoLix.Definition.Type;
using solvoLix.Tools.Extensions;

public class ZZVA_Stage : ZZViewAnimation
{
    //Theme BG 저장.
    GameObject currentThemeBG = null;

    #region MessageInformations
    public override List<ViewReceiverMessageInformation> MessageInformations
    {
        get
        {
            // Filled once while empty; the first string is the incoming message name and the
            // second the method invoked here.
            if(messageInformations.Count <= 0)
            {
                messageInformations.Add(new ViewReceiverMessageInformation("GameReady", "GameReady"));
                messageInformations.Add(new ViewReceiverMessageInformation("GameOver", "ShowGameOverAni"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowGameOverNoContinue", "ShowGameOverNoContinue"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowStageClear", "ShowStageClearAni"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowGameResult", "ShowGameResultAni"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowPetSkillTimeUp", "ShowPetSkillTimeUp"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowPetSkillBomb", "ShowPetSkillBomb"));
                 
                messageInformations.Add(new ViewReceiverMessageInformation("ShowFeverSkillBombAll", "ShowFeverSkillBombAll"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowFeverSkillFever", "ShowFeverSkillFever"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowFeverSkillFeverEnd", "ShowFeverSkillFeverEnd"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowFeverSkillPairUp", "ShowFeverSkillPairUp"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowFeverSkillPairUpEnd", "ShowFeverSkillPairUpEnd"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowFeverSkillPetTile", "ShowFeverSkillPetTile"));
                 
                messageInformations.Add(new ViewReceiverMessageInformation("GameStart", "ShowGameStartAni"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowGameInit", "ShowGameInit"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowGameObjective", "ShowGameInit"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowGameContinue", "ShowGameContinue"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowGameShuffleContinue", "ShowGameShuffleContinue"));
                messageInformations.Add(new ViewReceiverMessageInformation("UpdateStageContinue", "UpdateStageContinue"));
            }
            return messageInformations;
        }
    }
    #endregion // MessageInformations

	//--------------------------------------------------------------
    // 펑션
    //--------------------------------------------------------------

    #region Callback
    public void ShowGameInit(Hashtable _parameter)
    {
        int themeIndex = ZZGlobalSingletonData<ZZDP_Game>.Instance.GetCurrentStage().ThemeIndex;

        // The theme index is padded to two digits, so theme 4 loads Panel - BG_Theme04; if no such
        // prefab is found in Resources, the theme 01 background is used instead.
        GameObject bg = Resources.Load<GameObject>("Panel - BG_Theme" + themeIndex.ToString("00"));
        if(bg == null)
        {
            bg = Resources.Load<GameObject>("Panel - BG_Theme01");
        }

        // Each call instantiates a new copy, and the field then refers to the newest one.
        currentThemeBG = UnityEngine.GameObject.Instantiate(bg) as GameObject;

        // The copy is placed under the BG layer at zero local offset before ShowBGInit is sent, so
        // it initializes in its final place.
        Transform parent = guiObjects["Layer - BG"].transform;
        currentThemeBG.transform.parent = parent;
        currentThemeBG.transform.localPosition = Vector3.zero;

        currentThemeBG.SendMessage("ShowBGInit", _parameter);
    }

	#region Game
	public void ShowGameStartAni(Hashtable _parameter)
	{
        // The top bar and tiles are initialized at once, before any delayed step is scheduled.
        vrpDict["Anchor - Top UI_Stage"].SendMessage("InitStageGUI", _parameter);
        vrpDict["Panel - Tiles"].SendMessage("InitTiles", _parameter);

        // The center start animation begins with no delay, while the background, tiles and top bar
        // start 2.6 seconds later, after the start sequence has had that time to play.
        StartCoroutine(vrpDict["Anchor - Center UI_Stage"].gameObject.SendMessage("ShowGameStart", _parameter, _delay: 0f));
        StartCoroutine(currentThemeBG.SendMessage("ShowBG", _parameter, 2.6f));
        StartCoroutine(vrpDict["Panel - Tiles"].gameObject.SendMessage("ShowTiles", _parameter, 2.6f));
        StartCoroutine(vrpDict["Anchor - Top UI_Stage"].gameObject.SendMessage("ShowGameStart", _parameter, 2.6f));
		
	}
    public void ShowGameOverAni(Hashtable _parameter)
    {
        // The continue panel is activated before it is told to show, and DontRequireReceiver lets
        // the message go unhandled without a Unity error; ShowGameOverNoContinue uses the same
        // panel with a different method.
        vrpDict["Panel - GameContinue"].gameObject.SetActive(true);
        vrpDict["Panel - GameContinue"].SendMessage("ShowStageGameOver", _parameter, UnityEngine.SendMessageOptions.DontRequireReceiver);
    }

    public void ShowGameOverNoContinue(Hashtable _parameter)
    {
        vrpDict["Panel - GameContinue"].gameObject.SetActive(true);
        vrpDict["Panel - GameContinue"].SendMessage("ShowStageGameOverNoContinue", _parameter, UnityEngine.SendMessageOptions.DontRequireReceiver);
    }

    public void ShowGameContinue(Hashtable _parameter)
    {
        // This and ShowGameShuffleContinue only pass the parameters on to the center UI.
        vrpDict["Anchor - Center UI_Stage"].SendMessage("ShowGameContinue", _parameter, UnityEngine.SendMessageOptions.DontRequireReceiver);
    }

    public void ShowGameShuffleContinue(Hashtable _parameter)
    {
        vrpDict["Anchor - Center UI_Stage"].SendMessage("ShowGameShuffleContinue", _parameter, UnityEngine.SendMessageOptions.DontRequireReceiver);
    }

    public void ShowStageClearAni(Hashtable _parameter)
    {
        // Input is blocked, the top bar receives ShowGameOver and the background StopBGMove at
        // once; the clear background follows after 0.5 seconds and the background's ShowGameOver
        // after 1 second.
        vrpDict["Anchor - Center UI_Stage"].SendMessage("ShowInputBlock", _parameter);
        vrpDict["Anchor - Top UI_Stage"].SendMessage("ShowGameOver", _parameter);
        currentThemeBG.SendMessage("StopBGMove", _parameter);
        StartCoroutine(currentThemeBG.SendMessage("ShowGameClearBG", _parameter, 0.5f, UnityEngine.SendMessageOptions.DontRequireReceiver));
        StartCoroutine(currentThemeBG.SendMessage("ShowGameOver", _parameter, 1, UnityEngine.SendMessageOptions.DontRequireReceiver));
    }

    public void ShowGameResultAni(Hashtable _parameter)
    {
		#region Show GameResult
		// The result sequence is started by name as a coroutine on the center UI component itself,
		// so it runs on that object rather than on this one.
		vrpDict["Anchor - Center UI_Stage"].StartCoroutine("ShowGameResult", _parameter);
		#endregion // Show GameResult
    }

    public void ShowDoorCloseAni()
    {
        // Not listed in MessageInformations, so it is only reached by a direct call; it plays the
        // Move_DoorClose clip on the center UI's GameStart panel through its legacy Animation
        // component.
        vrpDict["Anchor - Center UI_Stage"].guiObjects["Panel - GameStart"].animation.Play("Move_DoorClose");
    }

	#endregion // Game

    #region Continue
    public void UpdateStageContinue(Hashtable _parameter)
    {
        // Hides the continue prompt in the center UI, then lets the top bar apply the continue
        // with the same parameters.
        vrpDict["Anchor - Center UI_Stage"].SendMessage("HideGameContinue", _parameter);
        vrpDict["Anchor - Top UI_Stage"].SendMessage("UpdateStageContinue", _parameter);
    }
    #endregion // Continue

    #endregion // Callback
}
