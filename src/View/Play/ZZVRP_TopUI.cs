using System;
using System.Collections;
using System.Collections.Generic;
using solvoLix;
using solvoLix.Definition.Type;
using solvoLix.Scene;
using solvoLix.View;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;
using EaseType = Holoville.HOTween.EaseType;
using TweenParms = Holoville.HOTween.TweenParms;

public class ZZVRP_TopUI : solvoLix.View.ZZViewReceiverPanel 
{
    /// <summary>
    /// Seconds left as last read from the stage data. Timed stages seed the countdown from it;
    /// count stages show it as a digit display.
    /// </summary>
    float stageTime;
    /// <summary>
    /// The stage's starting time, fixed by InitStageGUI. Bar fractions and star-icon positions
    /// divide by it, so InitStageGUI must run before any of them.
    /// </summary>
    float maxStageTime;
    /// <summary>
    /// The live countdown that ElapseTime decrements every frame. Continue and clear handlers
    /// overwrite it so a running loop carries on from the new value.
    /// </summary>
    float elapseTime;
    bool isCountMode;
    bool isPaused;

    /// <summary>
    /// A one-shot freeze length in seconds. ElapseTime waits this long at its next loop pass, then
    /// resets it to zero.
    /// </summary>
    float stopTime;

    float twoGradeTime;
    float threeGradeTime;
    /// <summary>
    /// Latches so each missed-star animation plays only once per run. The continue handlers clear
    /// them so the animations can play again.
    /// </summary>
    bool isAnimTwoGrade;
    bool isAnimThreeGrade;

    Tweener blinkProgressBar;

    /// <summary>
    /// Filled lazily on first read; the Count check keeps entries from being added twice. Each
    /// entry pairs an incoming message name with a handler here. Several names share a handler:
    /// ShowWrongMatch also goes to ShowComboBreak, StopTime pauses like ShowPauseMenu, and
    /// RestartTime resumes like HidePauseMenu.
    /// </summary>
    public override List<ViewReceiverMessageInformation>MessageInformations { get {
        
        if (messageInformations.Count <= 0)
        {
            messageInformations.Add(new ViewReceiverMessageInformation("ShowComboBreak", "ShowComboBreak"));
            messageInformations.Add(new ViewReceiverMessageInformation("ShowWrongMatch", "ShowComboBreak"));
            messageInformations.Add(new ViewReceiverMessageInformation("UpdateTime", "UpdateTime"));
            messageInformations.Add(new ViewReceiverMessageInformation("ShowPauseMenu", "StartPauseGame"));
            messageInformations.Add(new ViewReceiverMessageInformation("HidePauseMenu", "StopPauseGame"));
            messageInformations.Add(new ViewReceiverMessageInformation("UpdateScore", "UpdateStageScore"));
            messageInformations.Add(new ViewReceiverMessageInformation("StopTime", "StartPauseGame"));
            messageInformations.Add(new ViewReceiverMessageInformation("RestartTime", "StopPauseGame"));
        }
        return messageInformations;

    } }

