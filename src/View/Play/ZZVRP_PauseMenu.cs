/*
 * Shows or hides the pause menu by toggling its inner animation panel; both handlers ignore their
 * parameter.
 */
using solvoLix.View;
using System.Collections;
using UnityEngine;

public class ZZVRP_PauseMenu : ZZViewReceiverPanel
{

	#region Pause Menu

	public void ShowPauseMenu( Hashtable _parameter )
	{
		guiObjects["Panel - Animation"].SetActive( true );
	}

	public void HidePauseMenu( Hashtable _parameter )
	{
		guiObjects["Panel - Animation"].SetActive( false );
	}

	#endregion
}
