/*
 * Forwards medal messages to its Medal child panel, which must have a receiver, and turns a
 * tweened float into the displayed score. Only ShowPlayerRankingUp is registered in
 * MessageInformations.
 */
using solvoLix.Definition.Type;
using solvoLix.View;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZZVRP_ScoreNumber : ZZViewReceiverPanel
{
	#region Get/Set
	public override List<ViewReceiverMessageInformation> MessageInformations
	{
		get
		{
			if( messageInformations.Count <= 0 )
			{
				messageInformations.Add( new ViewReceiverMessageInformation( "ShowPlayerRankingUp", "ShowPlayerRankingUp" ) );
			}

			return messageInformations;
		}
	}
	#endregion
	
	#region Event Function

	public void UpdatePlayerMedal(Hashtable _param)
	{
		guiObjects[ "Panel - Medal" ].SendMessage( "UpdateMedal", _param, SendMessageOptions.RequireReceiver );
	}

	public void ShowPlayerRankingUp(Hashtable _param)
	{
		guiObjects[ "Panel - Medal" ].SendMessage( "ShowPlayerRankingUp", _param, SendMessageOptions.RequireReceiver );
	}

	private void UpdateScoreValue(float _value)
	{
		// Rounds up and adds group separators for the current culture, e.g. 12345.2 becomes
		// 12,346. The string is then passed to UpdateSpriteNumber on this same object.
		int number = Mathf.CeilToInt(_value);
		gameObject.SendMessage("UpdateSpriteNumber", number.ToString("#,##0"), SendMessageOptions.RequireReceiver);
	}
	
	#endregion
}