    public void InitStageGUI(Hashtable _parameter)
    {
        ZZDP_Game gameDP = ZZGlobalSingletonData<ZZDP_Game>.Instance;
        ZZDP_Stage stage = gameDP.GetCurrentStage();
        // Both fields start equal, so the time bar begins full at a fraction of 1.
        maxStageTime = stageTime = stage.GetCurrentTime();
        isCountMode = stage.IsInCountMode();

        // The two-star threshold comes from OneStarTime and the three-star threshold from
        // TwoStarTime. When remaining time drops to a threshold, that star's miss animation plays.
        twoGradeTime = stage.OneStarTime;
        threeGradeTime = stage.TwoStarTime;

        // Remove(0, 5) drops the first five characters of the stage name, so a name shorter than
        // five characters throws ArgumentOutOfRangeException.
        labels["Label - LevelValue"].Text = stage.Name.Remove(0, 5);
        labels["Label - ScoreValue"].Text = "0";

        // Only one of the two stage panels is shown. The star icons are placed on whichever panel
        // matches the mode.
        if (isCountMode)
        {
            guiObjects["Panel - CountStage"].SetActive(true);
            guiObjects["Panel - TimeStage"].SetActive(false);

            UpdateCountNumber(stageTime);
            UpdateGradeIconPosition(true,twoGradeTime,threeGradeTime);
        }
        else
        {
            guiObjects["Panel - TimeStage"].SetActive(true);
            guiObjects["Panel - CountStage"].SetActive(false);

            labels["Label - TimeNumber"].Text = stageTime.ToString("00.0");
            UpdateGradeIconPosition(false, twoGradeTime, threeGradeTime);
        }

        if (gameDP.IsItemTimeBonusActive)
        {
            guiObjects["Sprite - IconTime"].SetActive(true);
        }
        else
        {
            guiObjects["Sprite - IconTime"].SetActive(false);
        }
        if (gameDP.IsItemComboBonusActive)
        {
            guiObjects["Sprite - IconCombo"].SetActive(true);
        }
        else
        {
            guiObjects["Sprite - IconCombo"].SetActive(false);
        }

        if (gameDP.IsItemEasyModeActive)
        {
            guiObjects["Sprite - IconEasy"].SetActive(true);
        }
        else
        {
            guiObjects["Sprite - IconEasy"].SetActive(false);
        }

    }

    /// <summary>
    /// Splits the value into hundreds, tens and ones labels. For 127.5: 127.5/100 gives 1,
    /// (int)12.75 % 10 gives 2, and (int)(127.5 % 10) gives 7. For 7, the hundreds and tens labels
    /// show a blank and the ones label shows 7.
    /// </summary>
    void UpdateCountNumber(float _stageTime)
    {
        int number = (int)(_stageTime / 100);
        if (number == 0)
        {
            labels["Label - CountNumber100"].Text = " ";
        }
        else
        {
            labels["Label - CountNumber100"].Text = number.ToString();
        }

        number = (int)(_stageTime / 10);
        number %= 10;
        if (number == 0)
        {
            labels["Label - CountNumber10"].Text = " ";
        }
        else
        {
            labels["Label - CountNumber10"].Text = number.ToString();
        }


        // The ones digit is always written, so a value of 0 still shows "0".
        number = (int)(_stageTime % 10);
        labels["Label - CountNumber1"].Text = number.ToString();
    }

    void UpdateGradeIconPosition(bool _isCount, float _twoGrade, float _threeGrade)
    {
        // Maps a threshold's share of maxStageTime onto -240..240. With maxStageTime 60, a
        // threshold of 30 lands at 0 and 15 lands at -120.
        float twoPos = 480*(_twoGrade / maxStageTime)-240;
        float threePos = 480 * (_threeGrade / maxStageTime) - 240;

        if (!_isCount)
        {
            guiObjects["Panel - TwoStar"].transform.localPosition = new Vector3(twoPos,0,-5);
            guiObjects["Panel - ThreeStar"].transform.localPosition = new Vector3(threePos,0, -5);
        }
        else
        {
            guiObjects["Panel - TwoStar_Count"].transform.localPosition = new Vector3(twoPos, 0, -5);
            guiObjects["Panel - ThreeStar_Count"].transform.localPosition = new Vector3(threePos, 0, -5);
        }
    }

    public void ShowGameStart(Hashtable _parameter)
    {
        ShowTimeHighlight();
        // ElapseTime returns at once in count mode, so only timed stages get a ticking clock.
        StartCoroutine(ElapseTime());
    }

    void ShowTimeHighlight()
    {
        // Pulses the time label: Y scale goes to 2.5 in 0.15 s, then a second tween brings it back
        // to 1. The false flag makes both targets absolute scales. The Sequence plays the two
        // tweens one after the other.
        Tweener t = HOTween.To(guiObjects["Label - TimeNumber"].transform, 0.15f, new TweenParms().Prop("localScale", new Vector3(1, 2.5f, 1), false).Ease(EaseType.Linear));
        Tweener p = HOTween.To(guiObjects["Label - TimeNumber"].transform, 0.15f, new TweenParms().Prop("localScale", new Vector3(1, 1, 1), false).Ease(EaseType.Linear));
        Sequence s = new Sequence();
        s.Append(t);
        s.Append(p);
        s.Play();
    }

