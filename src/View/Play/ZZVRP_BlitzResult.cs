/*
 * Shows the "time over" animation, waits 4.5 s, then activates the Blitz game-over panel and
 * forwards the same result Hashtable to its UpdateBlitzGameOver handler.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using solvoLix.Definition;
using solvoLix.Definition.Type;
using solvoLix.Scene;
using solvoLix.View;

public class ZZVRP_BlitzResult : ZZViewReceiverPanel 
{
	/// <summary>
	/// Registers no broadcast messages, so this panel is reached only by direct SendMessage calls
	/// such as ShowBlitzGameOver.
	/// </summary>
	public override List<ViewReceiverMessageInformation> MessageInformations
    {
        get
        {
            if(messageInformations.Count <= 0)
            {
            }
            
            return messageInformations;
        }
    }

    public void ShowBlitzGameOver(Hashtable _parameter)
    {
        StartCoroutine(ShowBlitzGameOverAnim(_parameter));
    }

    IEnumerator ShowBlitzGameOverAnim(Hashtable _parameter)
    {
        // Collider on
        collider.enabled = true;

        guiObjects["Skel - TimeOver"].SetActive(true);
        skelAnimators["Skel - TimeOver"].Play("Appear", false, 1f);

        yield return new WaitForSeconds(4.5f);

        // The panel is activated before it gets the message because its handler starts coroutines,
        // and Unity cannot start a coroutine on an inactive GameObject.
        guiObjects["Panel - BlitzGameOver"].SetActive(true);
        guiObjects["Panel - BlitzGameOver"].SendMessage("UpdateBlitzGameOver", _parameter);
    }
}
