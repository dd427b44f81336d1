/*
 * Runs the centre-screen Blitz play overlay, handling broadcast view messages for combos, misses,
 * flashes, pause, time alerts, fever skills and the move to game over. Handlers mostly toggle
 * named objects from the inherited guiObjects, skelAnimators and alphas maps and play sounds
 * through ZZSoundManager. Combo and miss popups are loaded from Resources, made children of this
 * panel and placed above the board tile given in the message. ShowBlitzGameOver hands the result
 * data on to the result panel and shuts down the looping alerts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using solvoLix.Definition;
using solvoLix.Definition.Type;
using solvoLix.Manager;
using solvoLix.Scene;
using solvoLix.View;

using Holoville.HOTween;

public class ZZVRP_CenterUI_Blitz : ZZViewReceiverPanel
{
    /// <summary>
    /// Holds the one miss popup on screen, so a new wrong match replaces the previous popup instead
    /// of stacking another.
    /// </summary>
    private GameObject currentMissObject = null;
    
	/// <summary>
	/// Built once on first read. Two entries map to handlers with different names:
	/// ShowBlitzFeverModeStart goes to ShowFeverCaution and ShowBlitzFeverModeEnd goes to
	/// HideFeverCaution.
	/// </summary>
	public override List<ViewReceiverMessageInformation> MessageInformations
    {
        get
        {
            if(messageInformations.Count <= 0)
            {
                messageInformations.Add(new ViewReceiverMessageInformation("UpdateScore", "UpdateScore"));
                messageInformations.Add(new ViewReceiverMessageInformation("HideGameStart", "HideGameStart"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowPauseMenu", "ShowPauseMenu"));
                messageInformations.Add(new ViewReceiverMessageInformation("HidePauseMenu", "HidePauseMenu"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowComboBreak", "ShowComboBreak"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowBlitzFeverModeStart", "ShowFeverCaution"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowBlitzFeverModeEnd", "HideFeverCaution"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowWrongMatch", "ShowWrongMatch"));
                
                messageInformations.Add(new ViewReceiverMessageInformation("ShowBlitzTimeAlert", "ShowBlitzTimeAlert"));
                messageInformations.Add(new ViewReceiverMessageInformation("HideBlitzTimeAlert", "HideBlitzTimeAlert"));    
                
                messageInformations.Add(new ViewReceiverMessageInformation("ShowFlash", "ShowFlash")); 
                messageInformations.Add(new ViewReceiverMessageInformation("UpdateBlitzTimeUp", "UpdateBlitzTimeUp"));    
                
                messageInformations.Add(new ViewReceiverMessageInformation("ShowUseFeverSkillInstant", "ShowUseFeverSkillInstant"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowUseFeverSkillTime", "ShowUseFeverSkillTime"));   
            }
            
            return messageInformations;
        }
    }


    public void ShowGameStart(Hashtable _parameter)
    {	
		guiObjects["Panel - GameStart"].SendMessage("ShowStageStart", _parameter);
    }

    public void HideGameStart(Hashtable _parameter)
    {
    }

    /// <summary>
    /// Shakes the GUI root object named "Root" by 20 units on x and y for 0.2 s.
    /// </summary>
    void ShakeCamera()
    {
        GameObject guiRoot = GameObject.Find("Root");
        iTween.ShakePosition(guiRoot, new Vector3(20, 20, 0), 0.2f);
    }
	
	public void ShowInputBlock (Hashtable _parameter)
	{
		guiObjects["Panel - InputBlock"].SetActive(true);
	}
	
	public void HideInputBlock (Hashtable _parameter)
	{
		guiObjects["Panel - InputBlock"].SetActive(false);
	}

    public void ShowStageClear(Hashtable _parameter)
    {
        guiObjects["Panel - StageClearText"].SetActive(true);

        GameObject guiRoot = GameObject.Find("Root");
        // The 40-unit shake starts after a 0.4 s delay, lagging behind the clear text.
        iTween.ShakePosition(guiRoot, iTween.Hash("amount", Vector3.one * 40, "time", 0.2f, "delay", 0.4f));
    }
	
	public void ShowGameContinue (Hashtable _parameter)
	{
		guiObjects["Panel - GameContinue"].SetActive(true);
		guiObjects["Panel - GameContinue"].SendMessage("ShowStageContinue", _parameter);
	}
	
	public void HideGameContinue (Hashtable _parameter)
	{
		guiObjects["Panel - GameContinue"].SendMessage("HideStageContinue", _parameter);
	}

    /// <summary>
    /// Forwards the result data to the result panel, then turns off both alert effects and the
    /// looping countdown sound before the voice and result music start.
    /// </summary>
    public void ShowBlitzGameOver(Hashtable _parameter)
    {
        guiObjects["Panel - Result"].SendMessage("ShowBlitzGameOver", _parameter);
		
		HideBlitzTimeAlert(null);
		HideFeverCaution(null);
		
		ZZSoundManager.Instance.PlayEffect("29_vo_timeover", true);
		ZZSoundManager.Instance.PlayBGM("h19_ResultClear");
    }

    IEnumerator ShowGameOverAnimation()   
    {
		ZZSoundManager.Instance.PlayEffect("29_vo_timeover", true);
        guiObjects["Panel - TimeOverText"].SetActive(true);

        GameObject guiRoot = GameObject.Find("Root");
        iTween.ShakePosition(guiRoot, iTween.Hash("amount", Vector3.one * 40, "time", 0.2f, "delay", 0.4f));
        
        yield return new WaitForSeconds(1f);
        
        guiObjects["Panel - TimeOverText"].SetActive(false);
    }

    public void ShowStageModeClear(Hashtable _parameter)
    {
        StartCoroutine(ShowStageClearAnimation());
    }

    /// <summary>
    /// Shows the clear text with the same delayed shake as ShowStageClear, then hides it after 1 s.
    /// </summary>
    IEnumerator ShowStageClearAnimation()
    { 
        guiObjects["Panel - StageClearText"].SetActive(true);

        GameObject guiRoot = GameObject.Find("Root");
        iTween.ShakePosition(guiRoot, iTween.Hash("amount", Vector3.one * 40, "time", 0.2f, "delay", 0.4f));

        yield return new WaitForSeconds(1f);

        guiObjects["Panel - StageClearText"].SetActive(false);
    }

    public void HideGameOver(Hashtable _parameter)
    {
        ZZExt_GameObject.SetActiceChild(gameObject, false, false);
    }

    public void ShowRetryButton(Hashtable _parameter)
    {
        guiObjects["Button - Retry"].SetActive(true);
    }

    /// <summary>
    /// Updates the score.
    /// </summary>
    /// <param name="_parameter">_parameter.</param>
    public void UpdateScore(Hashtable _parameter)
    {
        List<Point2D> path = _parameter["path"] as List<Point2D>;
        
        if(path.Count == 0) 
            return;

        Point2D popPoint = path[path.Count - 1];

        Vector3 popPosition = ZZVRP_Tiles.CalcTilePosition(popPoint.x, popPoint.y);
        
        int combo = (int)_parameter["combo"];

        if(combo == 0)
        {
            ZZSoundManager.Instance.PlayEffect("22_ui_combo_10", true);
            return;
        }

        if(ZZGlobalSingletonData<ZZDP_Game>.Instance.IsBlitzFeverMode)
        {
            ZZSoundManager.Instance.PlayEffect("60_ui_cardgone", true);
            return;
        }
        else 
        {
            if(combo < 10)
            {
                ZZSoundManager.Instance.PlayEffect("21_ui_combo_" + combo.ToString("00"), true);
            }
            else
            {
                ZZSoundManager.Instance.PlayEffect("60_ui_cardgone", true);
                return;
            }
        }
        

        GameObject comboPrefab = Resources.Load<GameObject>("Panel - Combo");
        GameObject comboObj = Instantiate(comboPrefab) as GameObject;
        
        // RequireReceiver makes Unity log an error if the combo prefab has no ShowCombo handler;
        // the parent and position are set after the label is filled in.
        comboObj.SendMessage("ShowCombo", combo, SendMessageOptions.RequireReceiver);
        comboObj.transform.parent = this.transform;
        
        // Places the popup 50 units above the last tile of the path, in this panel's local space.
        comboObj.transform.localPosition = popPosition = popPosition + Vector3.up * 50f;
    }

    public void ShowWrongMatch(Hashtable _parameter)
    {
        Destroy(currentMissObject);
        
        List<Point2D> tiles = _parameter["tiles"] as List<Point2D>;

        // The popup goes on the last tile of the list, 10 units up; the list must not be empty.
        Point2D tile = tiles[tiles.Count - 1];

        Vector3 popPosition = ZZVRP_Tiles.CalcTilePosition(tile.x, tile.y);
        
        GameObject missPrefab = Resources.Load<GameObject>("Panel - Miss");
        currentMissObject = Instantiate(missPrefab) as GameObject;

        currentMissObject.transform.parent = this.transform;
        currentMissObject.transform.localPosition = popPosition = popPosition + Vector3.up * 10f;
    }
    
    IEnumerator ShowGameResult(Hashtable _parameter)
    {
        ZZScene.Instance.BroadCastViewMessage("ShowStageResult", _parameter);

        yield break;
    }

	public void ShowDoorClose (Hashtable _parameter)
	{
		guiObjects["Panel - GameStart"].animation.Play("Move_DoorClose");
	}

    public void ShowPauseMenu(Hashtable _parameter)
    {
        guiObjects["Panel - PauseMenu"].SendMessage("ShowPauseMenu", new Hashtable());
    }

    public void HidePauseMenu(Hashtable _parameter)
    {
        guiObjects["Panel - PauseMenu"].SendMessage("HidePauseMenu", new Hashtable());
    }
    
    public void ShowComboBreak(Hashtable _parameter)
    {
    }
    
    public void ShowFlash(Hashtable _parameter)
    {
        StartCoroutine(ShowFXFlash(_parameter));    
    }
    
    public void ShowFeverCaution(Hashtable _parameter)
    {
    }
    
    /// <summary>
    /// Sets alpha to 1 and tweens it to an absolute 0 over 0.3 s, waiting the same time before
    /// deactivating so the sprite hides only when the fade is done.
    /// </summary>
    public IEnumerator ShowFXFlash(Hashtable _parameter)
    {
        guiObjects["Sprite - FlashEffect"].SetActive(true);
        alphas["Sprite - FlashEffect"].Alpha = 1f;

        float delay = 0.3f;
        
        HOTween.To(alphas["Sprite - FlashEffect"], delay, new TweenParms().Prop("Alpha", 0.0f, false).Ease(EaseType.Linear));

        yield return new WaitForSeconds(delay);
        
        guiObjects["Sprite - FlashEffect"].SetActive(false);
    }
    
    public void ShowRedFlash(Hashtable _parameter)
    {
        StartCoroutine(ShowFXRedFlash(_parameter));    
    }
    
    /// <summary>
    /// Same fade as ShowFXFlash, but it starts from 0.8 alpha and lasts 0.6 s.
    /// </summary>
    public IEnumerator ShowFXRedFlash(Hashtable _parameter)
    {
        guiObjects["Sprite - RedFlashEffect"].SetActive(true);
        alphas["Sprite - RedFlashEffect"].Alpha = 0.8f;

        float delay = 0.6f;
        
        HOTween.To(alphas["Sprite - RedFlashEffect"], delay, new TweenParms().Prop("Alpha", 0.0f, false).Ease(EaseType.Linear));

        yield return new WaitForSeconds(delay);
        
        guiObjects["Sprite - RedFlashEffect"].SetActive(false);
    }

    public void ShowOverKillLabelKillCount(Hashtable _param)
    {
        // The skeleton asset is set before each play, so both overkill labels use the same text
        // asset.
        skelAnimators["Skel - OverKillText"].SetSkeletonAsset("FX_Overkill_Text");
        skelAnimators["Skel - OverKillText"].PlayWithoutReset("Appear", false, 1f);
    }

    public void ShowOverKillLabelDisappear(Hashtable _param)
    {
        skelAnimators["Skel - OverKillText"].SetSkeletonAsset("FX_Overkill_Text");
        skelAnimators["Skel - OverKillText"].PlayWithoutReset("Disappear", false, 1f);
    }
	
	/// <summary>
	/// Deactivates the left and right time-alert screen effects; ShowBlitzGameOver calls it with
	/// null, which is safe because the parameter is unused.
	/// </summary>
	public void HideFeverCaution (Hashtable _parameter)
	{
		guiObjects["Skel - TimeAlertScreenEffect_Left"].SetActive(false);
		guiObjects["Skel - TimeAlertScreenEffect_Right"].SetActive(false);
	}
	
	/// <summary>
	/// Turns on the fever-mode screen effect and starts the "27_ui_countdown" effect, which
	/// HideBlitzTimeAlert stops by name.
	/// </summary>
	public void ShowBlitzTimeAlert (Hashtable _parameter)
	{
		guiObjects["Skel - FeverModeScreenEffect"].SetActive(true);
		ZZSoundManager.Instance.PlayEffect("27_ui_countdown", true, true);	
	}
	
	public void HideBlitzTimeAlert (Hashtable _parameter)
	{
		guiObjects["Skel - FeverModeScreenEffect"].SetActive(false);
		ZZSoundManager.Instance.StopEffect("27_ui_countdown");
	}
	
	public void UpdateBlitzTimeUp (Hashtable _parameter)
	{
		guiObjects["Skel - TimeUpEffect"].SetActive(true);
		skelAnimators["Skel - TimeUpEffect"].Play("Appear", false, 1f);
		
		// The 1.5 s passed with false to the coroutine helper pairs with the activation above.
		StartCoroutine(ZZExt_GameObject.SetActive(guiObjects["Skel - TimeUpEffect"], false, 1.5f));
	}
	
	/// <summary>
	/// Instant and timed fever skills share one title object and differ only in animation and
	/// sound; each passes the title to the helper with a 0.8 s delay.
	/// </summary>
	public void ShowUseFeverSkillInstant (Hashtable _parameter)
	{
		guiObjects["Skel - SkillUseTitle"].SetActive(true);
		skelAnimators["Skel - SkillUseTitle"].Play("Appear_Bomb", false, 1f);
		
		ZZSoundManager.Instance.PlayEffect("57_ui_feverstart", true);
		StartCoroutine(ZZExt_GameObject.SetActive(guiObjects["Skel - SkillUseTitle"], false, 0.8f));
	}
	
	public void ShowUseFeverSkillTime (Hashtable _parameter)
	{
		guiObjects["Skel - SkillUseTitle"].SetActive(true);
		skelAnimators["Skel - SkillUseTitle"].Play("Appear_Time", false, 1f);

		ZZSoundManager.Instance.PlayEffect("59_ui_addtime", true);
		StartCoroutine(ZZExt_GameObject.SetActive(guiObjects["Skel - SkillUseTitle"], false, 0.8f));
	}
}