    public void ShowWaveInfo()
    {
        
    }

    IEnumerator ElapseTime()
    {
        if (isCountMode)
            yield break;

        elapseTime = stageTime;

        // Keeps looping until time runs out. Per pass: a pending freeze from stopTime is served
        // once; while paused, the loop only waits a frame; otherwise it subtracts frame time,
        // refreshes the label and bar, and checks the star thresholds.
        while (elapseTime > 0)
        {
            if (stopTime > 0)
            {
                Debug.Log("stop time");
                yield return new WaitForSeconds(stopTime);
                stopTime = 0;
            }

            if (isPaused)
            {
                // Waiting a frame and skipping the decrement keeps the clock frozen without ending
                // the coroutine.
                yield return new WaitForEndOfFrame();
                continue;
            }
       
            yield return new WaitForEndOfFrame();
            
            elapseTime-= Time.deltaTime;
            labels["Label - TimeNumber"].Text = elapseTime.ToString("00.0");
            progressBars["ProgressBar - Time"].Value = elapseTime / maxStageTime;

            // The else-if lets at most one threshold animation start per frame. The three-star
            // check runs first.
            if (!isAnimThreeGrade&&threeGradeTime >= elapseTime)
            {
                isAnimThreeGrade = true;
                ShowMissGradeAnim(false, "Panel - ThreeStar");
            }
            else if (!isAnimTwoGrade && twoGradeTime >= elapseTime)
            {
                isAnimTwoGrade = true;
                ShowBlinkProgressBar();
                ShowMissGradeAnim(false, "Panel - TwoStar");
            }
        }

        // The last decrement can leave elapseTime slightly below zero, so the label is set to
        // exactly zero here.
        labels["Label - TimeNumber"].Text = "00.0";
    }

    /// <summary>
    /// Count-stage counterpart of the ElapseTime tick. The remaining amount comes from stage data,
    /// the digits update at once, and the count bar tweens to the new fraction over 0.2 s.
    /// </summary>
    public void UpdateTime(Hashtable _parameter)
    {
        ZZDP_Game gameDP = ZZGlobalSingletonData<ZZDP_Game>.Instance;
        ZZDP_Stage stage = gameDP.GetCurrentStage();

        stageTime = stage.GetCurrentTime();
        UpdateCountNumber(stageTime);
        HOTween.To(progressBars["ProgressBar - Count"], 0.2f, "Value", stageTime/maxStageTime);

        if (!isAnimThreeGrade && threeGradeTime >= stageTime)
        {
            isAnimThreeGrade = true;
            ShowMissGradeAnim(true, "Panel - ThreeStar_Count");
        }
        else if (!isAnimTwoGrade && twoGradeTime >= stageTime)
        {
            isAnimTwoGrade = true;
            ShowBlinkProgressBar();
            ShowMissGradeAnim(true, "Panel - TwoStar_Count");
        }
    }

    public void UpdateStageContinue(Hashtable _parameter)
    {
        ZZDP_Game gameDP = ZZGlobalSingletonData<ZZDP_Game>.Instance;
        ZZDP_Stage stage = gameDP.GetCurrentStage();
        bool isCount = stage.IsInCountMode();

        // Any blinking bar tween is stopped before the refill animation runs.
        HideBlinkProgressBar();

        if(isCount)
            ShowGameCountUp(_parameter);
        else
            ShowGameTimeUp(_parameter);
    }

    void HideBlinkProgressBar()
    {
        if (blinkProgressBar != null)
        {
            blinkProgressBar.Kill();
        }
    }

    void ShowBlinkProgressBar()
    {
    }

