/*
 * Shows the normal or blitz stamina count, the time until the next point and a charge bar, reading
 * the player from the global ZZDP_Game instance. Both update methods compute the same kind of text
 * and bar value. They push the value through UpdateProgressBarValues, which writes only to bars
 * present and active on this panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using solvoLix.Definition.Type;
using solvoLix.View;

public class ZZVRP_Stamina : ZZViewReceiverPanel
{
    /// <summary>
    /// UpdateMainUI and UpdateStamina both route to UpdateStamina, while UpdateBlitzStamina uses
    /// the blitz values.
    /// </summary>
    public override List< ViewReceiverMessageInformation > MessageInformations
    {
        get
        {
            if( messageInformations.Count <= 0 )
            {
                messageInformations.Add( new ViewReceiverMessageInformation( "UpdateMainUI" , "UpdateStamina" ) );
                messageInformations.Add( new ViewReceiverMessageInformation( "UpdateStamina" , "UpdateStamina" ) );
                messageInformations.Add( new ViewReceiverMessageInformation( "UpdateBlitzStamina" , "UpdateBlitzStamina" ) );
            }
            return messageInformations;
        }
    }
    
    public void UpdateStamina( Hashtable _parameter )
    {

       int stamina = ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.Stamina;
        int restStmQueue = ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.RestStaminaQueue;
        // The queue is split into minutes and seconds, e.g. 125 gives 2 and 5, shown as "2:05".
        int rest_min = restStmQueue / 60;
        int rest_sec = restStmQueue % 60;
        float staminaValue = 1f;

        // Five or more counts as full: the timer reads "MAX" and the bar is full.
        if( stamina >= 5 )
        {
            labels[ "Label - StaminaRemainTime" ].Text = "MAX";
            staminaValue = 1f;
        }
        else
        {
            labels[ "Label - StaminaRemainTime" ].Text = 
                        rest_min + ":" + rest_sec.ToString( "00" );

            // The bar grows as the remaining time falls and reaches 1 when none is left. The float
            // casts keep the fraction, which integer division would truncate to 0.
            staminaValue = 1f - (float)restStmQueue/(float)GameDefine.StaminaChargeTime;
        }
        UpdateProgressBarValues( staminaValue );
        labels[ "Label - StaminaCount" ].Text = stamina.ToString();

        ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
        // The debug summary is written only when the panel has a label with that name.
        if( labels.ContainsKey( "Label - Testdebug" ) == true )
        {
	        labels[ "Label - Testdebug" ].Text =
		        "[ Debug info ]" +
		        "\nPlay Cnt : " + dpGame.PlayCount +
		        "\nHigh Clear : " + dpGame.HighestStageClear +
		        "\nFailed Cnt : " + dpGame.FaildStageCount +
				"\nTotal gain Star : " + dpGame.GainTotalStar +
				"\nTotal gain Gold : " + dpGame.GainGoldFromStage +
		        "\n5 Combo Cnt : " + dpGame.StageFiveComboCount;
        }
    }

    /// <summary>
    /// Works like UpdateStamina but reads the blitz fields and writes no debug text. It uses the
    /// same labels and the same charge time.
    /// </summary>
    public void UpdateBlitzStamina( Hashtable _parameter )
    {
        int stamina = ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.BlitzStamina;
        int restStmQueue = ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.BlitzRestStaminaQueue;

        int rest_min = restStmQueue / 60;
        int rest_sec = restStmQueue % 60;
        float staminaValue = 1f;

        if( stamina >= 5 )
        {
            labels[ "Label - StaminaRemainTime" ].Text = "MAX";
            staminaValue = 1f;
        }
        else
        {
            labels[ "Label - StaminaRemainTime" ].Text = 
                        rest_min + ":" + rest_sec.ToString( "00" );
            staminaValue = 1f - (float)restStmQueue/(float)GameDefine.StaminaChargeTime;
        }
        UpdateProgressBarValues( staminaValue );
        labels[ "Label - StaminaCount" ].Text = stamina.ToString();
    }

    /// <summary>
    /// Each bar is updated only when it is registered in progressBars and its object, looked up by
    /// the same name in guiObjects, is active. An inactive bar keeps its old value until an update
    /// arrives while it is active.
    /// </summary>
    private void UpdateProgressBarValues( float _value )
    {
        if( progressBars.ContainsKey( "ProgressBar - Stamina" ) == true &&
                guiObjects[ "ProgressBar - Stamina" ].activeSelf == true )
        {
            progressBars[ "ProgressBar - Stamina" ].Value = _value;
        }
        if( progressBars.ContainsKey( "ProgressBar - StaminaStage" ) == true &&
                guiObjects[ "ProgressBar - StaminaStage" ].activeSelf == true )
        {
            progressBars[ "ProgressBar - StaminaStage" ].Value = _value;
        }
        if( progressBars.ContainsKey( "ProgressBar - StaminaBlitz" ) == true &&
                guiObjects[ "ProgressBar - StaminaBlitz" ].activeSelf == true )
        {
            progressBars[ "ProgressBar - StaminaBlitz" ].Value = _value;
        }
    }
}
