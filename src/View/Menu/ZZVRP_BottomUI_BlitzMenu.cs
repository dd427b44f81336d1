/*
 * Manages the bottom bar of the blitz menu, switching between the pet slot panel and the combine
 * or evolution slot panels. Each message is paired with a handler of this class. Showing combine
 * or evolution hides the pet slot, activates the matching panel and refreshes it. Hiding it brings
 * the pet slot back. Gacha menu messages hide and restore the pet slot, and leaving the stage menu
 * closes both slot panels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using solvoLix.Definition.Type;
using solvoLix.View;
using Packet.Web;

public class ZZVRP_BottomUI_BlitzMenu : ZZViewReceiverPanel {
    public override List<ViewReceiverMessageInformation> MessageInformations {
        get {
            if (messageInformations.Count <= 0) {
                // The message name and the handler differ here: InitBlitzMenu runs
                // UpdateBottomUIBlitz.
                messageInformations.Add(new ViewReceiverMessageInformation("InitBlitzMenu", "UpdateBottomUIBlitz"));

                messageInformations.Add(new ViewReceiverMessageInformation("ShowCombineSlots", "ShowCombineSlots"));
                messageInformations.Add(new ViewReceiverMessageInformation("HideCombineSlots", "HideCombineSlots"));
                messageInformations.Add(new ViewReceiverMessageInformation("UpdateCombineSlots", "UpdateCombineSlots"));
                
                messageInformations.Add(new ViewReceiverMessageInformation("ShowEvolutionSlots", "ShowEvolutionSlots"));
                messageInformations.Add(new ViewReceiverMessageInformation("HideEvolutionSlots", "HideEvolutionSlots"));
                messageInformations.Add(new ViewReceiverMessageInformation("UpdateEvolutionSlots", "UpdateEvolutionSlots"));
                
                messageInformations.Add(new ViewReceiverMessageInformation("ShowPetSlot", "ShowPetSlot"));
                messageInformations.Add(new ViewReceiverMessageInformation("HidePetSlot", "HidePetSlot"));

                // The pairings are crossed on purpose: closing the gacha menu shows the pet slot,
                // and opening it hides the pet slot.
                messageInformations.Add(new ViewReceiverMessageInformation("HideGachaMenu", "ShowPetSlot"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowGachaMenu", "HidePetSlot"));

                messageInformations.Add(new ViewReceiverMessageInformation("HideStageMenu", "BottomMenuCleanup"));
            }
            return messageInformations;
        }
    }

    public void UpdateBottomUIBlitz(Hashtable _parameter) {
        // Passes the init parameters unchanged to the pet slot panel so it builds its slots.
        guiObjects ["Panel - PetSlot"].SendMessage("InitPetSlotsInMenu", _parameter);
    }

    #region Combine
    public void ShowCombineSlots(Hashtable _parameter) {
        if(guiObjects.ContainsKey("Panel - PetSlot")) {
            guiObjects["Panel - PetSlot"].SetActive(false);
        }
        guiObjects ["Panel - CombineSlot"].SetActive (true);
        // The panel is activated before the update because UpdateCombineSlots forwards only to an
        // active panel; with the order reversed, the first refresh would be dropped.
        UpdateCombineSlots (_parameter);
    }
    public void HideCombineSlots(Hashtable _parameter) {
        // Both panels are looked up with ContainsKey, so cleanup still works when a panel is not
        // registered. The pet slot is re-enabled whenever it exists, whatever the stage mode.
        if(guiObjects.ContainsKey("Panel - PetSlot")) {
            guiObjects["Panel - PetSlot"].SetActive(true);
        }
        if(guiObjects.ContainsKey("Panel - CombineSlot")) {
            guiObjects["Panel - CombineSlot"].SetActive (false);
        }
    }
    public void UpdateCombineSlots(Hashtable _parameter) {
        // Updates sent while the combine panel is hidden are ignored, not queued, so the panel
        // gets its data again through ShowCombineSlots.
        if (guiObjects ["Panel - CombineSlot"].activeSelf)
            guiObjects ["Panel - CombineSlot"].SendMessage ("UpdateCombineSlots", _parameter);
    }
    #endregion

    #region Evolution
    public void ShowEvolutionSlots(Hashtable _parameter) {
        if(guiObjects.ContainsKey("Panel - PetSlot")) {
            guiObjects["Panel - PetSlot"].SetActive(false);
        }
        guiObjects ["Panel - EvolutionSlot"].SetActive (true);
        // Same ordering as the combine path: activate first so the activeSelf check in
        // UpdateEvolutionSlots passes.
        UpdateEvolutionSlots (_parameter);
    }
    public void HideEvolutionSlots(Hashtable _parameter) {
        if(guiObjects.ContainsKey("Panel - PetSlot")) {
            guiObjects["Panel - PetSlot"].SetActive(true);
        }
        if(guiObjects.ContainsKey("Panel - EvolutionSlot")) {
            guiObjects["Panel - EvolutionSlot"].SetActive (false);
        }
    }
    public void UpdateEvolutionSlots(Hashtable _parameter) {
        if (guiObjects ["Panel - EvolutionSlot"].activeSelf)
            guiObjects ["Panel - EvolutionSlot"].SendMessage ("UpdateEvolutionSlots", _parameter);
    }
    #endregion

    #region PetSlot
    public void ShowPetSlot(Hashtable _parameter){
        // In stage mode the pet slot is left as it is, so the gacha messages do not toggle it
        // there.
        if (!ZZGlobalSingletonData<ZZDP_Game>.Instance.IsStageMode)
            guiObjects["Panel - PetSlot"].SetActive(true);
    }
    public void HidePetSlot(Hashtable _parameter){
        if (!ZZGlobalSingletonData<ZZDP_Game>.Instance.IsStageMode)
        guiObjects["Panel - PetSlot"].SetActive(false);
    }
    #endregion

    /// <summary>
    /// Closes both slot panels at once; each hide also re-enables the pet slot.
    /// </summary>
    public void BottomMenuCleanup(Hashtable _paramter){
        HideCombineSlots(_paramter);
        HideEvolutionSlots(_paramter);
    }
}
