/*
 * Scrolls a vertical race track made of two stacked tick panels, each 750 units tall and standing
 * for one RaceLength of score. Medals for ranked players sit on each panel at the height their
 * score reaches. InitScoreRace builds the first two panels and their medals. ProcessRaceMove then
 * tweens both panels down by the score gained, and when the lower panel is used up,
 * CheckForNewTick destroys it, promotes the upper panel's medals and stacks a new panel on top.
 * Update watches the lower panel's medals and reports each one the scroll passes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using solvoLix.Manager;
using solvoLix.Utility;
using JsonFx.Json;
using solvoLix.Core;
using solvoLix.Scene;
using solvoLix.View;
using solvoLix.GUI;
using Holoville.HOTween;

public class ZZVRP_ScoreRace : ZZViewReceiverPanel
{
	private GameObject previewMedalObj;
	
	/// <summary>
	/// The live tick panels in order: index 0 is the lower one being scrolled through, and index 1
	/// sits 750 above it.
	/// </summary>
	private List<GameObject> tickList = new List<GameObject>();
	/// <summary>
	/// Medals on tickList[0] that have not been passed yet; Update removes each one as it is
	/// reached.
	/// </summary>
	private List<GameObject> medalList1= new List<GameObject>();
	/// <summary>
	/// Medals on tickList[1], moved into medalList1 when that panel becomes the lower one.
	/// </summary>
	private List<GameObject> medalList2= new List<GameObject>();
	/// <summary>
	/// Counts tick panels created so far and picks the score band for a new panel, e.g. 3 with
	/// RaceLength 1000 covers scores 2001 to 3000.
	/// </summary>
	private int panelCount = 0;
	private static float posX = -5.0f;
	private static float posY = -380.0f;
	private static float posZ = 3.0f;
	private static float medalPosX = 19.0f;
	private static float medalPosZ = -13.0f;
	
	private List<Hashtable> viewRankingList;
	private List<GameObject> previewMedalList = new List<GameObject>();
    private int profileID;
    /// <summary>
    /// Fraction of the lower panel still left to scroll before it is replaced; it starts full at 1.
    /// </summary>
    private float percentLeft = 1f;
    
	public void Update(){
		GameObject removeObj = null;
		foreach(GameObject medalObj in medalList1){
			// The lower panel's distance from its start equals 750 times the progress fraction, so
			// a medal at 750 times its own fraction is crossed when the player reaches it; e.g. a
			// medal at 300 fires once the panel has gone from -380 to -680. tickList is read only
			// inside the loop, so with no medals nothing is touched before InitScoreRace.
			if(Mathf.Abs(posY - tickList[0].transform.localPosition.y) >= medalObj.transform.localPosition.y){
				Hashtable parameter = new Hashtable();
                Transform rankLabelTrans = medalObj.transform.FindChildWithName("Label - Rank");
                // The rank comes back from the medal's label text, so that label must hold a plain
                // integer or int.Parse throws.
                int rank = int.Parse(rankLabelTrans.GetComponent<ZZGUIModifierLabel>().Text);
				parameter.Add("rank", rank);
                parameter.Add("profileID", profileID);
				ZZScene.Instance.BroadCastViewMessage("ShowPlayerRankingUp", parameter);
				removeObj = medalObj;
                ZZScene.Instance.SendMessage("UpdateCurrentStageRanking", rank);
				// Stops after one medal so the removal happens outside the foreach; any other
				// passed medal is reported on a later frame.
				break;
			}
		}
		if(removeObj != null){
            medalList1.Remove(removeObj);
		}
	}
	
	
	
	/// <summary>
	/// Expects "profileID" as an int and "rankingList" as a List&lt;Hashtable&gt; whose entries
	/// carry "userName", an int "userScore" and "profileID"; a player's rank is its index in that
	/// list.
	/// </summary>
	public void InitScoreRace(Hashtable _parameter){
        profileID = (int)_parameter["profileID"];

        GameObject tickObj = Resources.Load<GameObject>("Panel - RaceTicks");

        GameObject firstTickObj = UnityEngine.Object.Instantiate(tickObj) as GameObject;
        GameObject secondTickObj = UnityEngine.Object.Instantiate(tickObj) as GameObject;
        GameObject medalObj = Resources.Load<GameObject>("Panel - Medal");

        firstTickObj.transform.parent = transform;
        firstTickObj.transform.localPosition = new Vector3(posX, posY, posZ);
        panelCount ++;
        tickList.Add(firstTickObj);

        secondTickObj.transform.parent = transform;
        secondTickObj.transform.localPosition = new Vector3(posX, posY + 750.0f, posZ);
        panelCount ++;
        tickList.Add(secondTickObj);

        viewRankingList = (List<Hashtable>)_parameter["rankingList"];
        GameObject previewMedalObj;
        
        float raceLength = ZZGlobalSingletonData<ZZDP_Game>.Instance.RaceLength;
        for (int i = 0; i < viewRankingList.Count; i++)
        {
            Hashtable ranking = viewRankingList[i];
            string userName = (string)ranking["userName"];
            int userScore = (int)ranking["userScore"];
            Hashtable medalParam = new Hashtable();
            medalParam.Add("name", userName);
            medalParam.Add("rank", i);
            medalParam.Add("profileID", ranking["profileID"]);
            
            // Scores in (0, RaceLength] go on the first panel and scores up to twice RaceLength go
            // on the second; zero, negative or higher scores get no medal.
            if (userScore <= raceLength)
            {
                if (userScore > 0)
                {
                    previewMedalObj = UnityEngine.Object.Instantiate(medalObj) as GameObject;
                    previewMedalObj.SendMessage("UpdateMedal", medalParam);

                    previewMedalObj.transform.parent = firstTickObj.transform;
                    // An exact multiple of RaceLength leaves a remainder of 0, so it goes at the
                    // top (750) rather than the bottom; e.g. with RaceLength 1000, score 1000 sits
                    // at 750, score 400 at 300, and score 1250 at 187.5 on the second panel.
                    if(userScore % raceLength <= 0)
                    {
                        previewMedalObj.transform.localPosition = new Vector3(medalPosX, 750.0f, medalPosZ);
                    }
                    else
                    {
                        previewMedalObj.transform.localPosition = new Vector3(medalPosX, 750.0f * (userScore % raceLength / raceLength), medalPosZ);
                    }

                    medalList1.Add(previewMedalObj);
                }
            } else if (userScore <= ZZGlobalSingletonData<ZZDP_Game>.Instance.RaceLength * 2){
                previewMedalObj = UnityEngine.Object.Instantiate(medalObj) as GameObject;
                previewMedalObj.SendMessage("UpdateMedal", medalParam);

                previewMedalObj.transform.parent = secondTickObj.transform;
                if (userScore % raceLength <= 0)
                {
                    previewMedalObj.transform.localPosition = new Vector3(medalPosX, 750.0f, medalPosZ);
                }
                else
                {
                    previewMedalObj.transform.localPosition = new Vector3(medalPosX, 750.0f * (userScore % raceLength / raceLength), medalPosZ);
                }

                medalList2.Add(previewMedalObj);
                previewMedalList.Add(previewMedalObj);
            } else {
                
            }
        }
	}

    /// <summary>
    /// Runs mid-move once the lower panel has scrolled fully: that panel and its child medals are
    /// destroyed, the upper panel becomes index 0, and a new panel is stacked at the same start
    /// height as before.
    /// </summary>
    private void CheckForNewTick(Hashtable _parameter)
    {
        GameObject removeObj = tickList[0];
        tickList.RemoveAt(0);
        UnityEngine.Object.Destroy(removeObj);
        GameObject tickObj = Resources.Load<GameObject>("Panel - RaceTicks");
        GameObject secondTickObj = UnityEngine.Object.Instantiate(tickObj) as GameObject;
        secondTickObj.transform.parent = transform;
        secondTickObj.transform.localPosition = new Vector3(posX, posY + 750.0f, posZ);
        tickList.Add(secondTickObj);
        panelCount ++;

        GameObject medalObj = Resources.Load<GameObject>("Panel - Medal");
        viewRankingList = (List<Hashtable>)_parameter["rankingList"];
        GameObject previewMedalObj;

        float raceLength = ZZGlobalSingletonData<ZZDP_Game>.Instance.RaceLength;

        // The old lower panel's leftover medals went with its Destroy, so the list is refilled
        // with the medals of the panel that is now lower.
        medalList1.Clear();
        foreach(GameObject userObj in medalList2 ){
            medalList1.Add(userObj);
        }
        medalList2.Clear();
        previewMedalList.Clear();

        for (int i = 0; i < viewRankingList.Count; i++)
        {
            Hashtable ranking = viewRankingList[i];
            string userName = (string)ranking["userName"];
            int userScore = (int)ranking["userScore"];
            Hashtable medalParam = new Hashtable();
            medalParam.Add("name", userName);
            medalParam.Add("rank", i);
            medalParam.Add("profileID", ranking["profileID"]);

            // panelCount has already been incremented, so this selects only the score band of the
            // new top panel.
            if (userScore > raceLength * (panelCount - 1) && userScore <= raceLength * panelCount)
            {
                previewMedalObj = UnityEngine.Object.Instantiate(medalObj) as GameObject;
                previewMedalObj.SendMessage("UpdateMedal", medalParam);

                previewMedalObj.transform.parent = secondTickObj.transform;
                previewMedalObj.transform.localPosition = new Vector3(medalPosX, userScore % raceLength <= 0 ? 750.0f : 750.0f * (userScore % raceLength / raceLength), medalPosZ);

                medalList2.Add(previewMedalObj);
                previewMedalList.Add(previewMedalObj);
            }
        }
    }
    
    /// <summary>
    /// Expects "preTotalScore" and "totalScore" as ints, plus the "rankingList" that
    /// CheckForNewTick reads if a panel is crossed.
    /// </summary>
    public void ProcessRaceMove(Hashtable _parameter){
        StartCoroutine("ShowFXRaceMove", _parameter);
    }

    private IEnumerator ShowFXRaceMove(Hashtable _parameter){
        int preScore = (int)_parameter["preTotalScore"];
        int score = (int)_parameter["totalScore"] - preScore;

        float length = ZZGlobalSingletonData<ZZDP_Game>.Instance.RaceLength;
        // The score gained as a fraction of one panel; e.g. 600 with RaceLength 1000 gives 0.6, a
        // 450-unit scroll.
        float percent = score / length;
        float playTime = 0.3f;
        
        // When the gain reaches the end of the lower panel, the move is split: the remaining part
        // scrolls in a matching share of the 0.3 s, the panels are swapped, then the rest scrolls.
        // E.g. percentLeft 0.4 and percent 0.6 give 0.2 s for 300 units, then 0.1 s for 150 units,
        // leaving percentLeft at 0.8.
        if (percent >= percentLeft) {
            float extraTime = playTime * (percentLeft / percent);
            // The relative flag moves each panel down from wherever it currently is rather than to
            // a fixed point.
            HOTween.To(tickList[0].transform, extraTime, new TweenParms().Prop("localPosition", new Vector3(0.0f, -750.0f * percentLeft, 0.0f), true).Ease(EaseType.Linear));
            HOTween.To(tickList[1].transform, extraTime, new TweenParms().Prop("localPosition", new Vector3(0.0f, -750.0f * percentLeft, 0.0f), true).Ease(EaseType.Linear));
            yield return new UnityEngine.WaitForSeconds(extraTime);

            CheckForNewTick(_parameter);

            playTime = playTime - extraTime;
            percent = percent - percentLeft;

            percentLeft = 1f;
        }
        HOTween.To(tickList[0].transform, playTime, new TweenParms().Prop("localPosition", new Vector3(0.0f, -750.0f * percent, 0.0f), true).Ease(EaseType.Linear));
        HOTween.To(tickList[1].transform, playTime, new TweenParms().Prop("localPosition", new Vector3(0.0f, -750.0f * percent, 0.0f), true).Ease(EaseType.Linear));
        // Updated at once without waiting for the tween, so the next move is measured from this
        // tween's target.
        percentLeft -= percent;
    }
}
