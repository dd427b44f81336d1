/*
 * Shows the stage result rewards. ShowResultRewards activates the panel and plays a falling star
 * skeleton animation, then a coroutine spawns one reward row per entry in the ACK_INFINITE_RESULT
 * packet's rewards array. Each row slides in from the right, receives its reward data, and plays a
 * check animation after it arrives. Rows start 0.15 seconds apart, and the close button appears
 * 0.3 seconds after the last row has started.
 */
using Holoville.HOTween;
using solvoLix.Definition.Type;
using solvoLix.Manager;
using solvoLix.Scene;
using solvoLix.View;
using Packet.Web;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZZVRP_ResultRewards : ZZViewReceiverPanel
{
	#region Private Variables
	/// <summary>
	/// moveDelay is each row's slide duration and moveInterval is the gap between row starts.
	/// </summary>
	private float moveDelay = 0.3f;
	private float moveInterval = 0.15f;
	#endregion




	#region Get/Set
	public override List<ViewReceiverMessageInformation> MessageInformations
	{
		get
		{
			if( messageInformations.Count <= 0 )
			{
				messageInformations.Add( new ViewReceiverMessageInformation( "ShowResultRewards", "ShowResultRewards" ) );
				messageInformations.Add( new ViewReceiverMessageInformation( "HideResultRewards", "HideResultRewards" ) );
			}

			return messageInformations;
		}
	}
	#endregion




	#region Stage Result
	public void ShowResultRewards( Hashtable _parameter )
	{
		guiObjects[ "Panel - Animation" ].SetActive( true );
		guiObjects[ "Skel - StarMedium" ].SetActive( true );
		skelAnimators[ "Skel - StarMedium" ].Play( "FallingStar", false, 1 );
		

		StartCoroutine( ShowRewardAnimation( _parameter ) );
	}
	IEnumerator ShowRewardAnimation( Hashtable _parameter )
	{
		GameObject rewardPrefab = Resources.Load< GameObject >( "Panel - Reward" );

		// Reads the packet stored under "blitzResultPacket"; if the value is not of that type, the
		// as-cast gives null.
		ACK_INFINITE_RESULT packet = _parameter[ "blitzResultPacket" ] as ACK_INFINITE_RESULT;
		for( int i = 0; i < packet.rewards.Length; ++i )
		{
			GameObject rewardObj = Instantiate( rewardPrefab ) as GameObject;
			rewardObj.transform.parent = guiObjects[ "Panel - Rewards" ].transform;
			// Rows start at x 700 and step down 80 per index, e.g. i = 2 starts at y 275. The
			// relative tween then moves each row 700 left, to x 0.
			rewardObj.transform.localPosition = new Vector3( 700, 435 - ( i * 80 ), 0 );
			rewardObj.SendMessage( "UpdateReward", packet.rewards[ i ], SendMessageOptions.DontRequireReceiver );

			HOTween.To( rewardObj.transform, moveDelay,
				new TweenParms()
				.Prop( "localPosition", new Vector3( -700, 0, 0 ), true )
				.Ease( EaseType.EaseInQuad )
			);

			StartCoroutine( ShowCheckAnimation( rewardObj ) );
			
			yield return new WaitForSeconds( moveInterval );
		}
		yield return new WaitForSeconds( 0.3f );
		guiObjects["Button - RewardClose"].SetActive(true);
	}
	IEnumerator ShowCheckAnimation( GameObject _obj )
	{
		// Waits 0.5 seconds, 0.2 past the end of the slide, so the check plays once the row has
		// stopped.
		yield return new WaitForSeconds( moveDelay + 0.2f );
		_obj.SendMessage( "ShowCheckAnimation", new Hashtable(), SendMessageOptions.DontRequireReceiver );
	}

	public void HideResultRewards( Hashtable _parameter )
	{
		guiObjects[ "Panel - Animation" ].SetActive( false );
	}
	#endregion
}
