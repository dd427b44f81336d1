/*
 * Fills one ranking row from a Hashtable: the name in upper case, the high score, a 1-based rank
 * from the 0-based "ranking" value, and profile and crown-icon sprites chosen by number. The
 * numbers must be boxed ints or the casts throw.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;
using solvoLix.View;

public class ZZVRP_StageStartProfile : ZZViewReceiverPanel
{
    public void UpdateUserProfile( Hashtable _parameter )
    {
        // 유저 이름 수정
        string userName = (string)_parameter[ "userName" ];

        int ranking     = (int)_parameter[ "ranking" ];
        int profileID   = (int)_parameter[ "profileID" ];
        int panelIndex  = (int)_parameter[ "panelIndex" ];
        int highScore   = (int)_parameter[ "highScore" ];

		labels[ "Label - Name" ].Text       = userName.ToUpper();
		labels[ "Label - Score" ].Text      = highScore.ToString();
		labels[ "Label - Rank" ].Text       = (ranking+1).ToString();
        sprites[ "Sprite - Profile" ].SpriteName = "UI_Profile" + profileID;
        // For example, panelIndex 0 selects "UI_UserIcon_ArrowCrown_1".
        sprites[ "Sprite - Icon" ].SpriteName = "UI_UserIcon_ArrowCrown_" + ( panelIndex+1 );
    }
}
