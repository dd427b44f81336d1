/*
 * Drives a single stage tile in the stage-select list, mostly through the shared "Skel - BG"
 * skeleton animator and the button collider. UpdateStageItem fills the tile from a stage
 * hashtable. It picks a locked, playable or cleared look and decides whether the button accepts
 * input. ZZVRP_StageSelectList reaches the other methods through SendMessage: it positions tiles,
 * tints the selected one, and plays the clear and open sequences. The lock-panel methods serve the
 * theme-lock prefab, which uses its own "Sprite - ThemeLock" animator and star labels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using solvoLix.View;
using solvoLix.GUI;
using solvoLix.Manager;

public class ZZVRP_StageSelectItem : ZZViewReceiverPanel
{
    /// <summary>
    /// A null parameter hides the button and stops. Otherwise the keys stageIndex (int), stageGrade
    /// (int, cast to StageGrade) and isBlock (bool) are unboxed, and a missing key or wrong boxed
    /// type throws.
    /// </summary>
    public void UpdateStageItem(Hashtable _parameter)
    {
        if (_parameter == null)
        {
            guiObjects["Button - StageSelectItem"].SetActive(false);
            return;
        }

        guiObjects["Button - StageSelectItem"].SetActive(true);

        int stageIndex = (int)_parameter["stageIndex"];
        StageGrade grade = (StageGrade)(int)_parameter["stageGrade"];

        // The label is 1-based, so stageIndex 4 shows "5".
        labels["Label - StageName"].Text = (stageIndex + 1).ToString();
        
        // BroadcastMessage delivers SetButtonIndex to this object and all its children, so any
        // child button component learns the stage index.
        BroadcastMessage("SetButtonIndex", stageIndex);
        
        bool isBlock = (bool)_parameter["isBlock"];
        // A blocked stage keeps its collider off in every grade branch below: NotShow disables it
        // again, NotEntered/Zero sets it to !isBlock, and cleared grades leave it untouched.
        if (isBlock)
        {
            guiObjects["Button - StageSelectItem"].collider.enabled = false;
            guiObjects["Sprite - Underconstruction"].SetActive(true);
        }

        // This random speed is only used for the NotShow idle, so locked tiles do not animate in
        // step.
        float animSpeed = UnityEngine.Random.Range(0.5f, 1.5f);
        
        // NotShow is locked, and NotEntered or Zero is playable but not cleared. Any other grade
        // is treated as cleared and passed on as its int value.
        if (grade == StageGrade.NotShow)
        {
            skelAnimators["Skel - BG"].Play("Idle_Evil", true, animSpeed);
            guiObjects["Button - StageSelectItem"].collider.enabled = false;
        }
        else if (grade == StageGrade.NotEntered || grade == StageGrade.Zero)
        {
            skelAnimators["Skel - BG"].Play("Idle_Active", true, 1f);
            guiObjects["Button - StageSelectItem"].collider.enabled = !isBlock;
        }
        else
        {
            ShowStageCleared((int)grade);
            guiObjects["Sprite - BG"].SetActive(false);
            guiObjects["Sprite - BG_Clear"].SetActive(true);
        }
    }

    /// <summary>
    /// Only x changes, so y and z from the list layout are kept. The list uses -160, 0 or 160.
    /// </summary>
    public void UpdateStageItemPosition(float _xPos)
    {
        Vector3 pos = guiObjects["Button - StageSelectItem"].transform.localPosition;
        pos.x = _xPos;
        guiObjects["Button - StageSelectItem"].transform.localPosition = pos;
    }

    public void ShowStageItemAnim(string _animName)
    {
        // The asset is set back to "StageItem" first, so the named animation is looked up on that
        // skeleton.
        skelAnimators["Skel - BG"].SetSkeletonAsset("StageItem");
        skelAnimators["Skel - BG"].PlayWithoutReset(_animName, true, 1f);
    }
    
    public void UpdateSelectedStageItem(bool _isSelected)
    {
        if(_isSelected) // Selected
        {
            skelAnimators["Skel - BG"].SkeletonColor = new Color32( 0, 210, 255, 255 );
        }
        else // Cancel
        {
            skelAnimators["Skel - BG"].SkeletonColor = Color.white;
        }
    }

    /// <summary>
    /// This loop never ends, so it must be stopped by its caller. Each pass picks a speed from 0.5
    /// to 1.5 and, with an even chance, IdleA or IdleB. The integer Random.Range excludes 2. It
    /// then waits 2/speed seconds, e.g. 4 s at 0.5 or about 1.33 s at 1.5.
    /// </summary>
    public IEnumerator ShowStageItemIdleAnim()
    {
        while (true)
        {
            float animSpeed = UnityEngine.Random.Range(0.5f, 1.5f);
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                skelAnimators["Skel - BG"].Play("IdleA", true, animSpeed);
            }
            else
            {
                skelAnimators["Skel - BG"].Play("IdleB", true, animSpeed);
            }
            
            yield return new WaitForSeconds(2f / animSpeed);
        }
    }

    public void ShowStageOpen()
    {
        StartCoroutine(ShowStageOpenAnim());
    }

    IEnumerator ShowStageOpenAnim()
    {
        // Activate plays once, then Idle_Active is queued to loop after it.
        skelAnimators["Skel - BG"].Play("Activate", false, 1f);
        skelAnimators["Skel - BG"].PlayQueue("Idle_Active", true, 1f);

        yield return null;
    }

    public void ShowStageClear(int _grade)
    {
        StartCoroutine(ShowStageClearAnim(_grade));
    }

    /// <summary>
    /// Spawns the clear effect at the background's position and destroys it after 3 s. The
    /// background is hidden for the first second, then returns with the graded idle.
    /// </summary>
    IEnumerator ShowStageClearAnim(int _grade)
    {
        GameObject stageClearPrefab = Resources.Load<GameObject>("Skel - StageClear");
        GameObject stageClear = Instantiate(stageClearPrefab) as GameObject;
        stageClear.transform.position = skelAnimators["Skel - BG"].transform.position;
        Destroy(stageClear, 3f);

        guiObjects["Skel - BG"].SetActive(false);
        yield return new WaitForSeconds(1f);
        guiObjects["Skel - BG"].SetActive(true);

        ShowStageCleared(_grade);
    }

    /// <summary>
    /// One maps to Idle_GoodC, Two to Idle_GoodB and Three to Idle_GoodA. Any other value leaves
    /// the current animation playing.
    /// </summary>
    public void ShowStageCleared(int _grade)
    {
        switch (_grade)
        {
            case (int)StageGrade.One:
                skelAnimators["Skel - BG"].Play("Idle_GoodC", true, 1f);
                break;
            case (int)StageGrade.Two:
                skelAnimators["Skel - BG"].Play("Idle_GoodB", true, 1f);
                break;
            case (int)StageGrade.Three:
                skelAnimators["Skel - BG"].Play("Idle_GoodA", true, 1f);
                break;
        }
    }

    /// <summary>
    /// Compares the total stars earned with the given theme's unlock count and shows them as
    /// "earned/needed", e.g. "12/30". Reaching the count plays IdleOpen once and shows the unlocked
    /// text.
    /// </summary>
    public void UpdateThemeUnlock(int _themeIndex)
    {
        int unlockStarCount = ZZGlobalSingletonData<ZZDP_Game>.Instance.Themes.ThemeList[_themeIndex].ThemeUnlockCount;
        int gainStarCount = ZZGlobalSingletonData<ZZDP_Game>.Instance.GetGainStageStarCount();

        labels["Label - GainStarCount"].Text = gainStarCount + "/" + unlockStarCount;
        
        if (gainStarCount >= unlockStarCount)
        {
            skelAnimators["Sprite - ThemeLock"].Play("IdleOpen", false, 1f);
            
            labels["Label - Locked"].Text = ZZLocalizationManager.Instance.Get("ThemeUnlock");
        }
        else
        {
            labels["Label - Locked"].Text = ZZLocalizationManager.Instance.Get("ThemeLock");
        }
    }

    public void ShowThemeUnlock(int _themeIndex)
    {
        // Plays Ranking once and hides the counter, lock label and star sprite.
        skelAnimators["Sprite - ThemeLock"].Play("Ranking", false, 1f);

        guiObjects["Label - GainStarCount"].SetActive(false);
        guiObjects["Label - Locked"].SetActive(false);
        guiObjects["Sprite - Star"].SetActive(false);
    }
}