    void ShowMissGradeAnim(bool _isCount, string _gradeName)
    {
        // Shakes the star's rotation up to 60 degrees for 0.8 s. The scale grows to 2 over 0.2 s,
        // and the final 0.2 s delay starts the shrink back to 1 only after the grow ends.
        Transform spriteTrans = ZZExt_Transform.FindChildWithName(guiObjects[_gradeName].transform, "Sprite - Star");

        HOTween.Shake(spriteTrans, 0.8f, "localRotation", Quaternion.Euler(new Vector3(0,0,60)), 0.1f, 0.12f);
        HOTween.To(spriteTrans, 0.2f, "localScale", new Vector3(2,2,2));
        HOTween.To(spriteTrans, 0.2f, "localScale", Vector3.one, false, EaseType.Linear, 0.2f);
    }

    public void StopGameTime(Hashtable _parameter)
    {
        // ElapseTime picks this up on its next pass and freezes for 1.6 s. In count mode no loop
        // runs, so it has no effect there.
        stopTime = 1.6f;
    }

    public void ShowGameOver(Hashtable _parameter)
    {
        // Game over reuses the pause flag, so the countdown stops decrementing but the coroutine
        // stays alive.
        isPaused = true;
    }

    public void StartPauseGame(Hashtable _parameter)
    {
        isPaused = true;
    }

    public void StopPauseGame(Hashtable _parameter)
    {
        isPaused = false;
    }

    public void ShowStageClear(Hashtable _parameter)
    {
        ZZDP_Game gameDP = ZZGlobalSingletonData<ZZDP_Game>.Instance;
        ZZDP_Stage stage = gameDP.GetCurrentStage();
        
        ShowTimeHighlight();
        stageTime = stage.GetCurrentTime();
        float prevValue = elapseTime;
        // elapseTime jumps to the new value at once, while the iTween only animates what is
        // displayed. UpdateStageTimeValue is found by name on this GameObject.
        elapseTime = stageTime;
        
        iTween.ValueTo(this.gameObject, iTween.Hash(
            "from", prevValue ,
            "to", stageTime,
            "time", 0.3f,
            "onupdate", "UpdateStageTimeValue"));
    }

    public void ShowGameTimeUp(Hashtable _parameter)
    {
        ZZDP_Game gameDP = ZZGlobalSingletonData<ZZDP_Game>.Instance;
        ZZDP_Stage stage = gameDP.GetCurrentStage();

        // Clearing the latches lets the star miss animations replay against the new time.
        isAnimTwoGrade = false;
        isAnimThreeGrade = false;

        // Holds a running countdown for 0.3 s, matching the refill tween.
        // CompleteStageContinueValue clears it when the tween ends.
        stopTime = 0.3f;
        ShowTimeHighlight();
        stageTime = stage.GetCurrentTime();
        float prevValue = elapseTime;
        elapseTime = stageTime;

        iTween.ValueTo(this.gameObject, iTween.Hash(
            "from", prevValue,
            "to", stageTime,
            "time", 0.3f,
            "onupdate", "UpdateStageTimeValue",
            "oncomplete", "CompleteStageContinueValue"));
    }

    public void ShowGameCountUp(Hashtable _parameter)
    {
        ZZDP_Game gameDP = ZZGlobalSingletonData<ZZDP_Game>.Instance;
        ZZDP_Stage stage = gameDP.GetCurrentStage();

        isAnimTwoGrade = false;
        isAnimThreeGrade = false;

        // Mirrors ShowGameTimeUp but animates the count digits and bar instead of the time label.
        stopTime = 0.3f;
        ShowTimeHighlight();
        stageTime = stage.GetCurrentTime();
        float prevValue = elapseTime;
        elapseTime = stageTime;

        iTween.ValueTo(this.gameObject, iTween.Hash(
            "from", prevValue,
            "to", stageTime,
            "time", 0.3f,
            "onupdate", "UpdateStageCountValue",
            "oncomplete", "CompleteStageContinueValue"));
    }

    /// <summary>
    /// Runs as the iTween oncomplete callback. It clears any freeze and pause, starts a new
    /// countdown (which exits at once in count mode), and notifies the scene that the continue
    /// animation has finished.
    /// </summary>
    public void CompleteStageContinueValue()
    {
        stopTime = 0;
        isPaused = false;

        StartCoroutine(ElapseTime());
        ZZScene.Instance.SendMessage("OnCallCompleteContinueAnim");
    }

