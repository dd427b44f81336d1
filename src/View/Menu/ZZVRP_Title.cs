/*
 * Registers one message with its panel base class and, when that message arrives, starts a
 * title-label fade that never stops. The message list is built on first read of
 * MessageInformations; ShowTitle then drives the tween.
 */
using UnityEngine;
using System.Collections.Generic;

using Holoville.HOTween;

using solvoLix;
using solvoLix.Component;
using solvoLix.Definition.Type;
using solvoLix.Definition;

public class ZZVRP_Title : solvoLix.View.ZZViewReceiverPanel
{
    /****************************************************************************/
    #region CONSTRUCTOR
    /****************************************************************************/
    public ZZVRP_Title()
    {
    }
    #endregion
    /****************************************************************************/


    /****************************************************************************/
    #region -------------------- MESSAGE INFORMATION --------------------
    /****************************************************************************/
    public override List<ViewReceiverMessageInformation> MessageInformations
    {
        get
        {
            // The entry is added only while the list is empty, so reading the property again
            // returns the same list without adding a duplicate.
            if (messageInformations.Count <= 0)
            {
                messageInformations.Add(new ViewReceiverMessageInformation("ShowTitle", "ShowTitle"));
            }
            return messageInformations;
        }
    }

    public void ShowTitle(System.Collections.Hashtable _parameter)
    {
        // HOTween tweens the label's Alpha to 0 over one second; Loops(-1, Yoyo) repeats without
        // end, fading out and back in each cycle.
        HOTween.To(labels["Label - Title"], 1, new TweenParms().Prop("Alpha", 0f).Loops(-1, LoopType.Yoyo));
    }
    #endregion
    /****************************************************************************/
}
