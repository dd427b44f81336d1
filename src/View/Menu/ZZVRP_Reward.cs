/*
 * Fills one reward slot of a menu from reward data and switches it between its plain and claimed
 * looks. A caller either passes a reward ID, which is looked up in ZZDataContainer_163 and also
 * sets the score label, or passes a ZZData_Reward directly. Both paths show the count label, hide
 * all five reward icons and then turn on the one that matches rwd01_type. Pet rewards are handed
 * to the child portrait panel by message. MarkRewardChecked and UnmarkRewardChecked swap the
 * background, the check sprite and the alpha between the two states, and ShowCheckAnimation pops
 * the check sprite in.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

using solvoLix.View;
using solvoLix.GUI;

public class ZZVRP_Reward : ZZViewReceiverPanel
{
    #region Implementation of ZZViewReceiverPanel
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
    #endregion

	#region GUI functions
    public void UpdateReward( int _rewardID )
    {
        // List.Find returns the first reward whose rewardID equals the argument.
        ZZData_Reward reward = ZZDataContainer_163.Instance.reward.Find( _ => _.rewardID == _rewardID );

        // The "#,##0" format groups thousands and drops decimals, so 1234567 shows as 1,234,567,
        // with the separator taken from the current culture.
        this.labels[ "Label - Score" ].Text = reward.totalScore.ToString( "#,##0" );

        // Show the number
        guiObjects[ "Label - RewardCount" ].SetActive( true );
        // The count gets an x prefix, so a value of 500 reads x500. This runs for every reward
        // type, including types that have no icon.
        this.labels[ "Label - RewardCount" ].Text = "x" + reward.rwd01_value;

        // Hide the icons
        guiObjects[ "Sprite - Gold" ].SetActive( false );
        guiObjects[ "Sprite - Cash" ].SetActive( false );
        guiObjects[ "Sprite - StaminaInfinity" ].SetActive( false );
        guiObjects[ "Sprite - StaminaStage" ].SetActive( false );
        // With the lines above, every icon is off before one is turned on, so a reused slot never
        // keeps the previous reward's icon. An rwd01_type that matches no branch leaves all of
        // them hidden.
        guiObjects[ "Panel - PetPortraitIcon" ].SetActive( false );

        // Show the icon of the reward type
        if( reward.rwd01_type == "gold" )
        {
            guiObjects[ "Sprite - Gold" ].SetActive( true );
        }
        else if( reward.rwd01_type == "cash" )
        {
            guiObjects[ "Sprite - Cash" ].SetActive( true );
        }
        else if( reward.rwd01_type == "infi_stm" )
        {
            guiObjects[ "Sprite - StaminaInfinity" ].SetActive( true );
        }
        else if( reward.rwd01_type == "stg_stm" )
        {
            guiObjects[ "Sprite - StaminaStage" ].SetActive( true );
        }
        else if( reward.rwd01_type == "pet" )
        {
            // For pet rewards rwd01_name holds the pet's numeric ID. Level 0 makes the portrait
            // hide its level labels, because UpdatePetPortraitIcon skips them for levels at or
            // below zero.
            ZZDP_Pet pet = new ZZDP_Pet( Int32.Parse( reward.rwd01_name ) );
            pet.Level = 0;

            guiObjects[ "Panel - PetPortraitIcon" ].SetActive( true );
            // SendMessage calls UpdatePetPortraitIcon on the portrait panel's components with the
            // pet just built.
            guiObjects[ "Panel - PetPortraitIcon" ].SendMessage( "UpdatePetPortraitIcon", pet );
        }
    }

    /// <summary>
    /// Gives the same display as the ID overload, but for a reward already in hand; the score label
    /// is left as it was.
    /// </summary>
    public void UpdateReward( ZZData_Reward _reward )
    {
        // Show the number
        guiObjects[ "Label - RewardCount" ].SetActive( true );
        this.labels[ "Label - RewardCount" ].Text = "x" + _reward.rwd01_value;

        // Hide the icons
        guiObjects[ "Sprite - Gold" ].SetActive( false );
        guiObjects[ "Sprite - Cash" ].SetActive( false );
        guiObjects[ "Sprite - StaminaInfinity" ].SetActive( false );
        guiObjects[ "Sprite - StaminaStage" ].SetActive( false );
        guiObjects[ "Panel - PetPortraitIcon" ].SetActive( false );

        // Show the icon of the reward type
        if( _reward.rwd01_type == "gold" )
        {
            guiObjects[ "Sprite - Gold" ].SetActive( true );
        }
        else if( _reward.rwd01_type == "cash" )
        {
            guiObjects[ "Sprite - Cash" ].SetActive( true );
        }
        else if( _reward.rwd01_type == "infi_stm" )
        {
            guiObjects[ "Sprite - StaminaInfinity" ].SetActive( true );
        }
        else if( _reward.rwd01_type == "stg_stm" )
        {
            guiObjects[ "Sprite - StaminaStage" ].SetActive( true );
        }
        else if( _reward.rwd01_type == "pet" )
        {
            ZZDP_Pet pet = new ZZDP_Pet( Int32.Parse( _reward.rwd01_name ) );
            pet.Level = 0;

            guiObjects[ "Panel - PetPortraitIcon" ].SetActive( true );
            guiObjects[ "Panel - PetPortraitIcon" ].SendMessage( "UpdatePetPortraitIcon", pet );
        }
    }

    public void ShowCheckAnimation()
    {
        this.guiObjects[ "Sprite - Check" ].SetActive( true );

        this.guiObjects[ "Sprite - Check" ].transform.localScale = new Vector3( 0f, 0f, 1f );

        // The check starts at zero scale, grows to 1.5 in 0.15 s and settles back to 1 in another
        // 0.15 s, a 0.3 s pop.
        Tweener scaleUp = HOTween.To(   this.guiObjects[ "Sprite - Check" ].transform,
                                        0.15f,
                                        new TweenParms().Prop( "localScale", new Vector3( 1.5f, 1.5f, 1f ) )
                                                        .Ease( EaseType.Linear ));

        Tweener scaleDown = HOTween.To( this.guiObjects[ "Sprite - Check" ].transform,
                                        0.15f,
                                        new TweenParms().Prop( "localScale", new Vector3( 1f, 1f, 1f ) )
                                                        .Ease( EaseType.Linear ) );

        // Appending both tweens to the sequence plays the shrink only after the growth has
        // finished.
        Sequence seq = new Sequence();
        seq.Append( scaleUp );
        seq.Append( scaleDown );
        seq.Play();
    }

    /// <summary>
    /// The claimed state uses the checked background, a visible check and 0.5 alpha through
    /// ZZGUIModifierAlpha, which must be on the same GameObject.
    /// </summary>
    public void MarkRewardChecked()
    {
        this.guiObjects[ "Sprite - BGReward" ].SetActive( false );
        this.guiObjects[ "Sprite - BGRewardChecked" ].SetActive( true );
        this.guiObjects[ "Sprite - Check" ].SetActive( true );

        this.GetComponent< ZZGUIModifierAlpha >().Alpha = 0.5f;
    }

    /// <summary>
    /// Reverses MarkRewardChecked: it restores the plain background, hides the check and returns to
    /// full opacity.
    /// </summary>
    public void UnmarkRewardChecked()
    {
        this.guiObjects[ "Sprite - BGReward" ].SetActive( true );
        this.guiObjects[ "Sprite - BGRewardChecked" ].SetActive( false );
        this.guiObjects[ "Sprite - Check" ].SetActive( false );

        this.GetComponent< ZZGUIModifierAlpha >().Alpha = 1f;
    }
    #endregion
}