    public void ShowFeverSkillFever(Hashtable _parameter)
    {
        ZZDP_Game gameDP = ZZGlobalSingletonData<ZZDP_Game>.Instance;
        float feverTime = gameDP.FeverTime;

        // Freezes the clock for the fever length plus one second; a FeverTime of 5 gives a 6 s
        // hold.
        stopTime = feverTime + 1;
    }

    public void ShowFeverSkillBombAll(Hashtable _parameter)
    {
        // The parameter must hold a boxed float under "stopTime". A missing key unboxes null and
        // throws NullReferenceException; any other boxed type throws InvalidCastException.
        stopTime = (float)_parameter["stopTime"];
    }

    void UpdateStageTimeValue(float _value)
    {
        labels["Label - TimeNumber"].Text = _value.ToString("00.0");
        progressBars["ProgressBar - Time"].Value = _value / maxStageTime;
    }

    void UpdateStageCountValue(float _value)
    {
        UpdateCountNumber(_value);
        progressBars["ProgressBar - Count"].Value = _value / maxStageTime;
    }

    public IEnumerator ShowItemUpdateScore(Hashtable _parameter)
    {
        int preScore = (int)_parameter["preTotalScore"];
        int score = (int) _parameter["totalScore"];

        // An unchanged score skips the pulse, the count-up and the race message alike.
        if (preScore == score)
        {
            yield break;
        }

        Tweener act1 = HOTween.To(guiObjects["Panel - ScoreNumber"].transform, 0.1f, new TweenParms().Prop("localScale", new Vector3(1, 2.5f, 1), false).Ease(EaseType.Linear));
        Tweener act2 = HOTween.To(guiObjects["Panel - ScoreNumber"].transform, 0.1f, new TweenParms().Prop("localScale", new Vector3(1, 1, 1), false).Ease(EaseType.Linear));

        Sequence seq = new Sequence();
        seq.Append(act1);
        seq.Append(act2);
        seq.Play();

        // The two 0.1 s pulse tweens take 0.2 s in total, so the count-up starts just after the
        // pulse.
        yield return new WaitForSeconds(0.25f);

        iTween.ValueTo(this.gameObject, iTween.Hash(
            "from", (float)preScore,
            "to", (float)score,
            "time", 0.3f,
            "onupdate", "UpdateScoreValue"));

        // RequireReceiver makes Unity report an error if nothing on the race panel handles
        // ProcessRaceMove.
        guiObjects["Panel - ScoreRace"].SendMessage("ProcessRaceMove", _parameter, SendMessageOptions.RequireReceiver);
    }

    public void ShowComboBreak(Hashtable _parameter)
    {
    }

    public void ShowFadeOutUI()
    {
        // Starts move tweens on the UI and score-race panels, while the score number is hidden at
        // once.
        ZZTweener.MoveTo(guiObjects["Panel - UI"].transform, 1.0f, new Vector3(0, 200, 0), 0, true, EaseType.EaseOutQuad);
        ZZTweener.MoveTo(guiObjects["Panel - ScoreRace"].transform, 1.0f, new Vector3(-200, 0, 0), 0, true, EaseType.EaseOutQuad);
        guiObjects["Panel - ScoreNumber"].SetActive(false);
    }

    public void ShowFadeOutStageUI()
    {
        ZZTweener.MoveTo(guiObjects["Panel - UI"].transform, 1.0f, new Vector3(0, 200, 0), 0, true, EaseType.EaseOutQuad);
    }

    public void UpdateStageScore(Hashtable _parameter)
    {
        int prevScore = (int)_parameter["preTotalScore"];
        int score = (int)_parameter["totalScore"];

        // Counts the score label from the previous total to the new one over 0.2 s, calling
        // UpdateStageScoreValue on each step.
        ZZTweener.ValueTo(this.gameObject, prevScore, score, 0.2f, "UpdateStageScoreValue", 0);
    }

    void UpdateStageScoreValue(float _value)
    {
        // Truncates the tweened float and groups thousands: 1234567.8 shows as "1,234,567" with a
        // comma-grouping culture.
        labels["Label - ScoreValue"].Text = ((int)_value).ToString("#,##0");
    }
}
