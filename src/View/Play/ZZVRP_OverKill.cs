/*
 * Declares the over-kill panel, which adds nothing beyond an empty message list on
 * ZZViewReceiverPanel.
 */
using System.Collections.Generic;
using UnityEngine;
using solvoLix.View;
using solvoLix.Definition.Type;
using solvoLix.Definition;
using solvoLix.GUI;
using solvoLix.Scene;

public class ZZVRP_OverKill : ZZViewReceiverPanel {

	public override List<ViewReceiverMessageInformation> MessageInformations
	{
		get
		{
			if( messageInformations.Count <= 0 )
			{
			}
			return messageInformations;
		}
	}
}
