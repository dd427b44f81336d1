/*
 * Switches the center of the blitz menu between the information panel, the ready panel and the
 * character info panel, so the start panels are hidden whenever one of the others is shown. Only
 * the ready show and hide are registered as messages. Showing a panel activates it before sending
 * it its update message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using solvoLix.Definition.Type;
using solvoLix.View;
using Packet.Web;

public class ZZVRP_CenterUI_BlitzMenu : ZZViewReceiverPanel {
    #region Override

    public override List<ViewReceiverMessageInformation> MessageInformations {
        get {
            if (messageInformations.Count <= 0) {
                messageInformations.Add (new ViewReceiverMessageInformation ("ShowBlitzReady", "ShowBlitzReady"));
                messageInformations.Add (new ViewReceiverMessageInformation ("HideBlitzReady", "HideBlitzReady"));
            }

            return messageInformations;
        }
    }

    #endregion
    #region BlitzReady

    public void ShowBlitzReady (Hashtable _parameter) {
        guiObjects["Panel - BlitzInformation"].SetActive(false);
        guiObjects["Panel - BlitzReady"].SetActive(true);
        // The ready panel is activated first so that it is active when it receives
        // UpdateBlitzReady.
        guiObjects["Panel - BlitzReady"].SendMessage("UpdateBlitzReady", _parameter);
    }

    public void HideBlitzReady (Hashtable _parameter) {
        guiObjects["Panel - BlitzInformation"].SetActive(true);
        guiObjects["Panel - BlitzReady"].SetActive(false);
    }

    #endregion

    public void HideStartMenus(Hashtable _parameter){
        // Hides both start panels, which leaves the center area free for character info.
        guiObjects["Panel - BlitzInformation"].SetActive(false);
        guiObjects["Panel - BlitzReady"].SetActive(false);
    }

    #region CharacterInfo

    public void ShowCharacterInfo (Hashtable _parameter) {
        HideStartMenus (_parameter);
        guiObjects ["Panel - CharacterInfo"].SetActive (true);
        // The same parameters are passed on so the character info panel can show its pet panel.
        guiObjects ["Panel - CharacterInfo"].SendMessage ("ShowPetPanel", _parameter);
    }

    public void HideCharacterInfo (Hashtable _parameter) {
        guiObjects ["Panel - CharacterInfo"].SetActive (false);
    }

    #endregion
}
