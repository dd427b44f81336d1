/*
 * Runs the stage result screen. ShowStageResult fills the player, rank, exp, high score and gold
 * labels from the global game data and the parameter table, then starts a coroutine. The coroutine
 * slides the text panel, counts each statistic up in turn, and moves the gained gold into the
 * total. It then shows either the completed-quest list or the Exit and Retry buttons. The
 * parameter table is kept in currentParameter so ShowNextResult can later step between the quest
 * list and the final buttons, with endResultState recording which comes next. Quest tutorial steps
 * are raised by broadcasting a view message when the current tutorial is QT_3 or QT_12.
 */
using System.Collections;
using System.Collections.Generic;
using solvoLix.Scene;
using UnityEngine;

public class ZZVRP_StageResultText : solvoLix.View.ZZViewReceiverPanel
{
    /// <summary>
    /// Label that UpdateTextValue writes to; the animation coroutine switches it before each
    /// count-up tween.
    /// </summary>
    private string currentLabelName = string.Empty;
    /// <summary>
    /// Score that UpdateScoreValue compares against. It is set from the parameter's highScore
    /// during the animation, not from the local read in ShowStageResult.
    /// </summary>
    private int highScore = 0;
    /// <summary>
    /// Gold total before this stage's gain, because ShowStageResult subtracts gainGold from the
    /// passed total.
    /// </summary>
    private int totalGold = 0;
    private int gainGold = 0;
    private Hashtable currentParameter;
    /// <summary>
    /// False until the quest list has been shown; once true, the next ShowNextResult hides the list
    /// and reveals Exit and Retry.
    /// </summary>
    private bool endResultState = false;
    /// <summary>
    /// Set whenever a first tutorial step is raised, so the follow-up step in the else branch of
    /// ShowNextResultAnimation is shown only after one.
    /// </summary>
    private bool hasShownTutorial = false;
    public void ShowStageResult(Hashtable _parameter)
    {
        ZZDP_Game gameData = ZZGlobalSingletonData<ZZDP_Game>.Instance;
        ZZDP_Player playerData = gameData.Player;
        // This local hides the highScore field and is used only for the label below.
        int highScore = gameData.BlitzHighScore;
        int rank = playerData.Rank;
        int exp = playerData.Exp;
        gainGold = (int)_parameter["gainGold"];
        totalGold = (int)_parameter["totalGold"];
        // Example: a totalGold of 1000 with a gainGold of 200 leaves 800 here, so the total label
        // starts at the amount before the gain.
        totalGold -= gainGold;
        float expRate = playerData.CalculateExpRate();
        string userName = gameData.UserName;

        labels["Label - PlayerName"].Text = userName;
        labels["Label - RankValue"].Text = rank.ToString();
        labels["Label - LeftExpValue"].Text = exp.ToString();
        progressBars["ProgressBar - LeftExp"].Value = expRate;
        labels["Label - HighscoreValue"].Text = highScore.ToString("#,##0");
        labels["Label - GainGoldValue"].Text = gainGold.ToString("#,##0");
        labels["Label - TotalGoldValue"].Text = totalGold.ToString("#,##0");
        
        StartCoroutine(StartStageResultAnimation(_parameter));
        // Stored after the coroutine starts. The coroutine reads its own argument, while
        // ShowNextResult depends on this field having been set.
        currentParameter = _parameter;
    }

    private void UpdateTextValue(float _value)
    {
        // CeilToInt rounds fractional tween values up, so 4.2 shows as 5 and the label lands on
        // the target at the end.
        labels[currentLabelName].Text = Mathf.CeilToInt(_value).ToString("#,##0");
    }

    private void UpdateGainGoldValue(float _value)
    {
        int currentValue = Mathf.CeilToInt(_value);
        labels["Label - GainGoldValue"].Text = currentValue.ToString("#,##0");
        // Gold moves out of the gain label and into the total. With totalGold 800 and gainGold
        // 200, a tween value of 50 shows 50 and 950, and a value of 0 shows 0 and 1000.
        labels["Label - TotalGoldValue"].Text = (totalGold + (gainGold - currentValue)).ToString("#,##0");
    }
    public void ShowNextResult(Hashtable _parameter)
    {
        StartCoroutine(ShowNextResultAnimation());
    }

    private IEnumerator ShowNextResultAnimation()
    {
        // Requires ShowStageResult to have stored currentParameter, holding a completeQuests list.
        List<Hashtable> completeQuests = (List<Hashtable>)currentParameter["completeQuests"];
        if (completeQuests.Count > 0 && !endResultState)
        {
            guiObjects["Panel - QuestList_Result"].SetActive(true);
            guiObjects["Button - Next"].SetActive(false);
            guiObjects["Panel - RankingList_Result"].SendMessage("HideUserRankingResult");
            guiObjects["Panel - QuestList_Result"].SendMessage("ShowResultQuestList", currentParameter);
            yield return new WaitForSeconds(0.5f);
            guiObjects["Button - Next"].SetActive(true);

            endResultState = true;

            // TUTORIAL
            if (ZZGlobalSingletonData<ZZDP_Game>.Instance.CurrentQuestTutorial == QuestTutorial.QT_3)
            {
                hasShownTutorial = true;
                StartCoroutine(ShowQuestTutorial(3, 0));
            }
            else if (ZZGlobalSingletonData<ZZDP_Game>.Instance.CurrentQuestTutorial == QuestTutorial.QT_12)
            {
                hasShownTutorial = true;
                StartCoroutine(ShowQuestTutorial(12, 0));
            }
        }
        else
        {
            // Reached on the second Next press, or on the first if no quests were completed or the
            // animation has already set endResultState.
            guiObjects["Panel - RankingList_Result"].SendMessage("HideUserRankingResult");
            guiObjects["Panel - QuestList_Result"].SetActive(true);
            guiObjects["Panel - QuestList_Result"].SendMessage("HideResultQuestList");
            guiObjects["Button - Next"].SetActive(false);
            yield return new WaitForSeconds(0.3f);
            guiObjects["Button - Exit"].SetActive(true);
            guiObjects["Button - Retry"].SetActive(true);

            // TUTORIAL
            if (ZZGlobalSingletonData<ZZDP_Game>.Instance.CurrentQuestTutorial == QuestTutorial.QT_3)
            {
                if (hasShownTutorial)
                    StartCoroutine(ShowQuestTutorial(4, 0));
            }
            else if (ZZGlobalSingletonData<ZZDP_Game>.Instance.CurrentQuestTutorial == QuestTutorial.QT_12)
            {
                if (hasShownTutorial)
                    StartCoroutine(ShowQuestTutorial(13, 0));
            }
        }
    }

