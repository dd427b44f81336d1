/*
 * Shows and hides the pause options panel together with its gray backdrop; both handlers are
 * registered in MessageInformations on first read. Opening the panel copies the sound manager's
 * current effect and BGM volumes into the two sliders.
 */
using solvoLix.Definition.Type;
using solvoLix.Manager;
using solvoLix.View;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZZVRP_PauseOption : ZZViewReceiverPanel
{
	#region Get/Set
	public override List<ViewReceiverMessageInformation> MessageInformations
	{
		get
		{
			if( messageInformations.Count <= 0 )
			{
				messageInformations.Add( new ViewReceiverMessageInformation( "ShowPauseOption", "ShowPauseOption" ) );
				messageInformations.Add( new ViewReceiverMessageInformation( "HidePauseOption", "HidePauseOption" ) );
			}

			return messageInformations;
		}
	}
	#endregion




	#region Pause Option

	public void ShowPauseOption( Hashtable _parameter )
	{
		guiObjects["Panel - Animation"].SetActive( true );
		guiObjects["Sprite - BG_Gray"].SetActive( true );

		// The sliders are refreshed on every open so they match the sound manager's current
		// volumes.
		sliderBars[ "Slider - Sound" ].Value = ZZSoundManager.Instance.currentEffectVolume;
		sliderBars[ "Slider - BGM" ].Value = ZZSoundManager.Instance.currentBGMVolume;
	}

	public void HidePauseOption( Hashtable _parameter )
	{
		// Returns early when the panel is already hidden, leaving the gray backdrop untouched.
		if (guiObjects["Panel - Animation"].activeSelf == false)
		{
			return;
		}
		guiObjects[ "Panel - Animation" ].SetActive( false );
		guiObjects[ "Sprite - BG_Gray" ].SetActive( false );
	}

	#endregion
}
