/*
 * Plays the stage-start sequence. ShowStageStart picks the background music and runs a coroutine
 * that plays the ready voice and waits 2 s. It then shakes the Root object while the go voice
 * plays, and 0.3 s later hides this panel and turns off its collider.
 */
using System.Collections;
using Holoville.HOTween;
using solvoLix.GUI;
using solvoLix.Manager;
using solvoLix.View;
using UnityEngine;

public class ZZVRP_StageStart : ZZViewReceiverPanel
{
    public void ShowStageStart(Hashtable _parameter)
    {
        StartCoroutine(ShowStageStartAnimation(_parameter));
        PlayStartSound();
    }

    private IEnumerator ShowStageStartAnimation(Hashtable _parameter)
    {
        // #Sound# FX Ready Go
        ZZSoundManager.Instance.PlayEffect("16_vo_ready");
        yield return new WaitForSeconds(2f);
        ShowGameStartShake();
        ZZSoundManager.Instance.PlayEffect("16_vo_go");
        yield return new WaitForSeconds(0.3f);
        this.EndOfAnimation();
    }

    private void ShowGameStartShake()
    {
        GameObject root = GameObject.Find("Root");
        iTween.ShakePosition(root, new Vector3(40, 40, 0), 0.2f);
    }

    private void PlayStartSound()
    {
        if (ZZGlobalSingletonData<ZZDP_Game>.Instance.IsStageMode)
        {
            // Random.Range with integers excludes the upper bound, so the values 0 and 1 pick the
            // two stage tracks with equal chance.
            if (Random.Range(0, 2) == 0)
                ZZSoundManager.Instance.PlayBGM("stage1_v3");
            else
                ZZSoundManager.Instance.PlayBGM("stage2_v1");
        }
        else
        {
            ZZSoundManager.Instance.PlayBGM("h19_blitztheme");
        }
    }

    private void EndOfAnimation()
    {
        gameObject.SetActive(false);
        collider.enabled = false;
    }
}
