/*
 * Animates the end-of-stage score race. ShowStageResult waits, slides the top UI and race panel
 * in, and builds a tick panel holding one medal per ranked entry with a positive score, placed at
 * a height proportional to that score. It then tweens the player's medal upward while the score
 * counter counts up. Each frame, Update checks whether the player medal has reached a remaining
 * medal; the first one it reaches is kicked out, the player medal takes its rank, and that medal
 * leaves the list. highScore sets the shared scale for all these heights.
 */
using Holoville.HOTween;
using solvoLix.GUI;
using solvoLix.Manager;
using solvoLix.View;
using Packet.Web;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZZVRP_ResultRace : ZZViewReceiverPanel
{
	/// <summary>
	/// Local position of the spawned tick panel inside the race panel.
	/// </summary>
	private static float posX = -5f;
	private static float posY = -380f;
	private static float posZ = 3f;

	private static float medalPosX = 19f;
	private static float medalPosZ = -13f;

	/// <summary>
	/// maxHeight is the height reached by a score equal to highScore. aniTime is the duration of
	/// both the player medal tween and the score count-up.
	/// </summary>
	private static float maxHeight = 700f;
	private static float aniTime = 3f;

	private GameObject playerMedalObj;
	private List<GameObject> tickList = new List<GameObject>();
	private List<GameObject> medalList = new List<GameObject>();
	private List<Hashtable> viewRankingList;
	private int highScore;
	private string userName;

	public void Update()
	{
		foreach (GameObject obj in medalList)
		{
			// Only one medal is handled per frame, and the break also stops iteration right after
			// medalList is modified.
			if (playerMedalObj.transform.localPosition.y >= obj.transform.localPosition.y)
			{
				Hashtable temp = new Hashtable();
				Transform labelTarget = ZZExt_Transform.FindChildWithName( obj.transform, "Label - Rank" );
				// Parses the rank label's text and gives the player the rank one below that
				// number, so the label must hold an integer.
				int rank = int.Parse( labelTarget.GetComponent<ZZGUIModifierLabel>().Text );
				temp.Add("rank", rank - 1);
				temp.Add("name", this.userName);
                temp.Add("profileID", ZZGlobalSingletonData<ZZDP_Game>.Instance.UserProfileID);
				playerMedalObj.SendMessage("UpdateMedal", temp);
				obj.SendMessage("ShowMedalKickOut", temp);
				medalList.Remove(obj);
				break;
			}
		}
	}

	public void ShowStageResult(Hashtable _parameter)
	{
		StartCoroutine(ShowResult(_parameter));
	}

	public IEnumerator ShowResult(Hashtable _parameter)
	{
		// Waits 0.5 seconds and starts the panel slide-in. It builds the race only after another
		// 0.2 seconds, once the 0.2 second slide has finished.
		yield return new WaitForSeconds(0.5f);
		ShowUIPanels();
		yield return new WaitForSeconds(0.2f);
		InitResultRace(_parameter);
		ProcessRaceMove(_parameter);
		// Passes the name UpdateScoreValue, a method declared by ZZVRP_ScoreNumber, along with 0
		// and currentScore over aniTime, so the counter runs alongside the medal's climb.
		ZZTweener.ValueTo(guiObjects["Panel - ScoreNumber"], 0f, (int)_parameter["currentScore"], aniTime, "UpdateScoreValue", 0f);
	}
		
	private void ShowUIPanels()
	{
		// Both tweens are relative: the top UI moves 150 down and the race panel 100 right from
		// wherever they currently are.
		HOTween.To(guiObjects["Panel - Top UI"].transform, 0.2f, 
			new TweenParms().Prop("localPosition", new Vector3(0f, -150f, 0f), true)
			.Ease(EaseType.Linear));
		
		HOTween.To(guiObjects["Panel - ScoreRace"].transform, 0.2f, 
			new TweenParms().Prop("localPosition", new Vector3(100f, 0f, 0f), true)
			.Ease(EaseType.Linear));
	}
	
	private void InitResultRace(Hashtable _parameter)
	{
		GameObject raceticks = (Resources.Load("Panel - RaceTicks") as GameObject);
		GameObject obj = Instantiate(raceticks) as GameObject;
		GameObject prefab = Resources.Load<GameObject>("Panel - Medal");
		
		obj.transform.parent = guiObjects["Panel - ScoreRace"].transform;

		obj.transform.localPosition = new Vector3(posX, posY, posZ);
		this.tickList.Add(obj);

		this.viewRankingList = (List<Hashtable>)_parameter["rankingList"];
        // Only the first entry's score enters highScore, and an empty rankingList throws here.
        // E.g. a first score of 800 and a current score of 500 give 800, so a score of 400 sits at
        // 700 * 0.5 = 350. The floor of 1 keeps the divisor above zero.
        Hashtable rankingHash = this.viewRankingList[0];

		GameObject medalObj;

		int currentScore = (int)_parameter["currentScore"];
        highScore = Mathf.Max(Mathf.Max((int)rankingHash["userScore"], currentScore), 1);
        
		Hashtable temp = new Hashtable();
		
        for (int i = 0; i < viewRankingList.Count; i++)
        {
			rankingHash = viewRankingList[i];
			string name = (string)rankingHash["userName"];
			int score = (int)rankingHash["userScore"];
			temp = new Hashtable();
			temp.Add("name", name);
			temp.Add("rank", i);
            temp.Add("profileID", rankingHash["profileID"]);

			// Entries with a score of 0 or less get no medal, but they still use up their rank
			// index i.
			if (score > 0)
			{
		        medalObj = Instantiate(prefab) as GameObject;
				medalObj.SendMessage("UpdateMedal", temp);
				medalObj.transform.parent = obj.transform;
		        medalObj.transform.localPosition = new Vector3(medalPosX, maxHeight * ((float)score / highScore), medalPosZ);
		        this.medalList.Add(medalObj);
			}
        }

		temp = new Hashtable();
		this.userName = ZZGlobalSingletonData<ZZDP_Game>.Instance.UserName;
		temp.Add("name", this.userName);
		// The player takes the rank one past the last entry and starts at height 0, offset by -10
		// on z from the other medals.
		temp.Add("rank", viewRankingList.Count);
        temp.Add("profileID", _parameter["profileID"]);

		playerMedalObj = Instantiate(prefab) as GameObject;
		playerMedalObj.SendMessage("UpdateMedal", temp);
		playerMedalObj.transform.parent = obj.transform;
		playerMedalObj.transform.localPosition = new Vector3(medalPosX, 0f, medalPosZ - 10f);
	}
	
	public void ProcessRaceMove(Hashtable _parameter)
	{
		// Started by its name string, so StopCoroutine with the same name can stop it.
		StartCoroutine("ShowFXRaceMove", _parameter);
	}

	IEnumerator ShowFXRaceMove(Hashtable _parameter)
	{
		int score = (int)_parameter["currentScore"];
		// A relative tween raises the medal by maxHeight * score / highScore, leaving x and z
		// unchanged. The cubic ease-in makes it speed up toward the end, and Update watches this
		// climb.
		HOTween.To(playerMedalObj.transform, aniTime,
			new TweenParms().Prop("localPosition", new Vector3(0, maxHeight * ((float)score / highScore), 0), true)
			.Ease(EaseType.EaseInCubic)
		);
		yield return null;
	}
}
