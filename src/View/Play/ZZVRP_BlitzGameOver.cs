/*
 * Plays the Blitz game-over summary once the result panel has been activated. UpdateBlitzGameOver
 * sets the level label, starts the background animations and launches a coroutine that replays
 * each finished wave. Each wave shows a defeated monster and sends experience orbs along curved
 * paths to the pet slots. The coroutine then shows pet level-ups, the surviving last monster and
 * the next target, counts up score and gold, and finally reveals the Retry, Home and Share
 * buttons. Two broadcast messages act on it from outside: one sets a flag that cuts the wave
 * replay short, the other switches off the end buttons' colliders.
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
using Holoville.HOTween.Plugins;

public class ZZVRP_BlitzGameOver : ZZViewReceiverPanel
{
    /// <summary>
    /// Set only by UpdateBlitzResultSkip and read after each wave's 0.25 s wait, so a skip ends the
    /// wave replay but not the later steps; nothing in this class sets it back to false.
    /// </summary>
    bool isBlitzResultSkip = false;

	/// <summary>
	/// Fills the inherited list once, on first read; in each pair the second string names a handler
	/// method on this class.
	/// </summary>
	public override List<ViewReceiverMessageInformation> MessageInformations
    {
        get
        {
            if(messageInformations.Count <= 0)
            {
                messageInformations.Add(new ViewReceiverMessageInformation("DisableBlitzOverButtons", "DisableBlitzOverButtons"));
                messageInformations.Add(new ViewReceiverMessageInformation("UpdateBlitzResultSkip", "UpdateBlitzResultSkip"));
            }
            
            return messageInformations;
        }
    }

    /// <summary>
    /// Entry point, sent by the result panel right after it activates this panel, with a Hashtable
    /// that must hold "petLevelUpCount".
    /// </summary>
    public void UpdateBlitzGameOver(Hashtable _parameter)
    {  
        var dpStage = (ZZDP_BlitzStage)ZZGlobalSingletonData<ZZDP_Game>.Instance.GetCurrentStage();
        
        GZLabel level = labels["Label - LevelValue"];
        level.Text = "LEVEL " + dpStage.CurrentWave;

        skelAnimators["Skel - BG"].Play("Appear", false, 1);
        skelAnimators["Skel - BG"].PlayQueue("Idle", true, 1);
        skelAnimators["Skel - Gate"].Play("Appear", false, 1);
        skelAnimators["Skel - Mirror"].Play("Appear", false, 1);
        skelAnimators["Skel - Mirror"].PlayQueue("Idle", true, 1);

        // The rest of the sequence runs in a coroutine, so this method returns at once while the
        // background and mirror play Appear and then loop Idle.
        StartCoroutine(UpdateBlitzGameOverAnim(_parameter));

        ZZSoundManager.Instance.PlayEffect("34_ui_clear");
    }

    /// <summary>
    /// Waits 1.5 s, then replays waves 0 to CurrentWave − 2 as defeated and shows wave CurrentWave
    /// − 1 as the living monster; for example, CurrentWave 4 replays table rows 0, 1 and 2 and
    /// shows row 3 alive, and CurrentWave 1 skips the replay. The wave table must have at least
    /// CurrentWave rows.
    /// </summary>
    IEnumerator UpdateBlitzGameOverAnim(Hashtable _parameter)
    { 
        yield return new WaitForSeconds(1.5f);
        
        var dpStage = (ZZDP_BlitzStage)ZZGlobalSingletonData<ZZDP_Game>.Instance.GetCurrentStage();

        GameObject resultMonsterPrefab = Resources.Load<GameObject>("Panel - ResultMonster");
        GameObject resultExpPrefab = Resources.Load<GameObject>("Panel - ResultExp");
        
        GameObject bottomUI = GameObject.Find("Anchor - Bottom UI_Blitz");
        // Experience orbs fly to these icon objects, and the pet level-up step indexes them in the
        // same order as petLevelUpCount.
        List<GameObject> petSlots = bottomUI.GetComponentInChildren<ZZVRP_PetSlots>().PetIconObjects;

        // Skip Button Activate
        guiObjects["Button - ResultSkip"].SetActive(true);

        for(int roundIndex = 0; roundIndex < dpStage.CurrentWave - 1; roundIndex++)
        {
            // Result - Monster 
            ZZData_BlitzWaveTable waveData = ZZDataContainer_163.Instance.blitzwavetable[roundIndex]; 

            GameObject resultMonsterObj = Instantiate(resultMonsterPrefab) as GameObject;
            resultMonsterObj.transform.parent = guiObjects["Panel - ResultMonster"].transform;
            resultMonsterObj.transform.localPosition = Vector3.zero;

            resultMonsterObj.SendMessage("ShowResultMonster", waveData.name);

            StartCoroutine(guiObjects["Sprite - EffectRing_02"].animation.Play("Scale_ResultMonsterRingWave", 0.3f));
                
            // Each monster popup lives 1 s while the loop moves on every 0.25 s, so up to four
            // popups overlap on screen.
            Destroy(resultMonsterObj, 1f);

            for(int petIndex = 0; petIndex < petSlots.Count - 1; petIndex++)
            {
                GameObject resultExpObj = Instantiate(resultExpPrefab, guiObjects["Skel - Mirror"].transform.position, Quaternion.identity) as GameObject;
                // The orb starts 50 units further along z than the mirror, and the target sits 50
                // units back along z from the slot.
                resultExpObj.transform.position = resultExpObj.transform.position + Vector3.forward * 50f;

                Vector3 targetPosition = petSlots[petIndex].transform.position + Vector3.forward * -50f;

                var pathArray = Utility.GetTwoPathFromSpline(resultExpObj.transform.position,
                                              targetPosition,
                                              0.3f);

                // The object is destroyed at 0.8 s, just after the 0.75 s tween, so
                // OnCompleteResultExp still runs before it disappears.
                Destroy(resultExpObj, 0.8f);

                // The pet slot and the wave's exp value are passed as tween parameters and
                // unpacked in OnCompleteResultExp in that same order.
                HOTween.To(resultExpObj.transform,
                                0.75f, new TweenParms()
                                    
                                    .Prop("position",
                                          new PlugVector3Path(pathArray, PathType.Curved))

                                    .Ease(EaseType.EaseOutCirc)
                                    
                                    .OnComplete(OnCompleteResultExp, new object[] {
                                         petSlots[petIndex],
                                         waveData.exp
                                    })
                                );
				ZZSoundManager.Instance.PlayEffect("39_ui_monstorcount");
            }

			yield return new WaitForSeconds(0.25f);
			if(isBlitzResultSkip)
				break;
        }

		// Needs one entry per pet slot: index petIndex runs to petSlots.Count − 1, and each pet's
		// level-up is shown 0.3 s after the last.
		int[] petLevelUpCount = (int[])_parameter["petLevelUpCount"];
		for(int petIndex = 0;petIndex < petSlots.Count;petIndex++)
		{
			petSlots[petIndex].SendMessage("ShowPetLevelUp", petLevelUpCount[petIndex]);
			yield return new WaitForSeconds(0.3f);
		}

		// Last Monster
        yield return new WaitForSeconds(0.5f);
			
        // Skip Button UnActivate
        guiObjects["Button - ResultSkip"].SetActive(false);
			
        // The current wave counts as unfinished, so its monster is shown with the alive variant
        // instead of being destroyed.
        ZZData_BlitzWaveTable lastWaveData = ZZDataContainer_163.Instance.blitzwavetable[dpStage.CurrentWave - 1]; 
			
        GameObject lastMonsterObj = Instantiate(resultMonsterPrefab) as GameObject;
        lastMonsterObj.transform.parent = guiObjects["Panel - ResultMonster"].transform;
        lastMonsterObj.transform.localPosition = Vector3.zero;
        lastMonsterObj.SendMessage("ShowResultMonsterAlive", lastWaveData.name);

        // Show NextTarget
        guiObjects["Skel - NextTarget"].SetActive(true);
        StartCoroutine(ShowNextTargetAnim());

		
        ZZTweener.ValueTo(gameObject, 0, ZZGlobalSingletonData<ZZDP_Game>.Instance.Score, 1f, "UpdateScoreValue", 0);

        yield return new WaitForSeconds(1f);

        // HOTween's true flag makes these offsets relative, so the score label slides 100 units
        // left while its value moves right and up.
        HOTween.To(guiObjects["Label - Score"].transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(-100, 0, 0), true));
        HOTween.To(guiObjects["Label - ScoreValue"].transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(100, 55, 0), true));

        yield return new WaitForSeconds(0.3f);
			
        guiObjects["Panel - Gold"].SetActive(true);
			
        HOTween.To(guiObjects["Label - Gold"].transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(-100, 0, 0), true));
        HOTween.To(guiObjects["Label - GoldValue"].transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(100, 0, 0), true));

        ZZTweener.ValueTo(gameObject, 0, ZZGlobalSingletonData<ZZDP_Game>.Instance.StageGold, 1f, "UpdateGoldValue", 0);

        yield return new WaitForSeconds(1f);
			
        guiObjects["Button - Retry"].SetActive(true);
        guiObjects["Button - Home"].SetActive(true);
        guiObjects["Button - Share"].SetActive(true);
        

        // Tutorial
        if(!ZZGlobalSingletonData<ZZDP_Game>.Instance.SawTutorialBlitz && ZZGlobalSingletonData<ZZDP_Game>.Instance.CurrentTutorialSection.Equals("BlitzPlayLevelUp"))
        {
            ZZScene.Instance.BroadCastViewMessage("UpdateTutorialPanel", new Hashtable());
        }
        else if(!ZZGlobalSingletonData<ZZDP_Game>.Instance.SawTutorialBlitz && ZZGlobalSingletonData<ZZDP_Game>.Instance.CurrentTutorialSection.Equals("BlitzFeverModeEnd"))
        {
            ZZScene.Instance.BroadCastViewMessage("UpdateTutorialPanel", new Hashtable());
        }
    }

    /// <summary>
    /// Shows the next-target panel for 3.5 s in all: 0.5 s for the animations, then the label
    /// appears and the panel hides 3 s later.
    /// </summary>
    IEnumerator ShowNextTargetAnim()
    { 
        guiObjects["Panel - NextTarget"].SetActive(true);

        skelAnimators["Skel - NextTarget"].Play("Activate", false, 1);
        skelAnimators["Skel - NextTarget"].PlayQueue("Idle", true, 1);
        skelAnimators["Skel - NextTargetText"].Play("Activate", false, 1);

        ZZSoundManager.Instance.PlayEffect("40_ui_target", true);

        yield return new WaitForSeconds(0.5f);
        
        guiObjects["Label - NextTarget"].SetActive(true);

        yield return new WaitForSeconds(3f);

        guiObjects["Panel - NextTarget"].SetActive(false);
    }

    /// <summary>
    /// Unpacks the object[] given in the tween's OnComplete, where index 0 is the pet slot
    /// GameObject and index 1 is the exp value.
    /// </summary>
    void OnCompleteResultExp(TweenEvent _e)
    {
        GameObject expObj = (GameObject)((object[])_e.parms)[0];
        int exp = (int)((object[])_e.parms)[1];

        expObj.SendMessage("ShowPetExpUp", exp);
    }

    void UpdateScoreValue(float _value)
    {
        GZLabel label = labels["Label - ScoreValue"];

        // The value is cut to an int and grouped, so 12345.7 shows as "12,345".
        label.Text = ((int)_value).ToString("#,##0");

        ZZSoundManager.Instance.PlayEffectWithPrevSEEnd("38_ui_count");
    }

    void UpdateGoldValue(float _value)
    {
        GZLabel label = labels["Label - GoldValue"];

        label.Text = ((int)_value).ToString("#,##0");

        ZZSoundManager.Instance.PlayEffectWithPrevSEEnd("38_ui_count");
    }

    /// <summary>
    /// Disabling the colliders stops further taps on the end buttons while leaving them visible.
    /// </summary>
    public void DisableBlitzOverButtons(Hashtable _parameter)
    {
        guiObjects["Button - Retry"].collider.enabled = false;
        guiObjects["Button - Home"].collider.enabled = false;
        guiObjects["Button - Share"].collider.enabled = false;
    }

    public void UpdateBlitzResultSkip(Hashtable _parameter)
    {
        isBlitzResultSkip = true;
    }
}
