/*
 * Sets up the Blitz menu: on the InitBlitzMenu message it makes the first equipped pet the game's
 * menu target, then passes the same parameters to the Panel - TopUI panel as UpdateTopUI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using solvoLix.Definition.Type;
using solvoLix.View;

public class ZZVA_BlitzMenu : ZZViewAnimation
{
	public override List<ViewReceiverMessageInformation> MessageInformations
	{
		get
		{
			if( messageInformations.Count <= 0 )
			{
				messageInformations.Add( new ViewReceiverMessageInformation( "InitBlitzMenu", "InitBlitzMenu" ) );
			}
			return messageInformations;
		}
	}

	public void InitBlitzMenu(Hashtable _parameter)
	{
		// sets target pet to leader
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		dpGame.TargetMenuPet = dpGame.Player.EquipPets[0];

		vrpDict["Panel - TopUI"].SendMessage( "UpdateTopUI", _parameter );
	}
}
