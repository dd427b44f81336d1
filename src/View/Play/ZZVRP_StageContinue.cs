/*
 * Shows the time-over, continue and game-over screens of a stage. ShowStageContinue plays a
 * time-over animation and then opens the continue offer, while ShowStageShuffleContinue switches
 * the same panel to a shuffle offer; both show the GameDefine cash price. The game-over handlers
 * hide those panels, play an animation and, after a fixed delay, send OnClickStageGameOverHome to
 * the scene along with this object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using solvoLix.Manager;
using solvoLix.Utility;
using JsonFx.Json;
using solvoLix.Core;
using solvoLix.Scene;
using solvoLix.View;
using solvoLix.GUI;
using Holoville.HOTween;
using solvoLix.Definition.Type;
using SPipe;

public class ZZVRP_StageContinue : ZZViewReceiverPanel
{
	/// <summary>
	/// Returns the list as it stands and adds nothing, even when it is empty.
	/// </summary>
	public override List<ViewReceiverMessageInformation> MessageInformations{
		get{
			if(messageInformations.Count <= 0){
                
			}
			return messageInformations;
		}
	}

    public void ShowStageGameOver(Hashtable _parameter)
    {
        bool isGameOver = (bool)_parameter["isGameOver"];
        // Does nothing when "isGameOver" is false; the value must be a bool or the cast throws.
        if (isGameOver)
        {
            ZZSoundManager.Instance.PlayEffect("30_ui_over", true, false, 1.0f);
            guiObjects["Skel - TimeOver"].SetActive(false);
            guiObjects["Panel - GameContinueInfo"].SetActive(false);       

            guiObjects["Skel - GameOver_Continue"].SetActive(true);
            guiObjects["Skel - GameOver_Icon"].SetActive(true);
            skelAnimators["Skel - GameOver_Continue"].Play("Appear", false, 1.0f);

            StartCoroutine(ShowStageGameOverAnim(2.0f));
        }
    }

	public void ShowStageGameOverNoContinue(Hashtable _parameter){
		ZZSoundManager.Instance.PlayEffect("30_ui_over", true, false, 1.0f);
        guiObjects["Skel - TimeOver"].SetActive(false);

        guiObjects["Panel - GameContinueInfo"].SetActive(false);
        guiObjects["Skel - GameOver"].SetActive(true);
        skelAnimators["Skel - GameOver"].Play("Appear", false, 1.0f);
		
		StartCoroutine(ShowStageGameOverAnim(3.3f));
	}

	IEnumerator ShowStageGameOverAnim(float _time){
		yield return new UnityEngine.WaitForSeconds(_time);
		// Passes this panel's GameObject along with the home request.
		ZZScene.Instance.SendMessage("OnClickStageGameOverHome", this.gameObject);
	}

	public void ShowStageContinue(Hashtable _parameter){
        StartCoroutine(ShowStageContinueAnim(_parameter));
	}

    IEnumerator ShowStageContinueAnim(Hashtable _parameter)
    {
        ZZSoundManager.Instance.PlayEffect("29_vo_timeover", true, false, 1.0f);
        guiObjects["Skel - TimeOver"].SetActive(true);
        skelAnimators["Skel - TimeOver"].Play("Appear", false, 1.0f);

        // Lets the time-over animation play before it slides to y 200 in 0.3 s; the second wait
        // holds back the offer until that slide ends.
        yield return new UnityEngine.WaitForSeconds(3.3f);
        HOTween.To(guiObjects["Skel - TimeOver"].transform, 0.3f, "localPosition", new UnityEngine.Vector3(0, 200, 0));

        yield return new UnityEngine.WaitForSeconds(0.3f);
        guiObjects["Panel - GameContinueInfo"].SetActive(true);
        ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
        ZZDP_Stage dpStage = dpGame.GetCurrentStage();

        guiObjects["Panel - Continue"].SetActive(true);
        guiObjects["Panel - Shuffle"].SetActive(false);

        int consumeCash = GameDefine.ContinueCosumeCash;
        float increaseTime = GameDefine.ContinueIncreaseTime;
        float increaseCount = GameDefine.ContinueIncreaseCount;

        bool isCountMode = dpStage.IsInCountMode();
        // Count-mode stages offer extra moves instead of extra time, so the text and icon follow
        // the mode, and the localized format string gets the amount as its single argument.
        if (isCountMode)
        {
            labels["Label - Description"].Text = string.Format(ZZLocalizationManager.Instance.Get("StageContinue_IncCount"), increaseCount);
            sprites["Sprite - ItemIcon"].SpriteName = "UI_Icon_CounterSquare";
        }
        else
        {
            labels["Label - Description"].Text = string.Format(ZZLocalizationManager.Instance.Get("StageContinue_IncTime"), increaseTime);
            sprites["Sprite - ItemIcon"].SpriteName = "UI_Icon_ClockSquare";
        }
        labels["Label - PriceCount"].Text = "x" + consumeCash;
    }

    /// <summary>
    /// Reuses the same offer panel: the continue panel is swapped for the shuffle panel, and the
    /// text, icon and price are set to match.
    /// </summary>
    public void ShowStageShuffleContinue(Hashtable _parameter)
    {
        guiObjects["Panel - Continue"].SetActive(false);
        guiObjects["Panel - Shuffle"].SetActive(true);

        int consumeCash = GameDefine.ContinueCosumeCash;
        labels["Label - PriceCount"].Text = "x" + consumeCash;
        labels["Label - Description"].Text = ZZLocalizationManager.Instance.Get("StageContinue_Shuffle");
        sprites["Sprite - ItemIcon"].SpriteName = "Item_Shuffle";
    }

	public void HideStageContinue(Hashtable _parameter){
		// Deactivating the object also stops its running coroutines, so a pending continue or home
		// step is cancelled.
		this.gameObject.SetActive(false);
	}
}
