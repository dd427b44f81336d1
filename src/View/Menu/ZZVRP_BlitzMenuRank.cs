/*
 * Fills a scrollable list with one profile entry per ranked user, from either the blitz ranking or
 * the story-mode ranking of the ZZDP_ReceivedServer singleton. Each handler first empties the
 * list. For each user in order, it then builds a Hashtable of score, name, profile index and a
 * 1-based rank, instantiates the profile prefab, sends it UpdateBlitzMenuProfile with that table,
 * and adds it to the list. The two handlers differ only in their data source and in which fields
 * fill the table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using solvoLix.Definition.Type;
using solvoLix.View;
using Packet.Web;
public class ZZVRP_BlitzMenuRank : ZZViewReceiverPanel {
    /// <summary>
    /// Start depth, per-entry depth step, start height and lowest height used to work out spacing
    /// for entries.
    /// </summary>
    private float basePosZ = -1.0f;
    private float zInc = -5.0f;
    private float basePosY = -140.0f;
    private float posYLimit = -930.0f;

    public override List<ViewReceiverMessageInformation> MessageInformations {
        get {
            if (messageInformations.Count <= 0) {
                messageInformations.Add(new ViewReceiverMessageInformation("ShowBlitzMenuRank", "ShowBlitzMenuRank"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowStageMenuRank", "ShowStageMenuRank"));
            }
            return messageInformations;
        }
    }

    public void ShowBlitzMenuRank(Hashtable _parameter) {
        ZZDP_ReceivedServer model = ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance;
        Hashtable data = new Hashtable();

        float currentY = basePosY;
        float currentZ = basePosZ;

        float yIncreaseAmount = 0.0f;
        // Spreads the span between basePosY and posYLimit evenly over the gaps: 5 users give (-930
        // - -140) / 4 = -197.5. A single user keeps the step at 0, which avoids dividing by zero.
        if (model.BlitzRanking.Length > 1) {
            yIncreaseAmount = (posYLimit - basePosY) / (model.BlitzRanking.Length - 1);
        }
        int rankValue = 1;
        // The list is cleared first, so calling either handler again replaces the previous entries
        // instead of appending to them.
        scrollLists["ScrollableArea"].RemoveAll();

        foreach (INFINITE_RANKING_ELEMENT user in model.BlitzRanking) {
            data = new Hashtable ();
            data.Add("highScore", user.accScore);
            data.Add("playerName", user.nickname);
            data.Add("profileIndex", user.thumbnail);
            // Ranks are 1-based and follow the array order from the server.
            data.Add("playerRank", rankValue);

            GameObject rankPrefab = Resources.Load<GameObject> ("Panel - StageUserProfile");
            GameObject rank = Instantiate (rankPrefab) as GameObject;

            rank.SendMessage("UpdateBlitzMenuProfile", data);

            scrollLists["ScrollableArea"].AddItem(rank);

            currentY += yIncreaseAmount;
            currentZ += zInc;
            rankValue++;
        }
    }

    public void ShowStageMenuRank(Hashtable _parameter) {
        ZZDP_ReceivedServer model = ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance;
        Hashtable data = new Hashtable();

        float currentY = basePosY;
        float currentZ = basePosZ;

        float yIncreaseAmount = 0.0f;
        if (model.StoryModeRanking.Length > 1) {
            yIncreaseAmount = (posYLimit - basePosY) / (model.StoryModeRanking.Length - 1);
        }
        
        int rankValue = 1;
        scrollLists["ScrollableArea"].RemoveAll();

        foreach (PROGRESS_INFO user in model.StoryModeRanking) {
            data = new Hashtable ();
            // The story ranking shows the highest cleared stage index as the score.
            data.Add("highScore", user.stage.highClearIndex);
            data.Add("playerName", user.personal.nickname);
            // Story-mode entries carry no thumbnail, so every one gets profile index 0.
            data.Add("profileIndex", 0);
            data.Add("playerRank", rankValue);

            GameObject rankPrefab = Resources.Load<GameObject> ("Panel - StageUserProfile");
            GameObject rank = Instantiate (rankPrefab) as GameObject;

            rank.SendMessage("UpdateBlitzMenuProfile", data);

            scrollLists["ScrollableArea"].AddItem(rank);

            currentY += yIncreaseAmount;
            currentZ += zInc;
            rankValue++;
        }
    }
}
