/*
 * Fills one rank entry's profile display from a Hashtable: the name in upper case, the stage shown
 * one-based, a profile sprite chosen by ID, and the top, nearest and sudden rank icons toggled.
 */
using System;
using UnityEngine;
using System.Collections;

using solvoLix.View;
using solvoLix.GUI;
using solvoLix.Manager;

public class ZZVRP_StageRankProfile : solvoLix.View.ZZViewReceiverPanel {
    /// <summary>
    /// All six keys must be present with the exact types cast here, or the cast or ToUpper throws.
    /// A stored stage of 0 is shown as 1, and profileID 3 selects sprite UI_Profile3.
    /// </summary>
    public void UpdateUserProfile( Hashtable _parameter ) {
        string   userName  = ( string )_parameter[ "userName"    ];
        int	     userStage = ( int   )_parameter[ "userStage"   ];
        int	     profileID = ( int   )_parameter[ "profileID"   ];
        bool     isTopRank = ( bool  )_parameter[ "isTopRank"   ];
        bool  isNearestRank= ( bool  )_parameter[ "isNearestRank" ];
        bool     isSuddenRank = ( bool )_parameter[ "isSuddenRank" ];
        
        labels[ "Label - Name" ].Text = userName.ToUpper();
        labels[ "Label - Stage" ].Text = ( userStage + 1 ).ToString();
        sprites[ "Sprite - Profile" ].SpriteName = "UI_Profile" + profileID;
        guiObjects[ "Sprite - Icon_Top" ].SetActive( isTopRank );
        guiObjects[ "Sprite - Icon_Nearest" ].SetActive( isNearestRank );
        guiObjects[ "Sprite - Icon_Sudden" ].SetActive( isSuddenRank );
    }
}