    private IEnumerator StartStageResultAnimation(Hashtable _parameter)
    {
        List<Hashtable> completeQuests = (List<Hashtable>)_parameter["completeQuests"];

        yield return new WaitForSeconds(0.5f);

        // TUTORIAL
        if (ZZGlobalSingletonData<ZZDP_Game>.Instance.CurrentQuestTutorial == QuestTutorial.QT_3)
        {
            hasShownTutorial = true;
            StartCoroutine(ShowQuestTutorial(4, 0));
        }
        else if (ZZGlobalSingletonData<ZZDP_Game>.Instance.CurrentQuestTutorial == QuestTutorial.QT_12
            && completeQuests.Count > 0)
        {
            hasShownTutorial = true;
            StartCoroutine(ShowQuestTutorial(13, 0));
        }

        // Slides the text panel to x -615 over 0.2 s; the wait that follows has the same length,
        // so counting starts after the slide ends.
        ZZTweener.MoveTo(guiObjects["Panel - Text"].transform, 0.2f, 
            new Vector3(-615f, 0, 0), 0, true, Holoville.HOTween.EaseType.EaseInOutQuad, 0) ;

        yield return new WaitForSeconds(0.2f);

        float animationDuration = 0.4f;
        int removeTile = (int)_parameter["removeTile"];
        int removePetTile = (int)_parameter["removePetTile"];
        int maxCombo = (int)_parameter["maxCombo"];
        int missCount = (int)_parameter["missCount"];
        this.highScore = (int)_parameter["highScore"];

        currentLabelName = "Label - RemoveTileValue";
        // Each count-up waits its duration plus 0.1 s before currentLabelName changes, so late
        // callbacks from one tween do not write into the next label.
        ZZTweener.ValueTo(gameObject, 0, removeTile, animationDuration, "UpdateTextValue", 0);
        yield return new WaitForSeconds(animationDuration + 0.1f);

        currentLabelName = "Label - RemovePetTileValue";
        ZZTweener.ValueTo(gameObject, 0, removePetTile, animationDuration, "UpdateTextValue", 0);
        yield return new WaitForSeconds(animationDuration + 0.1f);

        currentLabelName = "Label - MaxComboValue";
        ZZTweener.ValueTo(gameObject, 0, maxCombo, animationDuration, "UpdateTextValue", 0);
        yield return new WaitForSeconds(animationDuration + 0.1f);

        currentLabelName = "Label - MissValue";
        ZZTweener.ValueTo(gameObject, 0, missCount, animationDuration, "UpdateTextValue", 0);
        yield return new WaitForSeconds(animationDuration + 0.1f);

        // Counts the gain down from gainGold to 0 while UpdateGainGoldValue adds the difference to
        // the total label.
        ZZTweener.ValueTo(gameObject, gainGold, 0, animationDuration, "UpdateGainGoldValue", 0);
        yield return new WaitForSeconds(animationDuration + 0.5f);

        if (completeQuests.Count > 0)
        {
            guiObjects["Panel - QuestList_Result"].SetActive(true);
            guiObjects["Panel - QuestList_Result"].SendMessage("ShowResultQuestListNew", _parameter);
            // The quest list gets 3 s before the end state is set and the buttons appear.
            yield return new WaitForSeconds(3f);

            endResultState = true;

            guiObjects["Button - Exit"].SetActive(true);
            guiObjects["Button - Retry"].SetActive(true);
        }
        else
        {
            guiObjects["Button - Exit"].SetActive(true);
            guiObjects["Button - Retry"].SetActive(true);
        }

        yield return null;
    }

    private void UpdateScoreValue(float _value)
    {
        int currentValue = Mathf.CeilToInt(_value);
        // Once the counted score passes highScore, the high score label follows it and the
        // new-record sprite is turned on.
        if (currentValue > highScore)
        {
            labels["Label - ScoreValue"].Text = currentValue.ToString("#,##0");
            labels["Label - HighscoreValue"].Text = currentValue.ToString("#,##0");
            guiObjects["Sprite - NewHighScore"].SetActive(true);
        }
        else
        {
            labels["Label - ScoreValue"].Text = currentValue.ToString("#,##0");
        }
    }

    public IEnumerator ShowQuestTutorial(int _index, float _delay)
    {
        yield return new WaitForSeconds(_delay);

        Hashtable param = new Hashtable();
        param.Add("index", _index);

        // Every view receiver gets the message, with the tutorial step number under the index key.
        ZZScene.Instance.BroadCastViewMessage("ShowQuestTutorial", param);
    }
}
