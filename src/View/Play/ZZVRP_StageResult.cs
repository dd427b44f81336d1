/*
 * Drives the stage-result screen by reacting to named view messages: the stage-clear presentation,
 * the quest-clear list, the ranking-change animation, and hiding or disabling their buttons. Each
 * message name matches a public method here that takes a Hashtable. The clear screen runs as one
 * coroutine that staggers sounds, skeleton animations, a per-grade star reveal, score and gold
 * count-ups and finally the buttons. The ranking animation reads the server's stage-complete reply
 * from a global singleton and builds friend rows into the shared rankingItemObjects list. It then
 * moves the rows past the player's row and swaps rank numbers on each overlap through SendMessage.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using solvoLix.View;
using solvoLix.Util;
using solvoLix.Manager;
using Packet.Web;

public class ZZVRP_StageResult : ZZViewReceiverPanel {
    /// <summary>
    /// The list is filled lazily on the first read, only while it is empty, so the seven entries
    /// are added once and later reads return the same list. Each entry repeats one name twice, and
    /// that name equals a public handler method below.
    /// </summary>
    public override List<solvoLix.Definition.Type.ViewReceiverMessageInformation> MessageInformations
    {
        get
        {
            if(messageInformations.Count <= 0)
            {
                messageInformations.Add(new solvoLix.Definition.Type.ViewReceiverMessageInformation(
                    "ShowStageResult",
                    "ShowStageResult"
                    ));

                messageInformations.Add(new solvoLix.Definition.Type.ViewReceiverMessageInformation(
                    "ShowStageResultQuest",
                    "ShowStageResultQuest"
                    ));

                messageInformations.Add(new solvoLix.Definition.Type.ViewReceiverMessageInformation(
                    "ShowStageResultRanking",
                    "ShowStageResultRanking"
                    ));

                messageInformations.Add(new solvoLix.Definition.Type.ViewReceiverMessageInformation(
                    "HideStageResultQuest",
                    "HideStageResultQuest"
                    ));

                messageInformations.Add(new solvoLix.Definition.Type.ViewReceiverMessageInformation(
                    "HideStageResultRanking",
                    "HideStageResultRanking"
                    ));

                messageInformations.Add(new solvoLix.Definition.Type.ViewReceiverMessageInformation(
                    "DisableStageClearButtons",
                    "DisableStageClearButtons"
                    ));

                messageInformations.Add(new solvoLix.Definition.Type.ViewReceiverMessageInformation(
                    "DisableStageOverButtons",
                    "DisableStageOverButtons"
                    ));
            }

            return messageInformations;
        }
    }

    public void ShowStageResult(Hashtable _parameter)
    {
        // The caller must put a boxed bool under "isGameOver"; a missing key yields null and the
        // unboxing cast throws. Only a false value starts a coroutine here.
        bool isGameOver = (bool)_parameter["isGameOver"];

        if(isGameOver == true)
        {
        }
        else
        {
            StartCoroutine(StartStageClearAnimation(_parameter));
        }
    }

    /// <summary>
    /// Plays the failure effect and result BGM, shows the game-over panel and starts "Appear" on
    /// three skeletons. Every key used must exist in the name-keyed dictionaries.
    /// </summary>
    private void StartStageGameOverAnimation(Hashtable _parameter)
    {
        ZZSoundManager.Instance.PlayEffect("30_ui_over", true);
        ZZSoundManager.Instance.PlayBGM("h19_ResultFail", false);
        guiObjects["Panel - GameOver"].SetActive(true);

        skelAnimators["Skel - BG"].Play("Appear", false);
        skelAnimators["Skel - Gate"].Play("Appear", false);
        skelAnimators["Skel - GamOver"].Play("Appear", false);

    }

    private IEnumerator PlayClearSound()
    {
        // The fade runs as its own coroutine, so the clear effect starts at once over the fading
        // music. The result BGM starts only after the 5-second wait.
        StartCoroutine(ZZSoundManager.Instance.FadeDownBGM(0.3f));
        ZZSoundManager.Instance.PlayEffect("ui-clearse", true);
        yield return new WaitForSeconds(5f);
        ZZSoundManager.Instance.PlayBGM("h19_ResultClear");
    }

    /// <summary>
    /// Timeline for a grade of 3: panel and stage name at 0 s; stars at 1.5, 1.8 and 2.1 s; the
    /// loop ends at 2.4 s; score banner and count-up at 3.9 s; gold at 4.5 s; buttons at 5.5 s.
    /// </summary>
    IEnumerator StartStageClearAnimation(Hashtable _parameter)
    {
        StartCoroutine(PlayClearSound());
        guiObjects["Panel - StageClear"].SetActive(true);
        
        ZZDP_Stage dpStage = ZZGlobalSingletonData<ZZDP_Game>.Instance.GetCurrentStage();

        labels["Label - StageValue"].Text = dpStage.Name.ToUpper();

        skelAnimators["Skel - StageClear_BG"].Play("Appear", false);
        skelAnimators["Skel - StageClear_BG"].PlayQueue("Idle", true);
        skelAnimators["Skel - StageClear_Gate"].Play("Appear", false);
        skelAnimators["Skel - StageClear_Mirror"].Play("Appear", false);
        skelAnimators["Skel - StageClear_Message"].Play("Appear", false);

        yield return new WaitForSeconds(1.5f);

        // Runs i from 1 to CurrentGrade inclusive, so grade 0 shows no stars. Objects named "Skel
        // - Star1" up to "Skel - StarN" must exist for the reached grade, in both dictionaries.
        for(int i = 1; i < (int)dpStage.CurrentGrade + 1; i++)
        {
            guiObjects["Skel - Star" + i].SetActive(true);
            skelAnimators["Skel - Star" + i].Play("Star" + i, false);
            ZZSoundManager.Instance.PlayEffect("35_ui_star", true);
            // The delayed effects run as separate coroutines, so their 1 s and 1.8 s delays do not
            // hold up the 0.3 s stagger between stars.
            StartCoroutine(ZZSoundManager.Instance.PlayEffectWithDelay("35-1_ui_starup", 1f));
            StartCoroutine(ZZSoundManager.Instance.PlayEffectWithDelay("36_ui_starspin", 1.8f));
            yield return new WaitForSeconds(0.3f);
        }

        yield return new WaitForSeconds(1.5f);


        guiObjects["Panel - Score"].SetActive(true);
        skelAnimators["Skel - StageClear_ScoreBanner"].gameObject.SetActive(true);
        skelAnimators["Skel - StageClear_ScoreBanner"].Play("Appear Score2", false);
        // Counts from 0 to the game score over 1 second and passes the name of UpdateScoreValue as
        // the per-step callback, which rewrites the label each step.
        ZZTweener.ValueTo(gameObject, 0, ZZGlobalSingletonData<ZZDP_Game>.Instance.Score, 1f, "UpdateScoreValue");

        yield return new WaitForSeconds(0.6f);

        guiObjects["Panel - Gold"].SetActive(true);
        ZZTweener.ValueTo(gameObject, 0, ZZGlobalSingletonData<ZZDP_Game>.Instance.StageGold, 1f, "UpdateGoldValue");

        yield return new WaitForSeconds(1f);

        guiObjects["Button - StageClear_Retry"].SetActive(true);
        guiObjects["Button - StageClear_Home"].SetActive(true);
        guiObjects["Button - StageClear_Share"].SetActive(true);
    }

    /// <summary>
    /// Polls once per frame until the background skeleton stops playing, then switches it to
    /// "GameOver_Idle", so the idle starts only after the current animation ends.
    /// </summary>
    IEnumerator CheckGameOverAnim()
    {
        while(skelAnimators["Skel - BG"].IsPlaying())
        {
            yield return new WaitForEndOfFrame();
        }

        skelAnimators["Skel - BG"].Play("GameOver_Idle");
    }

    void UpdateScoreValue(float _value)
    {
        // The float is truncated before formatting with group separators; for example 12345.7
        // becomes "12,345" under a culture that uses commas.
        labels["Label - ScoreValue"].Text = ((int)_value).ToString("#,##0");
        ZZSoundManager.Instance.PlayEffectWithPrevSEEnd("38_ui_count", 1f);
    }

    void UpdateGoldValue(float _value)
    {
        // Same truncation and grouping as the score label, applied to the gold count-up.
        labels["Label - GoldValue"].Text = ((int)_value).ToString("#,##0");
        ZZSoundManager.Instance.PlayEffectWithPrevSEEnd("38_ui_count", 1f);
    }

    public void ShowStageResultQuest(Hashtable _parameter)
    {
        // The ranking panel is hidden first so the two overlays are not shown together.
        guiObjects["Panel - RankingChange"].SetActive(false);
        guiObjects["Panel - QuestClear"].SetActive(true);
        StartCoroutine(ShowStageResultQuestAnim(_parameter));
    }

    public void HideStageResultQuest(Hashtable _parameter)
    {
        guiObjects["Panel - QuestClear"].SetActive(false);
    }

    /// <summary>
    /// The five stars fall 0.2 s apart while the quest list stays hidden. The list is then filled
    /// at zero height, the title slides up, and after 0.3 s the background appears while the list
    /// grows to full height over 0.3 s.
    /// </summary>
    IEnumerator ShowStageResultQuestAnim(Hashtable _parameter)
    {
        ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;

        ZZSoundManager.Instance.PlayEffect("quest_clear", true);
        ZZSoundManager.Instance.PlayEffect("firework", true, true);

        // 텍스트 표시
        skelAnimators["Skel - QuestClear"].Play("Appear", false);

        // 별 추락 시작

        guiObjects["Skel - StarMedium1"].SetActive(true);
        skelAnimators["Skel - StarMedium1"].Play("FallingStar");
        // Kept hidden during the falling stars; it is reactivated with a flattened scale once they
        // finish.
        guiObjects["Panel - QuestList"].SetActive(false);

        yield return new WaitForSeconds(0.2f);

        guiObjects["Skel - StarMedium2"].SetActive(true);
        skelAnimators["Skel - StarMedium2"].Play("FallingStar");

        yield return new WaitForSeconds(0.2f);

        guiObjects["Skel - StarMedium3"].SetActive(true);
        skelAnimators["Skel - StarMedium3"].Play("FallingStar");

        yield return new WaitForSeconds(0.2f);

        guiObjects["Skel - StarMedium4"].SetActive(true);
        skelAnimators["Skel - StarMedium4"].Play("FallingStar");

        yield return new WaitForSeconds(0.2f);

        guiObjects["Skel - StarMedium5"].SetActive(true);
        skelAnimators["Skel - StarMedium5"].Play("FallingStar");

        yield return new WaitForSeconds(0.2f);

        guiObjects["Panel - QuestList"].SetActive(true);
        // Y scale 0 makes the later scale tween to Vector3.one unfold the list vertically.
        guiObjects["Panel - QuestList"].transform.localScale = new Vector3(1, 0, 1);
        // The parameter must carry "completeQuests" as a List<Hashtable>. Each Hashtable is
        // forwarded unchanged to one quest row.
        List<Hashtable> completeQuestList
        = (List<Hashtable>)_parameter["completeQuests"];

        GameObject questItemPrefab
        = Resources.Load<GameObject>("Panel - QuestItem");

        solvoLix.GUI.ZZGUIModifierScrollList questScrollList
        = scrollLists["ScrollableArea"];

        // The scroll value is reset to 0 before the list is rebuilt.
        questScrollList.Value = 0f;

        solvoLix.ExternalLibrary.ZZTk2dScrollListSort questScrollListSort
        = questScrollList.GetComponentInChildren<solvoLix.ExternalLibrary.ZZTk2dScrollListSort>();

        // Old rows are removed and the content count is set to the new list size before rows are
        // added, so a repeated show starts from the new count rather than stacking on earlier
        // rows.
        questScrollListSort.RemoveAllItem();
        questScrollListSort.SetContentCount(completeQuestList.Count);
        questScrollListSort.Reposition();

        for (int i = 0; i < completeQuestList.Count; i++)
        {
            GameObject questItem
            = Instantiate(questItemPrefab) as GameObject;

            questItem.SendMessage ("UpdateQuestItem", completeQuestList[i]);
            
            // The index is padded to four digits, so row 7 ends in "0007". This keeps names
            // distinct and in index order when compared as strings, up to 10000 rows.
            questItem.name = questItem.name + i.ToString("0000");
            
            questScrollList.AddItem(questItem);
        }

        // The isRelative flag is true, so the title moves up by 180 from its current position
        // rather than to y = 180.
        HOTween.To (
            skelAnimators["Skel - QuestClear"].transform,
            0.3f,
            "localPosition",
            new Vector3 (0f, 180f ,0f),
            true,
            EaseType.EaseInCubic,
            0f
            );

        yield return new WaitForSeconds (0.3f);
        guiObjects["Skel - QuestClear_BG"].SetActive (true);

        skelAnimators ["Skel - QuestClear_BG"].Play ("Appear", false);
        skelAnimators ["Skel - QuestClear_BG"].PlayQueue ("Idle", true);

        // Here isRelative is false, so the list scales to exactly (1, 1, 1) from the flattened
        // state.
        HOTween.To (
            guiObjects["Panel - QuestList"].transform,
            0.3f,
            "localScale",
            Vector3.one,
            false,
            EaseType.EaseInCubic,
            0f
            );
    }

    /// <summary>
    /// Reuses the stage-clear panel, switches its three skeletons to their "Ranking" animation and
    /// starts the ranking coroutine.
    /// </summary>
    public void ShowStageResultRanking(Hashtable _parameter)
    {
        guiObjects["Panel - StageClear"].SetActive(true);
        skelAnimators["Skel - StageClear_BG"].Play("Ranking", false);
        skelAnimators["Skel - StageClear_Mirror"].Play("Ranking", false);
        skelAnimators["Skel - StageClear_Gate"].Play("Ranking", false);
        guiObjects["Panel - StageClear_BG"].SetActive(true);
        StartCoroutine(ShowStageResultRankingAnim_New());
    }
    
    /// <summary>
    /// Friend rows created by the ranking coroutine, stacked 80 units apart; CheckContactFriendItem
    /// reads them to find overlaps with the player's row.
    /// </summary>
    List<GameObject> rankingItemObjects = new List<GameObject>();

    /// <summary>
    /// Called on every update of the moving tweens. A row that overlaps the player's collider and
    /// is not yet recorded is added to contactedFriendObjs, so one overlap lasting several frames
    /// counts once. Example with prevRanking 10: the player row shows 10, the counter drops to 9,
    /// and the passed friend row shows 11 after sliding down 80 units. The new counter is returned
    /// so the caller carries it into the next frame.
    /// </summary>
    int CheckContactFriendItem(GameObject rankingPlayerItemobj, ref List<GameObject> contactedFriendObjs, Transform rankingItemSelf, int prevRanking)
    {
        for(int i = rankingItemObjects.Count - 1; i >= 0; i--)
        {
            GameObject item = rankingItemObjects[i];
            if(rankingPlayerItemobj.collider.bounds.Intersects(item.collider.bounds) && !contactedFriendObjs.Contains(item))
            {
                contactedFriendObjs.Add(item);
                ZZSoundManager.Instance.PlayEffect("43_ui_goup", true);
                Vector3 pos = item.transform.localPosition;
                pos.y -= 80;
                HOTween.To(item.transform, 0.2f, new TweenParms().Prop("localPosition", pos).Ease(EaseType.EaseOutCubic));
                rankingItemSelf.SendMessage("UpdateStageRankingRankValue", prevRanking--);
                item.SendMessage("UpdateStageRankingRankValue", prevRanking + 2);
            }
        }
        return prevRanking;
    }

    /// <summary>
    /// Final bump of the player panel: up 80 in 0.2 s, a 0.2 s pause, back down over 0.4 s, then a
    /// short shake of the "Root" object. The continue button is enabled right away, not when the
    /// sequence ends.
    /// </summary>
    void CompleteRankingAnim()
    {
        Transform rankingItemSelf = guiObjects["Panel - RankingPlayerItem"].transform;
        ZZSoundManager.Instance.PlayEffect("44_ui_getrank", true);

        Vector3 pos = rankingItemSelf.localPosition;
        // pos is a copied struct: it holds the raised target for the first tween, then is lowered
        // back to the start position for the second.
        pos.y += 80;
        Tweener tweenerA = HOTween.To(rankingItemSelf, 0.2f, new TweenParms().Prop("localPosition", pos));
        pos.y -= 80;
        Tweener tweenerB = HOTween.To(rankingItemSelf, 0.4f, new TweenParms()
            .Prop("localPosition", pos).Ease(EaseType.Linear).OnComplete(()=>{
                GameObject guiRoot = GameObject.Find("Root");
                iTween.ShakePosition(guiRoot, new Vector3(20,10, 0), 0.07f);
            }));


        Sequence seq = new Sequence();
        seq.Append(tweenerA);
        seq.AppendInterval(0.2f);
        seq.Append(tweenerB);

        seq.Play();
        guiObjects["Button - RankingChangeContinue"].SetActive(true);
    }

    /// <summary>
    /// The coroutine ends right after scheduling the tweens; the rest of the animation runs in
    /// tween callbacks.
    /// </summary>
    IEnumerator ShowStageResultRankingAnim_New()
    {
        ACK_STAGE_COMPLETE packetStageComplete = ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.StageComplete;
        
        GameObject rankingItemPrefab
        = Resources.Load<GameObject>("Panel - MainMenuRank");

        // Copies the packet array into a list so RemoveAt does not change the array itself.
        List<STAGE_RANKING_ELEMENT> stageRanking = new List<STAGE_RANKING_ELEMENT>();
        stageRanking.AddRange(packetStageComplete.neighborRanking);
        // Entries after the player's position lose one rank. For example, position 2 with ranks
        // [5,6,7,8,9] gives [5,6,7,7,8]; the player's 7 is then taken out, leaving friends
        // [5,6,7,8].
        for(int i = 0; i < stageRanking.Count; i++)
        {
            if(i <= packetStageComplete.neighborRankingPos) continue;
            // The element is changed through the list indexer, so STAGE_RANKING_ELEMENT must be a
            // reference type, and the decrement also changes the objects held by the packet.
            stageRanking[i].ranking--;
        }

        // The player's entry is read by position before RemoveAt shifts the later entries up.
        STAGE_RANKING_ELEMENT playerRankingInfo 
            = stageRanking[packetStageComplete.neighborRankingPos];

        stageRanking.RemoveAt(packetStageComplete.neighborRankingPos);

        // Friend rows sit under the friend panel at y = 0, 80, 160 and so on, each filled with its
        // entry through SendMessage.
        for (int i = 0; i < stageRanking.Count; i++)
        {
            GameObject rankingItemobj = Instantiate(rankingItemPrefab) as GameObject;
            rankingItemobj.transform.parent = guiObjects["Panel - RankingFriendItem"].transform;
            rankingItemobj.transform.localPosition = new Vector3(0, i * 80, 0);
            rankingItemobj.SendMessage("UpdateStageRanking", stageRanking[i]);
            rankingItemObjects.Add(rankingItemobj );
        }


        guiObjects["Panel - RankingPlayerItem"].SetActive(true);
        GameObject rankingPlayerItemobj = Instantiate(rankingItemPrefab) as GameObject;
        rankingPlayerItemobj.transform.parent = guiObjects["Panel - RankingPlayerItem"].transform;
        rankingPlayerItemobj.transform.localPosition = Vector3.zero;
        // The player row starts at zero scale and is attached to the ghost skeleton's "Slot" bone.
        rankingPlayerItemobj.transform.localScale = Vector3.zero;
        rankingPlayerItemobj.SendMessage("UpdateStageRanking", playerRankingInfo);

        Transform rankingItemSelf = rankingPlayerItemobj.transform;

        skelAnimators["Skel - StageClear_Ghost"].Play("Ranking",false);
        skelAnimators["Skel - StageClear_Ghost"].AttachBone("Slot", rankingPlayerItemobj.transform );

        yield return new WaitForSeconds(0.8f);

        // Read after the decrement loop, so if the player is not last this is already lowered; in
        // the example above the last rank 9 has become 8.
        int prevRanking = packetStageComplete.neighborRanking[packetStageComplete.neighborRanking.Length-1].ranking;
        
        List<GameObject> contactedFriendObjs = new List<GameObject>();
        // The friend panel slides to y = -760 over 2 s, checking overlaps each update. When it
        // ends, a position of 4 or more finishes at once. Otherwise the player panel moves to y =
        // 280 - position * 80 (position 1 gives 200, position 3 gives 40) over 0.5 s, still
        // checking, and then finishes.
        HOTween.To(guiObjects["Panel - RankingFriendItem"].transform, 2, 
            new TweenParms().Prop("localPosition", new Vector3(0, -760, -5)).Ease(EaseType.Linear)
            .OnComplete(()=> {
                if(packetStageComplete.neighborRankingPos >= 4)
                {
                    CompleteRankingAnim();
                }
                else
                {
                    Vector3 pos = new Vector3 (0, 280 - (packetStageComplete.neighborRankingPos) * 80, -30);
                    HOTween.To(guiObjects["Panel - RankingPlayerItem"].transform, 0.5f,new TweenParms().Prop("localPosition", pos)
                        .OnUpdate(()=>{
                            // The lambdas capture prevRanking and contactedFriendObjs, so these
                            // locals keep their values across callbacks after the coroutine has
                            // returned.
                            prevRanking = CheckContactFriendItem(rankingPlayerItemobj, 
                                ref contactedFriendObjs, 
                                rankingItemSelf, 
                                prevRanking);
                        }).OnComplete(()=>{
                            CompleteRankingAnim();
                        }));
                }
            })
            .OnUpdate(()=>{
                prevRanking = CheckContactFriendItem(rankingPlayerItemobj, 
                    ref contactedFriendObjs, 
                    rankingItemSelf, 
                    prevRanking);
            }));
        yield break;
    }

    /// <summary>
    /// Position-driven variant: the player panel slides to 200 - position * 80 over 3 s, and each
    /// update maps its y to an 80-unit slot index to decide which friend row to push down.
    /// </summary>
    IEnumerator ShowStageResultRankingAnim()
    {
        ACK_STAGE_COMPLETE ackStageComplete = ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.StageComplete;

        float targetPosition 
            = 200f -(ackStageComplete.neighborRankingPos * 80f);

        Transform rankingItemSelf
            = guiObjects["Panel - MainMenuRank_Self"].transform;

        GameObject guiRoot = GameObject.Find("Root");

        int prevPosIndex = -1;
        int currentPosIndex = -1;
        int prevRanking = ackStageComplete.neighborRanking[ackStageComplete.neighborRanking.Length-1].ranking;
        
        HOTween.To(guiObjects["Panel - RankingChangeAnimation"].transform, 
            3, 
            new TweenParms().Prop("localPosition", new Vector3(0,0,0)).Ease(EaseType.Linear));
        
        HOTween.To(rankingItemSelf, 3, 
            new TweenParms().Prop("localPosition", new Vector3 (0, targetPosition, -10f))
            .Ease(EaseType.Linear)
            .OnComplete(()=>{
                ZZSoundManager.Instance.PlayEffect("44_ui_getrank", true);

                Vector3 pos 
                    = rankingItemSelf.localPosition;
                pos.y += 80;
                Tweener tweenerA = HOTween.To(rankingItemSelf, 0.2f, new TweenParms().Prop("localPosition", pos));
                pos.y -= 80;
                Tweener tweenerB = HOTween.To(rankingItemSelf, 0.4f, new TweenParms()
                    .Prop("localPosition", pos).Ease(EaseType.Linear).OnComplete(()=>{
                        iTween.ShakePosition(guiRoot, new Vector3(20,10, 0), 0.07f);
                        rankingItemSelf.SendMessage("ShowFlashRankingChangeComplete", new Hashtable());
                    }));


                Sequence seq = new Sequence();
                seq.Append(tweenerA);
                seq.AppendInterval(0.2f);
                seq.Append(tweenerB);

                seq.Play();
                guiObjects["Button - RankingChangeContinue"].SetActive(true);

            })
            .OnUpdate(()=>{
                Vector3 pos 
                    = rankingItemSelf.transform.localPosition;

                float posY = pos.y;

                // Only positions above -990 are processed.
                if(posY > -990)
                {
                    // Example: y = 40 gives (200 - 40) / 80 = 2, so slot 2.
                    currentPosIndex = (int)((200f - posY) / 80f);
                    // C# % keeps the dividend's sign, so any negative y gives a remainder of 10 or
                    // less; a positive y passes only within 10 units above a multiple of 80. The
                    // index check fires each slot once.
                    if(posY % 80 <= 10 && currentPosIndex != prevPosIndex)
                    {
                        ZZSoundManager.Instance.PlayEffect("43_ui_goup", true);
                        iTween.ShakePosition(guiRoot, new Vector3(20,10, 0), 0.07f);
                        
                        prevPosIndex 
                            = (int)((200f - posY) / 80f);

                        // An index past the friend rows returns from the callback after the sound,
                        // shake and index update, but before any row is touched.
                        if(currentPosIndex >= rankingItemObjects.Count) return;
                        
                        Debug.Log("currentPosIndex : " + currentPosIndex + " prev : "+ prevPosIndex);
                        
                        Vector3 downPos = rankingItemObjects[currentPosIndex].transform.localPosition;
                        downPos.y -= 80;
                        HOTween.To(rankingItemObjects[currentPosIndex].transform, 0.2f, new TweenParms().Prop("localPosition", downPos).Ease(EaseType.EaseOutCubic));

                        // Same rank exchange as CheckContactFriendItem: the player shows the
                        // current value, the counter drops, and the friend row shows the old value
                        // plus one.
                        rankingItemSelf.SendMessage("UpdateStageRankingRankValue", prevRanking--);
                        rankingItemSelf.SendMessage("ShowFlashRankingChange", new Hashtable());
                        rankingItemObjects[currentPosIndex].SendMessage("UpdateStageRankingRankValue", prevRanking + 2);
                    }
                }
            }));
        yield break;
    }

    /// <summary>
    /// Hides only the continue button; the ranking panel is left as it is.
    /// </summary>
    public void HideStageResultRanking(Hashtable _parameter)
    {
        guiObjects["Button - RankingChangeContinue"].SetActive(false);
    }

    public void DisableStageClearButtons(Hashtable _parameter)
    {
        // Disables the colliders rather than the objects, so the clear buttons stay visible but
        // stop receiving touches.
        guiObjects["Button - StageClear_Retry"].collider.enabled = false;
        guiObjects["Button - StageClear_Home"].collider.enabled = false;
        guiObjects["Button - StageClear_Share"].collider.enabled = false;
    }

    public void DisableStageOverButtons(Hashtable _parameter)
    {
        // These are the game-over screen's buttons, separate from the three stage-clear buttons.
        guiObjects["Button - Retry"].collider.enabled = false;
        guiObjects["Button - Home"].collider.enabled = false;
    }
}
