/*
 * Placeholder panel that registers no messages; UpdateBlitzReady does nothing when the center UI
 * sends it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using solvoLix.Definition.Type;
using solvoLix.View;
using Packet.Web;
public class ZZVRP_BlitzReady : ZZViewReceiverPanel {
    public override List<ViewReceiverMessageInformation> MessageInformations {
        get {
            if (messageInformations.Count <= 0) {
            }
            return messageInformations;
        }
    }

    public void UpdateBlitzReady(Hashtable _parameter) {
    }
}
