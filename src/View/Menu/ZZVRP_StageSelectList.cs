/*
 * Builds and runs the scrolling stage-select screen. ShowStageSelectList lays out one tile per
 * stage, with a spacer, theme-lock panel and spacer after each theme, and padding at both ends. It
 * then jumps to a chosen stage, draws chain links between tiles, hooks OnScroll and starts the
 * CheckScrollLock loop. OnScroll turns the content's y position into progress through the current
 * theme. From that it crossfades two background animation sets, swaps them and switches ambient
 * sound when a theme boundary is crossed. ScrollStageList and CheckScrollLock share two countdown
 * timers that block input while tweens or scrolls run. ShowNextStageAnim and ShowThemeUnlockAnim
 * sequence tile animations and then notify the scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using solvoLix.View;
using solvoLix.Manager;
using solvoLix.Scene;
using solvoLix.GUI;
using solvoLix.Definition;
using solvoLix.Definition.Type;
using solvoLix.ExternalLibrary;

public class ZZVRP_StageSelectList : ZZViewReceiverPanel
{
    /// <summary>
    /// Filled once, on the first read. In each entry the second argument names a method of this
    /// class, e.g. UpdateMainUI is handled by ShowStageSelectList.
    /// </summary>
    public override List<ViewReceiverMessageInformation> MessageInformations
    {
        get
        {
            if (messageInformations.Count <= 0)
            {
                messageInformations.Add(new ViewReceiverMessageInformation("UpdateMainUI", "ShowStageSelectList"));
                messageInformations.Add(new ViewReceiverMessageInformation("UpdateStageSelect", "UpdateStageSelect"));
                messageInformations.Add(new ViewReceiverMessageInformation("InitProfiles", "InitProfiles"));
                messageInformations.Add(new ViewReceiverMessageInformation("UpdateProfiles", "UpdateProfiles"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowNextStage", "ShowNextStage"));
                messageInformations.Add(new ViewReceiverMessageInformation("ScrollStageList", "ScrollStageList"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowThemeUnlock", "ShowThemeUnlock"));
            }

            return messageInformations;
        }
    }
    
    /// <summary>
    /// The content transform and the maximum scroll offset, both set in ShowStageSelectList and
    /// read by OnScroll.
    /// </summary>
    private Transform scrollContent;
    private float lastContentPosition;
    
    /// <summary>
    /// The current theme's background animations. The bgNext set holds the next theme's, and
    /// OnScroll swaps the two sets at each theme boundary.
    /// </summary>
    public Animation bgLeft;
    public Animation bgRight;
    public Animation bgUp;
    public Animation bgBottom;
    
    public Animation bgNextLeft;
    public Animation bgNextRight;
    public Animation bgNextUp;
    public Animation bgNextBottom;
    
    /// <summary>
    /// Frozen at speed 0 after being started, so OnScroll drives it only through normalizedTime.
    /// </summary>
    public Animation bgScroll;
    
    /// <summary>
    /// Holds only real stage tiles, in global stage order, so a stage index is also an index here.
    /// Spacers and padding are left out. The lock-panel list holds one panel per theme, following
    /// that theme's stages.
    /// </summary>
    private List<GameObject> stageItemObjList = new List<GameObject>();
    private List<GameObject> themeUnlockItemObjList = new List<GameObject>();
    
    private ZZGUIModifierScrollList stageScrollList;
    private ZZTk2dScrollListSort stageScrollListSort;

    private int currentThemeIndex = -1;

    private int stageTotalCount = -1;

    /// <summary>
    /// All themes' stage hashtables concatenated in order, so its index matches stageItemObjList.
    /// </summary>
    private List<Hashtable> stageInfoList = new List<Hashtable>();

    private bool isReverse;

    /// <summary>
    /// scrollLockTimer disables the scroll collider while it counts down in CheckScrollLock.
    /// themeJumpLockTimer is reset to 0.1 s by every OnScroll and makes the public ScrollStageList
    /// ignore requests while it is positive.
    /// </summary>
    private float scrollLockTimer;
    private float themeJumpLockTimer;

    private void UpdateStageItem(ZZVRP_StageSelectItem _stageVRP, int _stageIndex)
    {
        _stageVRP.UpdateStageItem(stageInfoList[_stageIndex]);
    }

    /// <summary>
    /// Fills the scroll list's item pool: item i shows stage _beginIndex + i, and items past
    /// stageTotalCount are hidden.
    /// </summary>
    public void StageOnScroll(int _beginIndex, int _endIndex)
    {
        int stageIndex = _beginIndex;

        for (int i = 0; i < stageScrollList.Length; i++)
        {
            ZZVRP_StageSelectItem stageVRP = stageScrollList.GetItem(i).GetComponent<ZZVRP_StageSelectItem>();

            stageVRP.gameObject.SetActive(true);

            if (stageTotalCount <= stageIndex)
            {
                stageVRP.gameObject.SetActive(false);
                continue;
            }

            UpdateStageItem(stageVRP, stageIndex);

            stageIndex++;
        }
    }

    /// <summary>
    /// Expects _parameter["themeList"] to be a List&lt;List&lt;Hashtable&gt;&gt; with one inner
    /// list per theme.
    /// </summary>
    public void ShowStageSelectList(Hashtable _parameter)
    {
        ZZDP_Game gameData = ZZGlobalSingletonData<ZZDP_Game>.Instance;

        GameObject defaultItemObj = Resources.Load<GameObject>("Panel - StageSelectItem");
        List<List<Hashtable>> themeList = _parameter["themeList"] as List<List<Hashtable>>;

        currentThemeIndex = gameData.CurrentThemeIndex;
        int lastSelectStageIndex = gameData.LastSelectStageIndex;
        bool isNextStageOpen = gameData.IsNextStageOpen;

        stageScrollList = scrollLists["ScrollableArea"];
        // Resets the scroll to the top and clears the sorter before any items are added.
        stageScrollList.Value = 0;
        stageScrollListSort = stageScrollList.GetComponentInChildren<ZZTk2dScrollListSort>();
        stageScrollListSort.RemoveAllItem();
        stageScrollListSort.SetContentCount(stageTotalCount);
        stageScrollListSort.Reposition();

        GameObject themeUnlockItemObj = Resources.Load<GameObject>("Panel - ThemeLock");

        // The number of blank padding items placed before the first tile and after the last.
        int index = 1;

        for (int i = 0; i < index; i++)
        {
            GameObject itemObj = new GameObject();
            itemObj.name = defaultItemObj.name + "(Clone)_" + i.ToString("0000");
            scrollLists["ScrollableArea"].AddItem(itemObj);
        }

        bool switchContent = false;
        int itemCount = 0;

        for (int themeIndex = 0; themeIndex < themeList.Count; themeIndex++)
        {
            List<Hashtable> theme = themeList[themeIndex];

            // Appending before the tiles are created keeps stageInfoList aligned with
            // stageItemObjList.
            stageInfoList.AddRange(theme);

            for (int stage = 0; stage < theme.Count; stage++)
            {
                GameObject itemObj = Instantiate(defaultItemObj) as GameObject;
                // Names carry a zero-padded running number, so their string order matches
                // insertion order.
                itemObj.name = "StageItem_" + (index + itemCount).ToString("0000");

                itemObj.SendMessage("UpdateStageItem", theme[stage]);

                // Odd stages sit at x 0. Even stages alternate between -160 and +160, and
                // switchContent carries across themes. Example in one theme: stage 0 at -160, 1 at
                // 0, 2 at +160, 3 at 0, 4 at -160.
                if (stage % 2 == 0)
                {
                    if (switchContent == false)
                    {
                        itemObj.SendMessage("UpdateStageItemPosition", -160f);
                        switchContent = true;
                    }
                    else
                    {
                        itemObj.SendMessage("UpdateStageItemPosition", 160f);
                        switchContent = false;
                    }
                }
                else
                {
                    itemObj.SendMessage("UpdateStageItemPosition", 0f);
                }

                scrollLists["ScrollableArea"].AddItem(itemObj);

                stageItemObjList.Add(itemObj);

                itemCount++;
            }

            // Each theme ends with a spacer, a lock panel and a spacer. Each takes a scroll slot,
            // but none is added to stageItemObjList. With two stages the names run _0001, _0002,
            // _0003 (spacer), _0004 (lock), _0005 (spacer).
            GameObject emptyItemObj = new GameObject();
            emptyItemObj.name = "StageItem_" + (++itemCount).ToString("0000");

            scrollLists["ScrollableArea"].AddItem(emptyItemObj);

            GameObject themeUnlockItemObjClone = (GameObject)Instantiate(themeUnlockItemObj);
            themeUnlockItemObjClone.name = "StageItem_" + (++itemCount).ToString("0000");

            // The panel after theme t shows the requirement of theme t+1. RequireReceiver makes
            // Unity log an error if no component handles the message.
            themeUnlockItemObjClone.SendMessage("UpdateThemeUnlock", themeIndex + 1, SendMessageOptions.RequireReceiver);
            scrollLists["ScrollableArea"].AddItem(themeUnlockItemObjClone);
            themeUnlockItemObjList.Add(themeUnlockItemObjClone);

            emptyItemObj = new GameObject();
            emptyItemObj.name = "StageItem_" + (++itemCount).ToString("0000");

            scrollLists["ScrollableArea"].AddItem(emptyItemObj);
        }

        for (int i = 0; i < index; i++)
        {
            GameObject itemObj = new GameObject();
            itemObj.name = defaultItemObj.name + "(Clone)_" + (i + stageItemObjList.Count + index).ToString("0000");
            scrollLists["ScrollableArea"].AddItem(itemObj);
        }

        scrollContent = guiObjects["Content"].transform;
        tk2dUIScrollableArea scrollArea = scrollLists["ScrollableArea"].GetComponent<tk2dUIScrollableArea>();
        ZZTk2dScrollListSort scrollSort = scrollArea.GetComponentInChildren<ZZTk2dScrollListSort>();

        // The maximum offset is content length minus visible length, clamped, e.g. 20000 and 1280
        // give 18720. Content shorter than the view gives 0.
        float lastPos = scrollArea.ContentLength - scrollArea.VisibleAreaLength;
        lastContentPosition = lastPos = Mathf.Clamp(lastPos, 0f, scrollArea.ContentLength);

        Hashtable scrollParam = new Hashtable();

        int scrolIndex;

        // After a fresh clear, the target is the stage after the highest cleared one, capped at
        // the last tile. Otherwise it is the last selected stage if any, or the same next-stage
        // target as before.
        if (isNextStageOpen)
        {
            scrolIndex = Mathf.Min(stageItemObjList.Count - 1, ZZGlobalSingletonData<ZZDP_Game>.Instance.GetHighestClearStageIndex() + 1);
        }
        else if (gameData.LastSelectStageIndex > -1)
        {
            scrolIndex = Mathf.Min(stageItemObjList.Count, gameData.LastSelectStageIndex);
        }
        else scrolIndex = Mathf.Min(stageItemObjList.Count - 1, ZZGlobalSingletonData<ZZDP_Game>.Instance.GetHighestClearStageIndex() + 1);

        scrollParam.Add("stageIndex", scrolIndex);
        // A zero scroll time jumps at once and bypasses the themeJumpLockTimer check of the public
        // overload.
        ScrollStageList(scrollParam, 0f);

        scrollArea.OnScroll += OnScroll;

        bgScroll.Play("Scale_ScrollStageSelectBG");
        bgScroll["Scale_ScrollStageSelectBG"].normalizedSpeed = 0f;

        CreateStageIconLine(stageInfoList, lastSelectStageIndex, isNextStageOpen);

        solvoLix.Scene.ZZScene.Instance.SendMessage("OnUpdateNextThemeIndex", currentThemeIndex, SendMessageOptions.RequireReceiver);

        // Syncs backgrounds to the starting position. OnScroll does not read its area argument.
        OnScroll(null);

        // The open animation runs only on a fresh clear, not a retry. The grade is read from the
        // last selected stage's hashtable.
        if (isNextStageOpen && ZZGlobalSingletonData<ZZDP_Game>.Instance.IsRetryStage == false)
        {
            int lastStageGrade = (int)stageInfoList[lastSelectStageIndex]["stageGrade"];
            StartCoroutine(ShowNextStageAnim(lastSelectStageIndex, lastStageGrade));
        }

        ZZSoundManager.Instance.PlayEffect(string.Format("theme_env_{0}", currentThemeIndex), true, true);
        StartCoroutine(CheckScrollLock());
    }
    
    /// <summary>
    /// Runs every frame from the first ShowStageSelectList call onward. For 0.4 s after a tweened
    /// scroll it keeps the ScrollableArea box collider off, so drags cannot fight the tween. Both
    /// timers stop at 0.
    /// </summary>
    IEnumerator CheckScrollLock()
    {
        while (true)
        {
            yield return new WaitForEndOfFrame();

            if (scrollLockTimer > 0f)
            {
                scrollLockTimer -= Time.deltaTime;
                guiObjects["ScrollableArea"].GetComponent<BoxCollider>().enabled = false;
            }
            else
            {
                scrollLockTimer = 0f;
                guiObjects["ScrollableArea"].GetComponent<BoxCollider>().enabled = true;
            }

            if (themeJumpLockTimer > 0f)
            {
                themeJumpLockTimer -= Time.deltaTime;
            }
            else
            {
                themeJumpLockTimer = 0f;
            }
        }
    }

    /// <summary>
    /// Attaches a chain to each tile except the last, under the tile's first child. Tiles where
    /// (i+1) is a multiple of 50, i.e. i = 49, 99 and so on, get no chain and only flip side state.
    /// A chain shows Idle_Clear when its stage's grade value is at least NotEntered's.
    /// </summary>
    public void CreateStageIconLine(List<Hashtable> _stageList, int _lastSelectedStage, bool _isNextStageOpen)
    {
        GameObject stageChainPrefab = Resources.Load<GameObject>("Sprite - StageChain");

        bool left = true;
        bool right = false;

        for (int i = 0; i < stageItemObjList.Count; i++)
        {
            if (i + 1 >= stageItemObjList.Count)
                continue;

            if ((i + 1) % 50 == 0 && i != 0)
            {
                if (i % 2 == 0)
                    left = !left;
                else right = !right;
            }
            else
            {
                GameObject go = Instantiate(stageChainPrefab) as GameObject;
                ZZGUIModifierSkeletonAnimator anim = go.GetComponent<ZZGUIModifierSkeletonAnimator>();

                Transform parent = stageItemObjList[i].transform.GetChild(0);

                go.transform.parent = parent;

                // Tile 0 gets an up chain at (54, 70). Other even tiles get up chains alternating
                // between mirrored (-54, 70) and (54, 70). Odd tiles get down chains alternating
                // between mirrored (-104, -25) and (104, -25).
                if (i == 0)
                {
                    anim.SetSkeletonAsset("UI_Stage_Chain_Up");

                    if ((int)_stageList[i]["stageGrade"] >= (int)StageGrade.NotEntered)
                        anim.Play("Idle_Clear");
                    else anim.Play("Idle");

                    go.transform.localPosition = new Vector3(54f, 70f, 1f);

                    continue;
                }
                else if (i % 2 == 0 && i != 0)
                {
                    anim.SetSkeletonAsset("UI_Stage_Chain_Up");

                    if ((int)_stageList[i]["stageGrade"] >= (int)StageGrade.NotEntered)
                        anim.Play("Idle_Clear");
                    else anim.Play("Idle");

                    if (left)
                    {
                        go.transform.localScale = new Vector3(-1f, 1f, 1f);
                        go.transform.localPosition = new Vector3(-54f, 70f, 1f);

                        left = false;
                    }
                    else
                    {
                        go.transform.localPosition = new Vector3(54f, 70f, 1f);
                        left = true;
                    }
                }
                else
                {
                    anim.SetSkeletonAsset("UI_Stage_Chain_Down");
                    if ((int)_stageList[i]["stageGrade"] >= (int)StageGrade.NotEntered)
                        anim.Play("Idle_Clear");
                    else anim.Play("Idle");

                    if (right)
                    {
                        go.transform.localScale = new Vector3(-1f, 1f, 1f);
                        go.transform.localPosition = new Vector3(-104f, -25f, 1f);
                        
                        right = false;
                    }
                    else
                    {
                        go.transform.localPosition = new Vector3(104f, -25f, 1f);
                        right = true;
                    }
                }
            }
        }
    }

    public void UpdateStageSelect(Hashtable _parameter)
    {
        // The index is a global stage index. Every tile is deselected first, so exactly one stays
        // tinted.
        int seletedStageItem = (int)_parameter["selectedStageItem"];

        foreach (GameObject stageObj in stageItemObjList)
        {
            stageObj.SendMessage("UpdateSelectedStageItem", false);
        }

        stageItemObjList[seletedStageItem].SendMessage("UpdateSelectedStageItem", true);
    }

    public void UpdateCurrentTheme(Hashtable _parameter)
    {
        currentThemeIndex = ZZGlobalSingletonData<ZZDP_Game>.Instance.CurrentThemeIndex;
    }

    /// <summary>
    /// cp is the distance scrolled back from the maximum offset, and nv = 1 + cp/5500 -
    /// currentThemeIndex. Example with a maximum of 18720 and theme 1: y 18720 gives cp 0 and nv 0.
    /// y 14320 gives cp 4400 and nv 0.8, where the crossfade starts.
    /// </summary>
    private void OnScroll(tk2dUIScrollableArea _area)
    {
        float lp = lastContentPosition;
        float cp, nv, blend;

        Vector3 pos = scrollContent.localPosition;

        cp = lp - Mathf.Clamp(pos.y, 0f, lastContentPosition);
        nv = 1f - ((5500f * currentThemeIndex) - cp) / 5500f;

        themeJumpLockTimer = 0.1f;

        if (nv >= 0.8f && currentThemeIndex < 5)
        {
            // In the last fifth of a theme, v falls from 1 to 0, e.g. nv 0.9 gives v 0.5. The
            // current set plays at 1-v and the next set at v. This only happens below theme index
            // 5.
            float v = (1f - nv) / 0.2f;
            v = Mathf.Clamp01(v);

            bgLeft["Move_StageSelectBG_Left"].normalizedTime = 1f - v;
            bgRight["Move_StageSelectBG_Right"].normalizedTime = 1f - v;
            bgUp["Move_StageSelectBG_Up"].normalizedTime = 1f - v;
            bgBottom["Move_StageSelectBG_Bottom"].normalizedTime = 1f - v;

            bgNextLeft["Move_StageSelectBG_Left"].normalizedTime = v;
            bgNextRight["Move_StageSelectBG_Right"].normalizedTime = v;
            bgNextUp["Move_StageSelectBG_Up"].normalizedTime = v;
            bgNextBottom["Move_StageSelectBG_Bottom"].normalizedTime = v;

            bgScroll["Scale_ScrollStageSelectBG"].normalizedTime = 1f - v;
        }
        else
        {
            bgScroll["Scale_ScrollStageSelectBG"].normalizedTime = 0f;
            bgLeft["Move_StageSelectBG_Left"].normalizedTime = 0f;
            bgRight["Move_StageSelectBG_Right"].normalizedTime = 0f;
            bgUp["Move_StageSelectBG_Up"].normalizedTime = 0f;
            bgBottom["Move_StageSelectBG_Bottom"].normalizedTime = 0f;

            bgNextLeft["Move_StageSelectBG_Left"].normalizedTime = 1f;
            bgNextRight["Move_StageSelectBG_Right"].normalizedTime = 1f;
            bgNextUp["Move_StageSelectBG_Up"].normalizedTime = 1f;
            bgNextBottom["Move_StageSelectBG_Bottom"].normalizedTime = 1f;
        }

        // Each call moves at most one theme. Going forward, it notifies the scene with the new
        // index, swaps the sets and switches the looping ambient sound. nv below 0 does the same
        // backward.
        if (nv >= 1f)
        {
            solvoLix.Scene.ZZScene.Instance.SendMessage("OnUpdateNextThemeIndex", ++currentThemeIndex, SendMessageOptions.RequireReceiver);
            Utility.Swap<Animation>(ref bgLeft, ref bgNextLeft);
            Utility.Swap<Animation>(ref bgRight, ref bgNextRight);
            Utility.Swap<Animation>(ref bgUp, ref bgNextUp);
            Utility.Swap<Animation>(ref bgBottom, ref bgNextBottom);

            ZZSoundManager.Instance.StopEffect(string.Format("theme_env_{0}", currentThemeIndex - 1));
            ZZSoundManager.Instance.PlayEffect(string.Format("theme_env_{0}", currentThemeIndex), true, true);

        }
        else if (nv < 0f) 
        {
            solvoLix.Scene.ZZScene.Instance.SendMessage("OnUpdatePrevThemeIndex", --currentThemeIndex, SendMessageOptions.RequireReceiver);
            Utility.Swap<Animation>(ref bgNextLeft, ref bgLeft);
            Utility.Swap<Animation>(ref bgNextRight, ref bgRight);
            Utility.Swap<Animation>(ref bgNextUp, ref bgUp);
            Utility.Swap<Animation>(ref bgNextBottom, ref bgBottom);

            ZZSoundManager.Instance.StopEffect(string.Format("theme_env_{0}", currentThemeIndex + 1));
            ZZSoundManager.Instance.PlayEffect(string.Format("theme_env_{0}", currentThemeIndex), true, true);
        }
    }

    /// <summary>
    /// Performs the forward background swap without changing the theme index or sound.
    /// </summary>
    public void SwapBGAnimation()
    {
        Utility.Swap<Animation>(ref bgLeft, ref bgNextLeft);
        Utility.Swap<Animation>(ref bgRight, ref bgNextRight);
        Utility.Swap<Animation>(ref bgUp, ref bgNextUp);
        Utility.Swap<Animation>(ref bgBottom, ref bgNextBottom);
    }

    /// <summary>
    /// Message entry point. It is ignored within 0.1 s of any scroll event, otherwise it tweens
    /// over 0.4 s.
    /// </summary>
    public void ScrollStageList(Hashtable _parameter)
    {
        if (themeJumpLockTimer > 0f)
            return;

        ScrollStageList(_parameter, 0.4f);
    }

    /// <summary>
    /// The target y is the tile's absolute local y minus 360. The instant path sets it and runs
    /// OnScroll once. The tweened path locks the collider for 0.4 s, eases in quadratically and
    /// runs OnScroll on every update, so the backgrounds follow.
    /// </summary>
    private void ScrollStageList(Hashtable _parameter, float _scrollTime)
    {
        int stageIndex = (int)_parameter["stageIndex"];

        if (_scrollTime <= 0f)
        {
            guiObjects["Content"].transform.localPosition = new Vector3(guiObjects["Content"].transform.localPosition.x,
                Mathf.Abs(stageItemObjList[stageIndex].transform.localPosition.y) - 360f,
                guiObjects["Content"].transform.localPosition.z);


            OnUpdateScroll();
        }
        else
        {
            scrollLockTimer = 0.4f;
            HOTween.To(guiObjects["Content"].transform, _scrollTime, new TweenParms().Prop("localPosition",
                    new Vector3(guiObjects["Content"].transform.localPosition.x,
                        Mathf.Abs(stageItemObjList[stageIndex].transform.localPosition.y) - 360f,
                        guiObjects["Content"].transform.localPosition.z),
                    false).Ease(EaseType.EaseInQuad).OnUpdate(OnUpdateScroll));
        }
    }

    private void OnUpdateScroll()
    {
        OnScroll(null);
    }
    
    /// <summary>
    /// Timeline: at 0 s the cleared tile shows Idle_Active and the next tile Idle_Evil. At 1.5 s
    /// the clear effect plays. At 2.0 s the chain plays Clear if present, and the next stage opens
    /// 1.8 s later. The scene is notified at 5.6 s with a chain, or at 3.8 s without one.
    /// nextStageIndex must be a valid tile.
    /// </summary>
    IEnumerator ShowNextStageAnim(int _lastStegeIndex, int _grade)
    {
        int clearStageIndex = _lastStegeIndex;
        int nextStageIndex = _lastStegeIndex + 1;

        stageItemObjList[clearStageIndex].SendMessage("ShowStageItemAnim", "Idle_Active");
        stageItemObjList[nextStageIndex].SendMessage("ShowStageItemAnim", "Idle_Evil");

        yield return new WaitForSeconds(1.5f);

        stageItemObjList[clearStageIndex].SendMessage("ShowStageClear", _grade);

        yield return new WaitForSeconds(0.5f);

        // Finds the chain CreateStageIconLine attached, by its clone name.
        Transform chain = ZZExt_Transform.FindChildWithName(stageItemObjList[clearStageIndex].transform, "Sprite - StageChain(Clone)");

        if (chain != null)
        {
            chain.GetComponent<ZZGUIModifierSkeletonAnimator>().Play("Clear");
            
            yield return new WaitForSeconds(1.8f);

            stageItemObjList[nextStageIndex].SendMessage("ShowStageOpen");

            yield return new WaitForSeconds(1.8f);
        }
        else
        {
            stageItemObjList[nextStageIndex].SendMessage("ShowStageOpen");
            
            yield return new WaitForSeconds(1.8f);
        }

        ZZScene.Instance.SendMessage("OnCallCompleteNextStageOpenAnim");
    }

    public void ShowThemeUnlock(int _themeIndex)
    {
        StartCoroutine(ShowThemeUnlockAnim(_themeIndex));
    }

    /// <summary>
    /// Goes through the public ScrollStageList, so the jump to stage _themeIndex * 50 is skipped
    /// while themeJumpLockTimer runs.
    /// </summary>
    IEnumerator ShowThemeUnlockAnim(int _themeIndex)
    {
        Hashtable parameter = new Hashtable();
        parameter.Add("stageIndex", _themeIndex * 50);
        ScrollStageList(parameter);

        yield return new WaitForSeconds(0.4f); 

        // Panel _themeIndex - 1 is the one placed after the previous theme, which was given
        // _themeIndex to display.
        themeUnlockItemObjList[_themeIndex - 1].SendMessage("ShowThemeUnlock", _themeIndex);

        int lastSelectedStageIndex = ZZGlobalSingletonData<ZZDP_Game>.Instance.LastSelectStageIndex;

        // The clear-and-open sequence follows only when a stage was previously selected. Its grade
        // comes from the game data's stage list.
        if (lastSelectedStageIndex != -1)
        {
            int lastStageGrade = (int)ZZGlobalSingletonData<ZZDP_Game>.Instance.Themes.AllStageList[lastSelectedStageIndex].Grade;
            StartCoroutine(ShowNextStageAnim(lastSelectedStageIndex, lastStageGrade));
        }
    }
}
