/*
 * Drives the stage background. ShowBGInit shifts the background sprite by twice its parent's
 * height offset, ShowBG turns the moon panel toward 60 degrees over the stage's time, and the
 * other handlers stop, set or finish that turn. ShowBGAnimation stores the stage time that
 * ShowCountBGMove divides by, so it must run first.
 */
using System.Collections;
using System.Collections.Generic;
using solvoLix.Manager;
using solvoLix.Utility;
using Holoville.HOTween;
using solvoLix.View;
using solvoLix.Definition.Type;
using solvoLix.Core;
using JsonFx.Json;

public class ZZVRP_StageBG : ZZViewReceiverPanel
{
	private Tweener twnMoon;

	private float stageTime = 0.0f;

	public void ShowBGInit(Hashtable _parameter){
		UnityEngine.Vector3 defaultPos = base.transform.parent.localPosition;
		UnityEngine.Vector3 newPos = guiObjects["Sprite - BG"].transform.localPosition;
		// E.g. a parent at y 100 moves the sprite 200 down.
		newPos.y = newPos.y - (defaultPos.y * 2);
		guiObjects["Sprite - BG"].transform.localPosition = newPos;
	}
	
	public void ShowBG(Hashtable _parameter){
		StartCoroutine(ShowBGAnimation(_parameter));
	}
	
	IEnumerator ShowBGAnimation(Hashtable _parameter){
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		ZZDP_Stage dpStage = dpGame.GetCurrentStage();
		stageTime = dpStage.GetCurrentTime();
		bool isCountMode = dpStage.IsInCountMode();
		
		// In count mode the moon is not animated, though stageTime has still been recorded above.
		if(isCountMode){ yield break; }
		twnMoon = HOTween.To(guiObjects["Panel - Moon"].transform, stageTime, new TweenParms().Prop("localRotation", UnityEngine.Quaternion.Euler(0,0,60)).Ease(EaseType.Linear));
	}

    public void StopBGMove(Hashtable _parameter)
    {
        if (twnMoon != null)
        {
            twnMoon.Kill();
        }
    }

	public void ShowGameOver(Hashtable _parameter){
		StartCoroutine(ShowGameOverAni(_parameter));
	}
	
	IEnumerator ShowGameOverAni(Hashtable _parameter){
		yield break;
	}
	
	public void ShowCountBGMove(Hashtable _parameter){
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		ZZDP_Stage dpStage = dpGame.GetCurrentStage();
        float curTime = dpStage.GetCurrentTime();
        
        // Maps time onto the 60 degree arc, e.g. stageTime 60 and curTime 45 give 45, so the moon
        // is set to 15 degrees. This divides by stageTime, which stays 0 until ShowBGAnimation has
        // run.
        float multiRot = (60.0f / stageTime) * curTime;
        HOTween.To(guiObjects["Panel - Moon"].transform, 0.2f, new TweenParms().Prop("localRotation", UnityEngine.Quaternion.Euler(0, 0, 60 - multiRot)));
	}

    public void ShowGameClearBG(Hashtable _parameter)
    {
        HOTween.To(guiObjects["Panel - Moon"].transform, 0.5f, new TweenParms().Prop("localRotation", UnityEngine.Quaternion.Euler(0, 0, 60)));
    }
}
