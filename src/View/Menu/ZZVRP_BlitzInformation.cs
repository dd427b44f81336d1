/*
 * Drives the blitz information panel: it shows or hides the panel with slide animations and fills
 * its rank list from the infinite-lobby data held in the ZZDP_ReceivedServer singleton.
 * UpdateRankList stacks up to three top entries. When the player has a rank, it then adds up to
 * three entries around that rank lower down, and it flashes whichever entry matches the player's
 * rank. ShowBlitzStartButton disables the ready button's collider and, after one second, hides its
 * label and plays the skeleton button animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using solvoLix.Definition.Type;
using solvoLix.View;
public class ZZVRP_BlitzInformation : ZZViewReceiverPanel {
    public override List<ViewReceiverMessageInformation> MessageInformations {
        get {
            // The list is filled only on the first read; the count check stops later reads from
            // adding the same entries again.
            if (messageInformations.Count <= 0) {
                messageInformations.Add(new ViewReceiverMessageInformation("ShowBlitzInformation", "ShowBlitzInformation"));
                messageInformations.Add(new ViewReceiverMessageInformation("HideBlitzInformation", "HideBlitzInformation"));
                messageInformations.Add(new ViewReceiverMessageInformation("UpdateRankList", "UpdateRankList"));
            }
            return messageInformations;
        }
    }
    public void ShowBlitzInformation(Hashtable _parameter) {
        guiObjects["Panel - Animation"].SetActive(true);
        guiObjects["Panel - Animation"].animation.Play("Move_ShowMenu");
    }
    public void HideBlitzInformation(Hashtable _parameter) {
        // Returns early when the panel is already inactive, so the hide animation is not played on
        // a hidden panel.
        if (guiObjects["Panel - Animation"].activeSelf == false) return;
        guiObjects["Panel - Animation"].animation.Play("Move_HideMenu");
        // Deactivation goes through a coroutine given a 0.5 value instead of happening here,
        // because deactivating now would cut off the hide animation just started.
        StartCoroutine(ZZExt_GameObject.SetActive(guiObjects["Panel - Animation"], false, 0.5f));
    }
    void UpdateRankList(Hashtable _parameter) {
        Packet.Web.ACK_INFINITE_LOBBY lobby = ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.InfinityLobby;
		GameObject prefab = Resources.Load<GameObject>("Panel - MainMenuRank");
        float initialYPosition = 220.0f;
        float yIncreaseAmount = -74.0f;
        float nextY = initialYPosition;

        // The rank is compared with zero-based list indices below; a negative value skips the
        // flash in the top list and the whole surrounding list.
        int lobbyMyRank = lobby.totalRanking;
        
        // Entries are placed at y 220, 146 and 72 (step -74); fewer are made when the lobby sends
        // fewer than three top entries.
        for (int i = 0; i < Mathf.Min(3, lobby.totalTop3s.Length); i++) {
            GameObject rank = Instantiate(prefab) as GameObject;
            rank.transform.parent = guiObjects["Panel - RankLists"].transform;
            rank.transform.localPosition = new Vector3(0, nextY, -10);
            
            ZZVRP_MainMenuRank script = rank.GetComponent<ZZVRP_MainMenuRank>();
            script.UpdateMainMenuRank(lobby.totalTop3s[i], i);

            // Only ranks 0, 1 or 2 can match here, so only a player inside the top three gets a
            // flashing entry in this list.
            if (lobbyMyRank >= 0 && i == lobbyMyRank) {
                rank.SendMessage("FlashPanel", new Hashtable());
            }
            
            // Setting the parent keeps the world scale, so the local scale is reset to one to make
            // the entry match the list's own scale.
            rank.transform.localScale = Vector3.one;

            nextY += yIncreaseAmount;
        }
        if (lobbyMyRank < 0) { return;} 
        
        initialYPosition = -50.0f;
        nextY = initialYPosition;

        // Surrounding entries start at y -50, then -124 and -198.
        for (int i = 0; i < Mathf.Min(3, lobby.totalMyArounds.Length); i++) {
            GameObject rank = Instantiate(prefab) as GameObject;
            rank.transform.parent = guiObjects["Panel - RankLists"].transform;
            rank.transform.localPosition = new Vector3(0, nextY, -10);
            
            ZZVRP_MainMenuRank script = rank.GetComponent<ZZVRP_MainMenuRank>();

            // Centres the window on the player: rank 5 gives base 4 and labels 4, 5 and 6, and the
            // second entry flashes. Rank 0 is clamped to base 0, so the labels are 0, 1 and 2 and
            // the first entry flashes.
            int baseRanking = Mathf.Max(0, lobbyMyRank - 1);

            script.UpdateMainMenuRank(lobby.totalMyArounds[i], baseRanking + i);

            if (baseRanking + i == lobbyMyRank) {
                rank.SendMessage("FlashPanel", new Hashtable());
            }
            
            rank.transform.localScale = Vector3.one;
            
            nextY += yIncreaseAmount;
        }
    }

    public void ShowBlitzStartButton(Hashtable _parameter) {
        guiObjects["Button - BlitzReady"].collider.enabled = false;
        StartCoroutine(ShowBlitzStartButtonAnim());
    }

    IEnumerator ShowBlitzStartButtonAnim() {
        yield return new WaitForSeconds(1.0f);
        guiObjects["Label - OK_Name"].SetActive(false);
        skelAnimators["Skel - ButtonBG"].Play("Activate", false, 1.0f);
    }
}
