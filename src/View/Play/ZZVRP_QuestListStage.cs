/*
 * Toggles the stage quest list panel together with its OK button and input block. Calls are
 * forwarded to the quests panel without requiring a receiver there.
 */
using solvoLix.View;
using System.Collections;
using UnityEngine;

public class ZZVRP_QuestListStage : ZZViewReceiverPanel
{
	#region Quest
	public void ShowQuestList( Hashtable _parameter )
	{
		guiObjects[ "Panel - Quests" ].SetActive( true );
		guiObjects[ "Button - OK" ].SetActive(true);
		guiObjects[ "Panel - InputBlock" ].SetActive(true);
		guiObjects[ "Panel - Quests" ].SendMessage( "ShowQuestList", _parameter, SendMessageOptions.DontRequireReceiver );
	}

	public void ShowMainQuestList( Hashtable _parameter )
	{
		// Unlike ShowQuestList, this passes no parameter and does not activate anything.
		guiObjects[ "Panel - Quests" ].SendMessage( "ShowMainQuestList",SendMessageOptions.DontRequireReceiver );
	}

	public void HideQuestList( Hashtable _parameter )
	{
		guiObjects[ "Panel - Quests" ].SetActive( false );
	}
	#endregion
}
