/*
 * Shows the player's item counts on the stage items panel, refreshing three labels from game data
 * whenever a RefreshItemsPanel message arrives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using solvoLix.Manager;
using solvoLix.Utility;
using JsonFx.Json;
using solvoLix.Core;
using solvoLix.Scene;
using solvoLix.View;
using solvoLix.GUI;
using Holoville.HOTween;
using solvoLix.Definition.Type;
using SPipe;

public class ZZVRP_StageItems :ZZViewReceiverPanel
{
	public override List<ViewReceiverMessageInformation> MessageInformations{
		get{
			// Fills the message table on first access only, so the handler is registered once.
			if(messageInformations.Count <= 0){
				messageInformations.Add(new ViewReceiverMessageInformation("RefreshItemsPanel", "RefreshItemsPanel"));
			}
			return messageInformations;
		}
	}

	public void RefreshItemsPanel(Hashtable _parameter){
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;

        // Each label shows a counter of a different name: ShuffleCount shows ItemComboBonusCount,
        // BombCount shows ItemTimeBonusCount and MatchCount shows ItemEasyModeCount.
        labels["Label - ShuffleCount"].Text = dpGame.ItemComboBonusCount.ToString();
		labels["Label - BombCount"].Text = dpGame.ItemTimeBonusCount.ToString();
		labels["Label - MatchCount"].Text = dpGame.ItemEasyModeCount.ToString();
	}
}
