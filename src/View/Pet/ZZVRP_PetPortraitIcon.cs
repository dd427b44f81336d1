/*
 * Drives one pet portrait icon: its frame, attribute, portrait sprite, level text, equipped and
 * selection marks, plus several one-off effects. UpdatePetPortraitIcon stores the pet and level
 * that later calls rely on, then refreshes the selection number from the game's selected gacha
 * list. UpdatePetPortraitIconInMenu fills the same visuals for a clickable menu slot and loads the
 * character skeleton. The selection mark and the friend frame both overwrite the BG sprite, and
 * HidePetPortraitSelectedMark restores the colour frame from the stored pet. Looping HOTween
 * tweens run the max-level colour flash, the equipment button bob and the fever glow, while
 * coroutines time the skill-use and level-up sequences.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

using solvoLix.View;
using solvoLix.GUI;

public class ZZVRP_PetPortraitIcon : ZZViewReceiverPanel
{
    /// <summary>
    /// Set by UpdatePetPortraitIcon (only for a non-null pet) and by UpdatePetPortraitIconInMenu.
    /// UpdateSelectedStatus and HidePetPortraitSelectedMark read it.
    /// </summary>
    private ZZDP_Pet dpPet;
    /// <summary>
    /// Level captured at the last UpdatePetPortraitIcon call; ShowPetLevelUpAnim counts up from it.
    /// </summary>
    private Int32 currentLevel;
    public override List< solvoLix.Definition.Type.ViewReceiverMessageInformation > MessageInformations
    {
        get
        {
            if( messageInformations.Count <= 0 )
            {
            }
            return messageInformations;
        }
    }
    public void UpdatePetPortraitIcon( ZZDP_Pet _dpPet )
    {
        // With no pet, show an empty portrait
        if( _dpPet == null )
        {
            // A null pet leaves dpPet unchanged. The selection mark is hidden first, and
            // ShowEmptyPortrait then overwrites whatever frame that restored with the empty frame.
            HidePetPortraitSelectedMark();
            ShowEmptyPortrait();
            guiObjects[ "Sprite - Equipmented" ].SetActive( false );
            return;
        }
        dpPet = _dpPet;
		
		// Frame in the pet's colour
		this.sprites[ "Sprite - BG" ].SpriteName = "Icon_Frame_" + dpPet.Color.ToString();
        // Attribute icon
        sprites[ "Sprite - AttrIcon" ].SpriteName = "Icon_Attr_" + dpPet.Color.ToString();
        guiObjects[ "Sprite - AttrIcon" ].SetActive( true );

        // Portrait
        guiObjects[ "Sprite - Portrait" ].SetActive( true );
        guiObjects[ "Label - Name" ].SetActive( false );
		this.sprites[ "Sprite - Portrait" ].SpriteName = "PetIcon_" + _dpPet.Name;
        // Level
        currentLevel = dpPet.Level;
        // Rewinding returns the level label's colours to their start values, and killing removes
        // the looping max-level flash. This stops a reused icon from flashing before the new level
        // is judged.
        HOTween.Rewind( labels[ "Label - LvValue" ].GetComponent<EasyFontTextMesh>() );
        HOTween.Kill( labels[ "Label - LvValue" ].GetComponent<EasyFontTextMesh>() );
        if( _dpPet.Level <= 0 )
        {
            guiObjects[ "Label - Lv" ].SetActive( false );
            guiObjects[ "Label - LvValue" ].SetActive( false );
        }
        else
        {
            guiObjects[ "Label - Lv" ].SetActive( true );
            guiObjects[ "Label - LvValue" ].SetActive( true );
            labels[ "Label - LvValue" ].Text = _dpPet.Level.ToString();

            // One-digit levels place the Lv caption at x 30 and longer levels at x 19. For
            // example, level 7 uses 30 and level 12 uses 19, keeping the caption beside the
            // number.
            if (labels[ "Label - LvValue" ].Text.Length == 1)
            {
                guiObjects[ "Label - Lv" ].transform.localPosition = new Vector3( 30f, -41f, -11f );
            }
            else
            {
                guiObjects[ "Label - Lv" ].transform.localPosition = new Vector3( 19f, -41f, -11f );
            }

            // At the max level, flash the level yellow
            if( _dpPet.Level >= _dpPet.MaxLevel )
            {
                // MaxLevel or above starts an endless colour flash, which runs until the next
                // update rewinds and kills it.
                ShowFXMaxLevel();
            }
        }
        guiObjects[ "Sprite - Equipmented" ].SetActive( false );
        // The equipped mark compares by reference against the player's equipped pets, so a
        // separate ZZDP_Pet object with equal data would not match.
        foreach( ZZDP_Pet equipPet in ZZGlobalSingletonData< ZZDP_Game >.Instance.Player.EquipPets )
        {
            if( equipPet == dpPet )
            {
                guiObjects[ "Sprite - Equipmented" ].SetActive( true );
                break;
            }
        }
        // Runs last because the selection mark may replace the BG frame set above.
        UpdateSelectedStatus();
    }

    /// <summary>
    /// Recomputes the selection number by matching Uid against the game's selected gacha list. The
    /// mark shows the one-based position, so the third entry displays 3. With no match, the colour
    /// frame stays and no number is shown.
    /// </summary>
    public void UpdateSelectedStatus()
    {
        HidePetPortraitSelectedMark();
        for( Int32 n = 0; n < ZZGlobalSingletonData< ZZDP_Game >.Instance.SelectedCharaGachaDPPetList.Count; n++ )
        {
            if( ZZGlobalSingletonData< ZZDP_Game >.Instance.SelectedCharaGachaDPPetList[ n ].Uid == dpPet.Uid )
            {
                ShowPetPortraitSelectedMark( n + 1 );
                break;
            }
            else
            {
                HidePetPortraitSelectedMark();
            }
        }
    }

    public void ShowEmptyPortrait()
    {
        this.sprites[ "Sprite - BG" ].SpriteName    = "Icon_Frame_None";
        guiObjects[ "Sprite - Portrait" ].SetActive( false );
        guiObjects[ "Sprite - AttrIcon" ].SetActive( false );
        guiObjects[ "Label - Lv" ].SetActive( false );
        guiObjects[ "Label - LvValue" ].SetActive( false );
        guiObjects[ "Sprite - Equipmented" ].SetActive( false );
    }

    /// <summary>
    /// Menu variant: it fills the same visuals but does not touch currentLevel or the equipped
    /// mark. It makes the slot clickable by enabling the collider and pointing ZZViewSender at
    /// OnClickCharacterInPetSlot.
    /// </summary>
    public void UpdatePetPortraitIconInMenu( ZZDP_Pet _dpPet )
    {
        this.dpPet = _dpPet;

		// Frame in the pet's colour
		this.sprites[ "Sprite - BG" ].SpriteName    = "Icon_Frame_" + dpPet.Color.ToString();
        // Attribute icon
        sprites[ "Sprite - AttrIcon" ].SpriteName   = "Icon_Attr_" + dpPet.Color.ToString();
        guiObjects[ "Sprite - AttrIcon" ].SetActive( true );
        // Portrait
        guiObjects[ "Sprite - Portrait" ].SetActive( true );
        guiObjects[ "Label - Name" ].SetActive( false );
		this.sprites[ "Sprite - Portrait" ].SpriteName      = "PetIcon_" + _dpPet.Name;
		
		// Level
        HOTween.Rewind( labels[ "Label - LvValue" ].GetComponent<EasyFontTextMesh>() );
        HOTween.Kill( labels[ "Label - LvValue" ].GetComponent<EasyFontTextMesh>() );
        if( _dpPet.Level <= 0 )
        {
            guiObjects[ "Label - Lv" ].SetActive( false );
            guiObjects[ "Label - LvValue" ].SetActive( false );
        }
        else
        {
            guiObjects[ "Label - Lv" ].SetActive( true );
            guiObjects[ "Label - LvValue" ].SetActive( true );
            labels[ "Label - LvValue" ].Text = _dpPet.Level.ToString();

            if (labels[ "Label - LvValue" ].Text.Length == 1)
            {
                guiObjects[ "Label - Lv" ].transform.localPosition = new Vector3( 30f, -41f, -11f );
            }
            else
            {
                guiObjects[ "Label - Lv" ].transform.localPosition = new Vector3( 19f, -41f, -11f );
            }

            // At the max level, flash the level yellow
            if( _dpPet.Level >= _dpPet.MaxLevel )
            {
                ShowFXMaxLevel();
            }
        }

        collider.enabled = true;
        GetComponent< ZZViewSender >().functionName = "OnClickCharacterInPetSlot";

        // The SkillUse panel is switched on only while the skeleton asset for CHR_ plus the pet
        // name is assigned, then hidden again until ShowUseSkill.
        guiObjects[ "Panel - SkillUse" ].SetActive( true );
        skelAnimators[ "Sprite - Character" ].SetSkeletonAsset(
            ZZGlobalSingletonData< ZZDP_ReceivedServer >.Instance.GetCharacterDataAsset( "CHR_" + _dpPet.Name ) );
        guiObjects[ "Panel - SkillUse" ].SetActive( false );
    }

    public void ShowPetPortraitSelectedMark( Int32 _index )
    {
        // Show the number
        guiObjects[ "Panel - Number" ].SetActive( true );
        labels[ "Label - Number" ].Text = _index.ToString();
        // The selected frame replaces the colour frame; _index is displayed exactly as given.
        this.sprites[ "Sprite - BG" ].SpriteName = "Icon_Selected";
    }

    public void HidePetPortraitSelectedMark()
    {
        guiObjects[ "Panel - Number" ].SetActive( false );
        // Without a stored pet, the BG sprite is left as it is.
        if( dpPet != null )
        {
            this.sprites[ "Sprite - BG" ].SpriteName    = "Icon_Frame_" + dpPet.Color.ToString();
        }
    }

    /// <summary>
    /// Shows the equip button for slot _equipIndex and the attack difference between the pet
    /// targeted in the menu and the pet in that slot. The index must be valid in EquipPets.
    /// </summary>
    public void ShowPetEquipmentIcon( Int32 _equipIndex )
    {
        ZZDP_Game dpGame = ZZGlobalSingletonData< ZZDP_Game >.Instance;

        // Show the pet swap icon
        guiObjects[ "Button - Equipment" ].SetActive( true );
        guiObjects[ "Button - Equipment" ].SendMessage( "SetButtonIndex", _equipIndex );

        // For example, target attack 120 against equipped 150 gives -30, shown in the minus label.
        // The reverse, 150 against 120, gives +30, and equal attacks show +0 in the plus label.
        Int32 attackMinus = dpGame.TargetMenuPet.Attack - dpGame.Player.EquipPets[ _equipIndex ].Attack;

        if( attackMinus < 0 )
        {
            guiObjects[ "Label - AttackMinus" ].SetActive( true );
            guiObjects[ "Label - AttackPlus" ].SetActive( false );
            labels[ "Label - AttackMinus" ].Text = attackMinus.ToString();
        }
        else
        {
            guiObjects[ "Label - AttackMinus" ].SetActive( false );
            guiObjects[ "Label - AttackPlus" ].SetActive( true );
            labels[ "Label - AttackPlus" ].Text = "+" + attackMinus.ToString();
        }

        // The bob moves 10 up relative to the current position over 0.3 s and yoyos forever. If a
        // tween is already linked to the transform, it is restarted rather than adding a second
        // one.
        if( !HOTween.IsLinkedTo( guiObjects[ "Button - Equipment" ].transform ) )
            HOTween.To( guiObjects[ "Button - Equipment" ].transform,
                        0.30f,
                        new TweenParms().Prop( "localPosition", new Vector3( 0f, 10f, 0f ), true )
                                        .Ease( EaseType.EaseInOutQuad )
                                        .Loops( -1, LoopType.Yoyo ) );
        else
            HOTween.Restart( guiObjects[ "Button - Equipment" ].transform );
    }

    public void HidePetEquipmentIcon()
    {
        // Pausing keeps the tween linked, so the next ShowPetEquipmentIcon restarts it instead of
        // creating a new one.
        HOTween.Pause( guiObjects[ "Button - Equipment" ].transform );
        guiObjects[ "Button - Equipment" ].SetActive( false );
    }

    public void ShowPetChangeIcon( Int32 _equipIndex )
    {
        // Show the pet swap icon
        guiObjects[ "Button - Change" ].SetActive( true );
        guiObjects[ "Button - Change" ].SendMessage( "SetButtonIndex", _equipIndex );
    }

    public void HidePetChangeIcon()
    {
        guiObjects[ "Button - Change" ].SetActive( false );
    }

    public void ShowFriendPetPortrait()
    {
        guiObjects[ "Sprite - AttrIcon" ].SetActive( false );
        // Call this after an update method: it overrides the frame and hides the attribute. A
        // later HidePetPortraitSelectedMark puts the colour frame back.
        this.sprites[ "Sprite - BG" ].SpriteName = "Icon_Frame_Friend";
    }

    private void ShowFXMaxLevel()
    {
        // The top and bottom font colours each tween toward the same colour over 1.5 s and yoyo
        // forever, giving a gradual flash.
        Single duration = 1.5f;
        HOTween.To( labels[ "Label - LvValue" ].GetComponent<EasyFontTextMesh>(), duration,    
                    new TweenParms().Prop( "FontColorBottom", new Color( 0.843f, 1f, 0.392f ) )
                                    .Ease( EaseType.EaseInOutQuad )
                                    .Loops( -1, LoopType.Yoyo ) );

        HOTween.To( labels[ "Label - LvValue" ].GetComponent<EasyFontTextMesh>(), duration,    
                    new TweenParms().Prop( "FontColorTop", new Color( 0.843f, 1f, 0.392f ) )
                                    .Ease( EaseType.EaseInOutQuad )
                                    .Loops( -1, LoopType.Yoyo ) );
    }

    public void ShowFeverActivate()
    {
        guiObjects[ "Panel - CurrentActive" ].SetActive( true );
        
        // A zero-duration tween snaps the glow frame to 1.5 by 1.2. The second tween pulses it
        // toward 1.6 by 1.3 every 1.6 s, yoyoing until HideFeverActivate kills the tweens on that
        // transform.
        HOTween.To( guiObjects[ "Sprite - GlowFrame" ].transform,
                    0.0f,
                    new TweenParms().Prop( "localScale", new Vector3( 1.5f, 1.2f, 1f ) )
                                    .Ease( EaseType.Linear ) );

        HOTween.To( guiObjects[ "Sprite - GlowFrame" ].transform,
                    1.60f,
                    new TweenParms().Prop( "localScale", new Vector3( 1.6f, 1.3f, 1f ) )
                                    .Ease( EaseType.EaseInOutQuad )
                                    .Loops( -1, LoopType.Yoyo ) );
    }

    public void HideFeverActivate()
    {
        HOTween.Kill( guiObjects[ "Sprite - GlowFrame" ].transform );
        guiObjects[ "Panel - CurrentActive" ].SetActive( false );
    }

    public void ShowUseSkill()
    {
        StartCoroutine( ShowFXUseSkill() );
    }
    
    /// <summary>
    /// Timeline: the skill skeleton plays at once. At 0.2 s the character opens from zero width to
    /// 0.6 by 0.4, and at 0.3 s it stretches to 0.5 by 0.6 while the skill text rises 130 relative.
    /// At 0.36 s it settles to 0.5 by 0.5, then after a 0.6 s hold stretches again and flattens to
    /// zero height. The text moves back down by the same 130, so repeated runs return it to its
    /// start, and the panels are hidden at the end.
    /// </summary>
    private System.Collections.IEnumerator ShowFXUseSkill()
    {
        guiObjects[ "Panel - SkillUse" ].SetActive( true );
        guiObjects[ "Skel - SkillUse" ].SetActive( true );
        guiObjects[ "Sprite - DeadEffect" ].SetActive( true );
        
        skelAnimators[ "Skel - SkillUse" ].Play( "animation", false, 1f );

        yield return new WaitForSeconds( 0.2f );
        
        guiObjects[ "Sprite - Character" ].transform.localScale = new Vector3( 0f, 0.4f, 1f );
        HOTween.To( guiObjects[ "Sprite - Character" ].transform,
                    0.1f,
                    new TweenParms().Prop( "localScale", new Vector3( 0.6f, 0.4f, 1f ) )
                                    .Ease( EaseType.EaseInOutQuad ) );
            
        yield return new WaitForSeconds( 0.1f );
        
        HOTween.To( guiObjects[ "Sprite - Character" ].transform,
                    0.06f,
                    new TweenParms().Prop( "localScale", new Vector3( 0.5f, 0.6f, 1f ) )
                                    .Ease( EaseType.EaseInOutQuad ) );
                                      
        HOTween.To( guiObjects[ "Sprite - SkillText" ].transform,
                    0.1f,
                    new TweenParms().Prop( "localPosition", new Vector3( 0f, 130f, 0f ), true )
                                    .Ease( EaseType.EaseInOutQuad ) );

        yield return new WaitForSeconds( 0.06f );
        
        HOTween.To( guiObjects[ "Sprite - Character" ].transform,
                    0.06f,
                    new TweenParms().Prop( "localScale", new Vector3( 0.5f, 0.5f, 1f ) )
                                    .Ease( EaseType.EaseInOutQuad ) );

        yield return new WaitForSeconds( 0.6f );
        
        HOTween.To( guiObjects[ "Sprite - Character" ].transform,
                    0.1f,
                    new TweenParms().Prop( "localScale", new Vector3( 0.5f, 0.6f, 1f ) )
                                    .Ease( EaseType.EaseInOutQuad ) );
        
        yield return new WaitForSeconds( 0.1f );
        
        HOTween.To( guiObjects[ "Sprite - Character" ].transform,
                    0.1f,
                    new TweenParms().Prop( "localScale", new Vector3( 0.5f, 0.0f, 1f ) )
                                    .Ease( EaseType.EaseInOutQuad ) );
        
        yield return new WaitForSeconds( 0.1f );
        
        HOTween.To( guiObjects[ "Sprite - SkillText" ].transform,
                    0.1f,
                    new TweenParms().Prop( "localPosition", new Vector3( 0f, -130f, 0f ), true )
                                    .Ease( EaseType.EaseInOutQuad ) );
        
        guiObjects[ "Sprite - DeadEffect" ].SetActive( false );
        guiObjects[ "Skel - SkillUse" ].SetActive( false );        
        guiObjects[ "Panel - SkillUse" ].SetActive( false );
    }

    public void ShowPetLevelUp( Int32 _levelUpCount )
    {
        StartCoroutine( ShowPetLevelUpAnim( _levelUpCount ) );
    }

    /// <summary>
    /// Loads the level-up effect from Resources once and spawns one copy per gained level, 1.3 s
    /// apart, each destroyed after 1.3 s. The label counts up from currentLevel in two digits:
    /// currentLevel 5 with a count of 2 shows 06, then 07. A count of zero or less spawns nothing.
    /// </summary>
    private System.Collections.IEnumerator ShowPetLevelUpAnim( Int32 _levelUpCount )
    {
        GameObject levelUpPrefab = Resources.Load( "Skel - LevelUp" ) as GameObject;
        
        for( Int32 n = 0; n < _levelUpCount; n++ )
        {
            GameObject levelup = Instantiate( levelUpPrefab ) as GameObject;
            levelup.transform.parent = transform;
            levelup.transform.localPosition = new Vector3( 0, 50f, 0f );
            Destroy( levelup, 1.30f );
            
            labels[ "Label - Level" ].Text = ( currentLevel + ( n + 1 ) ).ToString("00");
            
            yield return new WaitForSeconds( 1.30f );
        }
    }

    public void ShowPetExpUp(Int32 _exp)
	{
		// Each call spawns a fresh label from Resources under this icon at z -50, with text such
		// as Exp +1,200 for 1200. The label rises to y 50 over 0.6 s and is destroyed after 1 s.
		GameObject labelPrefab                  = Resources.Load("Label - ExpValue") as GameObject;
		GameObject expLabel                     = Instantiate(labelPrefab) as GameObject;
        expLabel.SetActive( true );

		expLabel.transform.parent               = transform;
        expLabel.transform.localPosition        = new Vector3( 0f, 0f, -50f );

        ZZGUIModifierLabel expLabelGUI          = expLabel.GetComponent<ZZGUIModifierLabel>();
        expLabelGUI.Text                        = "Exp +" + _exp.ToString("#,##0");

        HOTween.To(expLabel.transform,
                   .60f,
                   "localPosition",
                   new Vector3( 0f, 50f, -50f ) );
        Destroy( expLabel, 1.0f );
    }
}
