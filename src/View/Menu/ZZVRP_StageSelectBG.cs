/*
 * Builds and swaps the stage-select background for the theme index stored in global game data. Two
 * containers, Current_Objects and Next_Objects, trade roles by theme parity. For an odd theme,
 * Current_Objects holds that theme's object sets and Next_Objects holds the following theme's; for
 * an even theme the two are swapped. CreateThemeBG fills both containers and freezes their move
 * clips at opposite ends, while UpdateNextTheme and UpdatePrevTheme refill one container and set
 * the two background sprites. Every path ends by choosing the particle effect for the theme.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using solvoLix.Definition;
using solvoLix.Definition.Type;
using solvoLix.Manager;
using solvoLix.View;
using UnityEngine;

public class ZZVRP_StageSelectBG : ZZViewReceiverPanel
{

    /// <summary>
    /// CreateThemeBG sends this object SwapBGAnimation whenever the theme index is even.
    /// </summary>
    public GameObject stageSelectScrollObj = null;

    #region public method
    #region Information Methods

	public override List<ViewReceiverMessageInformation> MessageInformations
	{
		get
		{
			if(messageInformations.Count <= 0)
			{
                messageInformations.Add(new ViewReceiverMessageInformation("UpdateNextTheme", "UpdateNextTheme"));
                messageInformations.Add(new ViewReceiverMessageInformation("UpdatePrevTheme", "UpdatePrevTheme"));
                // The background is rebuilt whenever UpdateMainUI arrives.
                messageInformations.Add(new ViewReceiverMessageInformation("UpdateMainUI", "CreateThemeBG"));
            }

			return messageInformations;
		}
	}

    #endregion

    #region BGSet Methods
    /// <summary>
    /// Both containers need children named "Panel - Left", "Panel - Right", "Panel - Up" and "Panel
    /// - Bottom". Theme 3 puts Thm03 sets under Current_Objects and Thm04 sets under Next_Objects.
    /// Theme 4 puts Thm04 under Next_Objects and Thm05 under Current_Objects.
    /// </summary>
    public void CreateThemeBG(Hashtable _parameter)
    {
        int themeIndex = ZZGlobalSingletonData<ZZDP_Game>.Instance.CurrentThemeIndex;

        Transform currentBG = guiObjects["Panel - Current_Objects"].transform;
        Transform nextBG = guiObjects["Panel - Next_Objects"].transform;

        Transform leftPanel = null;
        Transform rightPanel = null;
        Transform upPanel = null;
        Transform bottomPanel = null;

        Transform leftPanelNext = null;
        Transform rightPanelNext = null;
        Transform upPanelNext = null;
        Transform bottomPanelNext = null;

        Debug.Log("theme Index : " + themeIndex);
        if (themeIndex % 2 != 0)
        {
            leftPanel = ZZExt_Transform.FindChildWithName(currentBG, "Panel - Left");
            rightPanel = ZZExt_Transform.FindChildWithName(currentBG, "Panel - Right");
            upPanel = ZZExt_Transform.FindChildWithName(currentBG, "Panel - Up");
            bottomPanel = ZZExt_Transform.FindChildWithName(currentBG, "Panel - Bottom");

            leftPanelNext = ZZExt_Transform.FindChildWithName(nextBG, "Panel - Left");
            rightPanelNext = ZZExt_Transform.FindChildWithName(nextBG, "Panel - Right");
            upPanelNext = ZZExt_Transform.FindChildWithName(nextBG, "Panel - Up");
            bottomPanelNext = ZZExt_Transform.FindChildWithName(nextBG, "Panel - Bottom");
        }
        else
        {
            leftPanel = ZZExt_Transform.FindChildWithName(nextBG, "Panel - Left");
            rightPanel = ZZExt_Transform.FindChildWithName(nextBG, "Panel - Right");
            upPanel = ZZExt_Transform.FindChildWithName(nextBG, "Panel - Up");
            bottomPanel = ZZExt_Transform.FindChildWithName(nextBG, "Panel - Bottom");

            leftPanelNext = ZZExt_Transform.FindChildWithName(currentBG, "Panel - Left");
            rightPanelNext = ZZExt_Transform.FindChildWithName(currentBG, "Panel - Right");
            upPanelNext = ZZExt_Transform.FindChildWithName(currentBG, "Panel - Up");
            bottomPanelNext = ZZExt_Transform.FindChildWithName(currentBG, "Panel - Bottom");

            // For even themes the containers trade roles, so the scroll object is told to swap its
            // background animation to match.
            stageSelectScrollObj.SendMessage("SwapBGAnimation");
        }

        leftPanel.animation.Play("Move_StageSelectBG_Left");
        rightPanel.animation.Play("Move_StageSelectBG_Right");
        upPanel.animation.Play("Move_StageSelectBG_Up");
        bottomPanel.animation.Play("Move_StageSelectBG_Bottom");

        // With normalizedSpeed 0, each clip holds a fixed pose instead of playing through.
        leftPanel.animation["Move_StageSelectBG_Left"].normalizedSpeed = 0.0f;
        rightPanel.animation["Move_StageSelectBG_Right"].normalizedSpeed = 0.0f;
        upPanel.animation["Move_StageSelectBG_Up"].normalizedSpeed = 0.0f;
        bottomPanel.animation["Move_StageSelectBG_Bottom"].normalizedSpeed = 0.0f;

        // The current theme's panels are posed at the start of their move clips.
        leftPanel.animation["Move_StageSelectBG_Left"].normalizedTime = 0.0f;
        rightPanel.animation["Move_StageSelectBG_Right"].normalizedTime = 0.0f;
        upPanel.animation["Move_StageSelectBG_Up"].normalizedTime = 0.0f;
        bottomPanel.animation["Move_StageSelectBG_Bottom"].normalizedTime = 0.0f;

        leftPanelNext.animation.Play("Move_StageSelectBG_Left");
        rightPanelNext.animation.Play("Move_StageSelectBG_Right");
        upPanelNext.animation.Play("Move_StageSelectBG_Up");
        bottomPanelNext.animation.Play("Move_StageSelectBG_Bottom");

        leftPanelNext.animation["Move_StageSelectBG_Left"].normalizedSpeed = 0.0f;
        rightPanelNext.animation["Move_StageSelectBG_Right"].normalizedSpeed = 0.0f;
        upPanelNext.animation["Move_StageSelectBG_Up"].normalizedSpeed = 0.0f;
        bottomPanelNext.animation["Move_StageSelectBG_Bottom"].normalizedSpeed = 0.0f;

        // The following theme's panels are posed at the end of the same clips, so the two sets sit
        // at opposite ends of one motion.
        leftPanelNext.animation["Move_StageSelectBG_Left"].normalizedTime = 1.0f;
        rightPanelNext.animation["Move_StageSelectBG_Right"].normalizedTime = 1.0f;
        upPanelNext.animation["Move_StageSelectBG_Up"].normalizedTime = 1.0f;
        bottomPanelNext.animation["Move_StageSelectBG_Bottom"].normalizedTime = 1.0f;


        // Prefab names carry the theme as two digits. Theme 3 gives "Panel - ObjSet_Left_Thm03"
        // here and "Panel - ObjSet_Left_Thm04" for the next set; theme 12 gives "Thm12".
        Utility.InstantiateWithName("Panel - ObjSet_Left_Thm" + themeIndex.ToString("00"), Vector3.zero, leftPanel);
        Utility.InstantiateWithName("Panel - ObjSet_Right_Thm" + themeIndex.ToString("00"), Vector3.zero, rightPanel);
        Utility.InstantiateWithName("Panel - ObjSet_Up_Thm" + themeIndex.ToString("00"), Vector3.zero, upPanel);
        Utility.InstantiateWithName("Panel - ObjSet_Bottom_Thm" + themeIndex.ToString("00"), Vector3.zero, bottomPanel);

        Utility.InstantiateWithName("Panel - ObjSet_Left_Thm" + (themeIndex + 1).ToString("00"), Vector3.zero, leftPanelNext);
        Utility.InstantiateWithName("Panel - ObjSet_Right_Thm" + (themeIndex + 1).ToString("00"), Vector3.zero, rightPanelNext);
        Utility.InstantiateWithName("Panel - ObjSet_Up_Thm" + (themeIndex + 1).ToString("00"), Vector3.zero, upPanelNext);
        Utility.InstantiateWithName("Panel - ObjSet_Bottom_Thm" + (themeIndex + 1).ToString("00"), Vector3.zero, bottomPanelNext);

        CheckEnvironmentEffect(themeIndex);
    }

    /// <summary>
    /// Themes 2 and 3 use dust, theme 4 rain and theme 5 snow; every other index stops all three
    /// effects.
    /// </summary>
    private void CheckEnvironmentEffect(int _currentThemeIndex)
    {
        if (_currentThemeIndex == 2 || _currentThemeIndex == 3)
        {
            // 사막
            guiObjects["Effect - Dust"].particleSystem.Play();

            guiObjects["Effect - Rain"].particleSystem.Stop();
            guiObjects["Effect - Snow"].particleSystem.Stop();
            // Clear also removes snow particles already emitted, whereas rain and dust are only
            // stopped. The snow branch clears nothing.
            guiObjects["Effect - Snow"].particleSystem.Clear();
        }
        else if (_currentThemeIndex == 4)
        {
            // 비
            guiObjects["Effect - Rain"].particleSystem.Play();

            guiObjects["Effect - Snow"].particleSystem.Stop();
            guiObjects["Effect - Dust"].particleSystem.Stop();
            guiObjects["Effect - Snow"].particleSystem.Clear();
        }
        else if (_currentThemeIndex == 5)
        {
            // 눈
            guiObjects["Effect - Snow"].particleSystem.Play();

            guiObjects["Effect - Rain"].particleSystem.Stop();
            guiObjects["Effect - Dust"].particleSystem.Stop();
        }
        else
        {
            guiObjects["Effect - Rain"].particleSystem.Stop();
            guiObjects["Effect - Dust"].particleSystem.Stop();
            guiObjects["Effect - Snow"].particleSystem.Stop();
            guiObjects["Effect - Snow"].particleSystem.Clear();            
        }
        
    }

    /// <summary>
    /// Makes no change at index 6 or above. Otherwise the main sprite shows the current theme with
    /// its scale clip at the start, and the following theme's objects are placed in the container
    /// that holds them.
    /// </summary>
    public void UpdateNextTheme(Hashtable _parameter)
    {
        int themeIndex = ZZGlobalSingletonData<ZZDP_Game>.Instance.CurrentThemeIndex;

        if (themeIndex >= 6) return;

        sprites["Sprite - BG"].SpriteName = "StageBGTheme_" + themeIndex;
        sprites["Sprite - BG"].animation["Scale_ScrollStageSelectBG"].normalizedTime = 0.0f;

        // BG_Next first shows the current theme. NextFrameChangeSprite switches it to the
        // following theme after the frame ends.
        sprites["Sprite - BG_Next"].SpriteName = "StageBGTheme_" + themeIndex;
        StartCoroutine(NextFrameChangeSprite("StageBGTheme_" + (themeIndex + 1)));

        Transform currentBG = guiObjects["Panel - Current_Objects"].transform;
        Transform nextBG = guiObjects["Panel - Next_Objects"].transform;

        // The containers are passed in swapped order, so UpdateBGObject refills the container for
        // the following theme. For theme 3, Next_Objects gets Thm04 sets; for theme 4,
        // Current_Objects gets Thm05 sets.
        UpdateBGObject(nextBG, currentBG, themeIndex, themeIndex + 1);

        CheckEnvironmentEffect(themeIndex);
    }

    IEnumerator NextFrameChangeSprite(string _spriteName)
    {
        yield return new WaitForEndOfFrame();
        sprites["Sprite - BG_Next"].SpriteName = _spriteName;
    }

    IEnumerator PrevChangeSprite()
    {
        yield return new WaitForEndOfFrame();

        sprites["Sprite - BG"].renderer.enabled = true;
    }

    /// <summary>
    /// The main sprite is posed at the end of its scale clip and kept hidden until PrevChangeSprite
    /// enables it after the frame ends. BG_Next shows the following theme.
    /// </summary>
    public void UpdatePrevTheme(Hashtable _parameter)
    {
        int themeIndex = ZZGlobalSingletonData<ZZDP_Game>.Instance.CurrentThemeIndex;

        sprites["Sprite - BG"].SpriteName = "StageBGTheme_" + themeIndex;
        sprites["Sprite - BG"].animation["Scale_ScrollStageSelectBG"].normalizedTime = 1.0f;
        sprites["Sprite - BG"].renderer.enabled = false;
        
        sprites["Sprite - BG_Next"].SpriteName = "StageBGTheme_" + (themeIndex + 1);

        Transform currentBG = guiObjects["Panel - Current_Objects"].transform;
        Transform nextBG = guiObjects["Panel - Next_Objects"].transform;

        // For theme 3, Current_Objects gets Thm03 sets; for theme 4, Next_Objects gets Thm04. This
        // matches where CreateThemeBG places the current theme.
        UpdateBGObject(currentBG, nextBG, themeIndex, themeIndex);
        
        StartCoroutine(PrevChangeSprite());

        CheckEnvironmentEffect(themeIndex);
    }

    /// <summary>
    /// An odd _themeIndex selects the panels under _currentBG and an even one selects those under
    /// _nextBG. The chosen panels then receive the object sets named for _nextThemeIndex.
    /// </summary>
    private void UpdateBGObject(Transform _currentBG, Transform _nextBG, int _themeIndex, int _nextThemeIndex)
    {

        Transform currentBG = _currentBG;
        Transform nextBG = _nextBG;

        Transform leftPanel = null;
        Transform rightPanel = null;
        Transform upPanel = null;
        Transform bottomPanel = null;

        if (_themeIndex % 2 != 0)
        {
            leftPanel = ZZExt_Transform.FindChildWithName(currentBG, "Panel - Left");
            rightPanel = ZZExt_Transform.FindChildWithName(currentBG, "Panel - Right");
            upPanel = ZZExt_Transform.FindChildWithName(currentBG, "Panel - Up");
            bottomPanel = ZZExt_Transform.FindChildWithName(currentBG, "Panel - Bottom");
        }
        else
        {
            leftPanel = ZZExt_Transform.FindChildWithName(nextBG, "Panel - Left");
            rightPanel = ZZExt_Transform.FindChildWithName(nextBG, "Panel - Right");
            upPanel = ZZExt_Transform.FindChildWithName(nextBG, "Panel - Up");
            bottomPanel = ZZExt_Transform.FindChildWithName(nextBG, "Panel - Bottom");
        }

        // Only child 0 is removed, so each panel must hold at most one object set. Unity's Destroy
        // takes effect after the current frame's update, so the old set and the new one coexist
        // until then.
        if (leftPanel.childCount > 0)
            Destroy(leftPanel.GetChild(0).gameObject);
        if (rightPanel.childCount > 0)
            Destroy(rightPanel.GetChild(0).gameObject);
        if (upPanel.childCount > 0)
            Destroy(upPanel.GetChild(0).gameObject);
        if (bottomPanel.childCount > 0)
            Destroy(bottomPanel.GetChild(0).gameObject);


        Utility.InstantiateWithName("Panel - ObjSet_Left_Thm" + _nextThemeIndex.ToString("00"), Vector3.zero, leftPanel);
        Utility.InstantiateWithName("Panel - ObjSet_Right_Thm" + _nextThemeIndex.ToString("00"), Vector3.zero, rightPanel);
        Utility.InstantiateWithName("Panel - ObjSet_Up_Thm" + _nextThemeIndex.ToString("00"), Vector3.zero, upPanel);
        Utility.InstantiateWithName("Panel - ObjSet_Bottom_Thm" + _nextThemeIndex.ToString("00"), Vector3.zero, bottomPanel);
    }
    #endregion
    #endregion
}
