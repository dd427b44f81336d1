/*
 * Drives the night-sky backdrop of a timed stage: the moon panel rotates from 0 to 60 degrees and
 * the background sprite slides to y 3360 (480 + 480 × 6) over the stage time, so sky progress
 * tracks remaining time. The two tweens doing this live in twnMoon and twnBG, and each handler
 * kills, pauses or replaces them. Stage clear and time-up rewind the sky by the bonus seconds,
 * then start fresh tweens for the new remaining time. Fever pauses both tweens and later resumes
 * them. isFirstBG records which of the two foreground object sets is currently on screen, so each
 * stage clear hides that set and shows the other.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using solvoLix.View;
using solvoLix.GUI;

public class ZZVRP_BG : ZZViewReceiverPanel
{
	/// <summary>
	/// Runs the moon from its current angle to 60 degrees; it stays null in count mode until a
	/// handler that creates it runs.
	/// </summary>
	private Tweener twnMoon;
	private Tweener twnBG;
	private Tweener twnSunshine;
	
	/// <summary>
	/// Full stage duration taken from the first ShowBG call; later rewind and count-mode maths
	/// divide by it, so it must be set first and non-zero.
	/// </summary>
	private float stageTime;
	
	/// <summary>
	/// Set while the fever coroutine runs; a stage clear during fever creates its new tweens paused
	/// so the sky stays frozen.
	/// </summary>
	private bool isFever;
	/// <summary>
	/// True while "Panel - Objects_01" is the visible set, false while "Panel - Objects_02" is.
	/// </summary>
	private bool isFirstBG = true;
	
	public void ShowBG (Hashtable _parameter)
	{
		StartCoroutine (ShowBGAnimation (_parameter));
	}
	
	/// <summary>
	/// Ambient effects start unconditionally; the time-linked tweens start only outside count mode.
	/// </summary>
	private IEnumerator ShowBGAnimation (Hashtable _parameter)
	{
		if (guiObjects.ContainsKey ("Panel - Star")) {
			foreach (Transform tm in guiObjects["Panel - Star"].transform) {
				// Each star gets a random start delay of 0–5 s and a random speed of 0–1, so the
				// stars twinkle out of step.
				StartCoroutine (ZZExt_Animation.Play (tm.animation, "Alpha_Star", Random.Range (0.0f, 5.0f)));
				tm.animation["Alpha_Star"].speed = Random.Range (0.0f, 1.0f);
			}
		}
		
		if (guiObjects.ContainsKey ("Sprite - Howl_B")) {
			StartCoroutine (ShowHowl ());
		}
		// Loops for the life of the coroutine, blinking the howl sprite off for 0.2 s every 3–5 s.
		IEnumerator ShowHowl ()
		{
			while (true) {
				yield return new WaitForSeconds (Random.Range (3.0f, 5.0f));
				
				guiObjects["Sprite - Howl_B"].SetActive (false);
				yield return new WaitForSeconds (0.2f);
				guiObjects["Sprite - Howl_B"].SetActive (true);
			}
		}
		
		if (guiObjects.ContainsKey ("Panel - Clouds")) {
			guiObjects["Panel - Clouds"].animation.Play ("Move_Cloud");
			guiObjects["Panel - Clouds"].animation["Move_Cloud"].speed = 0.5f;
		}
		
		if (guiObjects.ContainsKey ("Panel - Mist")) {
			guiObjects["Panel - Mist"].animation.Play ("Move_Mist");
		}
		
		stageTime = (float)_parameter["currentTime"];
		
		// Count mode leaves twnMoon and twnBG unset; ShowCountBGMove positions the sky instead.
		// StopBGMove tolerates the nulls this leaves.
		if (_parameter.ContainsKey ("isCountMode") && (bool)_parameter["isCountMode"] == true) {
			yield break;
		}
		
		
		twnMoon = HOTween.To (guiObjects["Panel - Moon"].transform, stageTime, new TweenParms ().Prop ("localRotation",
										   Quaternion.Euler (new Vector3 (0, 0, 60)))
		  	.Ease (EaseType.Linear));
		
		twnBG = HOTween.To (guiObjects["Sprite - BG"].transform, stageTime, new TweenParms ().Prop ("localPosition",
										new Vector3 (0, 480.0f + 480.0f * 6, 0))
		  	.Ease (EaseType.Linear));
	}
	
	public void StopBGMove (Hashtable _parameter)
	{
		if (twnMoon != null) {
			twnMoon.Kill ();
		}
		
		if (twnBG != null) {
			twnBG.Kill ();
		}
	}
	
	public void ShowStageClear (Hashtable _parameter)
	{
		StartCoroutine (ShowStageClearAni (_parameter));
	}
	
	private IEnumerator ShowStageClearAni (Hashtable _parameter)
	{
		// The collider stays on for the whole sequence, about 1.6 s of waits, and is turned off at
		// the end.
		collider.enabled = true;
		float currentTime = (float)_parameter["currentTime"];
		float bonusTime = (float)_parameter["bonusTime"];
		
		twnMoon.Kill ();
		twnBG.Kill ();

		// Hides whichever object set is current; the other set is shown and the flag flipped
		// further down.
		if (isFirstBG) {
			guiObjects["Panel - Objects_01"].animation.Play ("Rot_BG_01_Hide");
			guiObjects["Panel - Objects_01"].animation["Rot_BG_01_Hide"].speed = 0.5f;
		}
		else {
			guiObjects["Panel - Objects_02"].animation.Play ("Rot_BG_02_Hide");
			guiObjects["Panel - Objects_02"].animation["Rot_BG_02_Hide"].speed = 0.5f;
		}
		yield return new WaitForSeconds (0.2f);
		guiObjects["Panel - Wave"].SetActive (true);
		guiObjects["Panel - Wave"].animation.Play ("Move_WaveText");
		guiObjects["Panel - Wave"].animation["Move_WaveText"].speed = 4.0f;
		
		int waveNumber = (int)_parameter["wave"];		
		
		guiObjects["Sprite - Wave_Number"].SendMessage ("UpdateSpriteNumber", waveNumber.ToString ());
			

		// Bonus seconds become an angle and a distance at the same rates as the full tweens. With
		// stageTime 60 and bonusTime 10: 60/60×10 = 10 degrees and 2880/60×10 = 480 units back.
		float reverseAngle = (60.0f / stageTime) * bonusTime;
		float reverseMove = ((480 * 6) / stageTime) * bonusTime;
		
		float moveAngle = guiObjects["Panel - Moon"].transform.localEulerAngles.z - reverseAngle;
		
		// A relative tween of −reverseAngle is used only while the moon would stay above 0;
		// otherwise it snaps to 0. localEulerAngles.z reads in 0–360.
		if (moveAngle > 0) {
			HOTween.To (guiObjects["Panel - Moon"].transform, 0.2f,
						"localRotation", new Vector3 (0, 0, -reverseAngle), true);
		}
		else {
			HOTween.To (guiObjects["Panel - Moon"].transform, 0.2f, new TweenParms ().Prop ("localRotation",
					Quaternion.Euler (new Vector3 (0, 0, 0))).Ease (EaseType.Linear));
		}
		
		
		float moveValue = guiObjects["Sprite - BG"].transform.localPosition.y - reverseMove;
		// The background moves back only if it stays above y 480, the level ShowCountBGMove uses
		// when the full stage time remains. Otherwise it is left where it is.
		if (moveValue > 480) {
			HOTween.To (guiObjects["Sprite - BG"].transform, 0.2f,
										"localPosition", new Vector3 (0, -reverseMove, 0), true);

		}
		
		// New tweens cover the remaining currentTime and wait 0.8 s so the 0.2 s rewinds finish
		// before they start.
		twnMoon = HOTween.To (guiObjects["Panel - Moon"].transform, currentTime, new TweenParms ().Prop ("localRotation",
								   Quaternion.Euler (new Vector3 (0, 0, 60)))
			  	.Delay(0.8f)
			  	.Ease (EaseType.Linear));
		
		twnBG = HOTween.To (guiObjects["Sprite - BG"].transform, currentTime, new TweenParms ().Prop ("localPosition",
										new Vector3 (0, 480.0f + 480.0f * 6, 0))
			  	.Delay(0.8f)
			  	.Ease (EaseType.Linear));
		
			
		if (isFever == true) {
			twnMoon.Pause ();
			twnBG.Pause ();
		}
		
		if (isFirstBG) {
			guiObjects["Panel - Objects_02"].animation.Play ("Rot_BG_02_Show");
			isFirstBG = false;
		}
		else {
			guiObjects["Panel - Objects_01"].animation.Play ("Rot_BG_01_Show");
			isFirstBG = true;
		}

		yield return new WaitForSeconds (0.5f);

		guiObjects["Panel - Time"].SetActive (true);
		guiObjects["Panel - Time"].animation["Move_PlusTime_Show"].speed = 2.0f;
		guiObjects["Panel - Time"].animation.Play ("Move_PlusTime_Show");
		
		
		yield return new WaitForSeconds (0.4f);
		
		guiObjects["Panel - Wave"].animation["Move_WaveTextHide"].speed = 3.5f;
		guiObjects["Panel - Wave"].animation.Play ("Move_WaveTextHide");

		guiObjects["Panel - Time"].animation.Play ("Scale_PlusTime");
		yield return new WaitForSeconds (0.2f);
		guiObjects["Panel - Time"].SetActive (false);
		
		
		guiObjects["Effect_Time"].SetActive (true);
		guiObjects["Effect_Time"].animation.Play ("Move_TimeEffect");
		
		yield return new WaitForSeconds (0.3f);
		
		collider.enabled = false;
	}
	
	public void ShowGameOver (Hashtable _parameter)
	{
		StartCoroutine (ShowGameOverAni (_parameter));
	}
	
	private IEnumerator ShowGameOverAni (Hashtable _parameter)
	{
		float delay;
		float height;
		
		if (isFirstBG) {
			guiObjects["Panel - Objects_01"].animation.Play ("Rot_BG_01_Hide");
			guiObjects["Panel - Objects_01"].animation["Rot_BG_01_Hide"].speed = 1;
		}
		else {
			guiObjects["Panel - Objects_02"].animation.Play ("Rot_BG_02_Hide");
			guiObjects["Panel - Objects_02"].animation["Rot_BG_02_Hide"].speed = 1;
		}
		
		guiObjects["Sprite - Morning"].SetActive (true);
		HOTween.To (guiObjects["Sprite - Morning"].GetComponent<ZZGUIModifierAlpha> (), 0.5f, new TweenParms ().Prop ("Alpha",
							1.0f));
		
		yield return new WaitForSeconds (0.4f);
		
		guiObjects["Panel - Objects_Chicken"].animation.Play ("Rot_BG_Chicken");
		
		yield return new WaitForSeconds (0.8f);
		
		height = 15.0f;
		delay = Random.Range (0.2f, 0.5f);
		yield return new WaitForSeconds (delay);
		HOTween.To (sprites["Sprite - Egg01"].transform, 0.4f, new TweenParms ().Prop ("localPosition",
										new Vector3 (0, height), true)
			  	.Ease (EaseType.Linear)
						.Delay(delay)
						.Loops (-1, LoopType.Yoyo));
		
		delay = Random.Range (0.2f, 0.5f);
		yield return new WaitForSeconds (delay);
		HOTween.To (sprites["Sprite - Egg02"].transform, 0.4f, new TweenParms ().Prop ("localPosition",
										new Vector3 (0, height), true)
			  	.Ease (EaseType.Linear)
						.Delay(delay)
						.Loops (-1, LoopType.Yoyo));
		
		delay = Random.Range (0.2f, 0.5f);
		yield return new WaitForSeconds (delay);
		HOTween.To (sprites["Sprite - Egg03"].transform, 0.4f, new TweenParms ().Prop ("localPosition",
										new Vector3 (0, height), true)
			  	.Ease (EaseType.Linear)
						.Delay(delay)
						.Loops (-1, LoopType.Yoyo));
		
		delay = Random.Range (0.2f, 0.5f);
		yield return new WaitForSeconds (delay);
		HOTween.To (sprites["Sprite - Egg04"].transform, 0.4f, new TweenParms ().Prop ("localPosition",
										new Vector3 (0, height), true)
			  	.Ease (EaseType.Linear)
						.Delay(delay)
						.Loops (-1, LoopType.Yoyo));
	}
	
	/// <summary>
	/// Applies the same rewind and restart as a stage clear without the wave or object-set
	/// animations. Because it is an iterator, the body runs only when the caller starts it as a
	/// coroutine or steps it.
	/// </summary>
	public IEnumerator ShowGameTimeUp (Hashtable _parameter)
	{
		float currentTime = (float)_parameter["currentTime"];
		float bonusTime = (float)_parameter["bonusTime"];
		
		twnMoon.Kill ();
		twnBG.Kill ();
		
		float reverseAngle = (60.0f / stageTime) * bonusTime;
		float reverseMove = ((480 * 6) / stageTime) * bonusTime;
		
		float moveAngle = guiObjects["Panel - Moon"].transform.localEulerAngles.z - reverseAngle;
		
		if (moveAngle > 0) {
			HOTween.To (guiObjects["Panel - Moon"].transform, 0.2f,
						"localRotation", new Vector3 (0, 0, -reverseAngle), true);
		}
		else {
			HOTween.To (guiObjects["Panel - Moon"].transform, 0.2f, new TweenParms ().Prop ("localRotation",
					Quaternion.Euler (new Vector3 (0, 0, 0))).Ease (EaseType.Linear));
		}
		
		float moveValue = guiObjects["Sprite - BG"].transform.localPosition.y - reverseMove;
		if (moveValue > 480) {
			HOTween.To (guiObjects["Sprite - BG"].transform, 0.2f,
										"localPosition", new Vector3 (0, -reverseMove, 0), true);
		}
		
		twnMoon = HOTween.To (guiObjects["Panel - Moon"].transform, currentTime, new TweenParms ().Prop ("localRotation",
								   Quaternion.Euler (new Vector3 (0, 0, 60)))
			  	.Delay(0.8f)
			  	.Ease (EaseType.Linear));
		
		twnBG = HOTween.To (guiObjects["Sprite - BG"].transform, currentTime, new TweenParms ().Prop ("localPosition",
										new Vector3 (0, 480.0f + 480.0f * 6, 0))
			  	.Delay(0.8f)
			  	.Ease (EaseType.Linear));
		
		yield break;
	}
	
	public IEnumerator ShowFeverSkillFever (Hashtable _parameter)
	{
		// Set before the 1 s wait, so a stage clear landing in that second already creates its
		// tweens paused.
		isFever = true;
		yield return new WaitForSeconds (1.0f);
		float feverTime = (float)_parameter["feverTime"];
		float elapseTime = feverTime; 
		twnMoon.Pause ();
		twnBG.Pause ();
		
		guiObjects["Effect - Fever"].SetActive (true);
		// A speed of 1/feverTime stretches the clip: for feverTime 10 it plays at 0.1 speed.
		guiObjects["Effect - Fever"].animation["Value_FeverFXSize"].speed = 1.0f / feverTime;
		guiObjects["Effect - Fever"].animation.Play ("Value_FeverFXSize");
		guiObjects["Panel - Moon"].animation.Play ("Scale_FeverMoonSun");
		guiObjects["Sprite - FeverBG"].SetActive (true);
		guiObjects["Sprite - FeverFrame"].SetActive (true);
		sprites["Sprite - FeverFrame"].Color = Color.white;
		bool isChangedColor = false;
		// Counts down by frame time once per fixed-update wait. With feverTime 10, the frame turns
		// pink once under 3 s remain (the 30% mark).
		while (elapseTime > 0) {
			elapseTime -= Time.deltaTime;
			
			if (elapseTime < feverTime * 0.3f && isChangedColor == false) {
				sprites["Sprite - FeverFrame"].Color = new Color32 (255, 162, 255, 255);
				isChangedColor = true;
			}
			yield return new WaitForFixedUpdate ();
		}
		
		guiObjects["Sprite - FeverFrame"].SetActive (false);
		guiObjects["Sprite - FeverBG"].SetActive (false);
		
		guiObjects["Effect - Fever"].SetActive (false);
		guiObjects["Panel - Moon"].animation.Play ("Scale_FeverMoonSunEnd");
		twnMoon.Play ();
		twnBG.Play ();
		isFever = false;
	}
	
	/// <summary>
	/// Clears the fever visuals and resumes the sky tweens right away. It does not stop a running
	/// ShowFeverSkillFever coroutine.
	/// </summary>
	public void ShowFeverSkillFeverEnd (Hashtable _parameter)
	{
		guiObjects["Sprite - FeverFrame"].SetActive (false);
		guiObjects["Sprite - FeverBG"].SetActive (false);
		guiObjects["Effect - Fever"].SetActive (false);
		isFever = false;
		guiObjects["Panel - Moon"].animation.Play ("Scale_FeverMoonSunEnd");
		
		twnMoon.Play ();
		twnBG.Play ();
	}
	
	/// <summary>
	/// Sets absolute positions from the time left. With stageTime 60 and eachTime 30, the moon goes
	/// to 30 degrees and the background to 480 + 2880 − 1440 = 1920. With eachTime equal to
	/// stageTime, they go to 0 degrees and 480.
	/// </summary>
	public void ShowCountBGMove (Hashtable _parameter)
	{
		float totalDistance = 480 * 6;
		float eachTime = (float)_parameter["currentTime"];
		float moonReverseAngle = (60 / stageTime) * eachTime;
		float bgReverseMove = (totalDistance / stageTime) * eachTime;
		
		HOTween.To (guiObjects["Panel - Moon"].transform, 0.2f, new TweenParms ().Prop ("localRotation",
					Quaternion.Euler (new Vector3 (0, 0, 60 - moonReverseAngle))));
		
		
		HOTween.To (guiObjects["Sprite - BG"].transform, 0.2f, new TweenParms ().Prop ("localPosition",
					new Vector3 (0, 480 + (totalDistance - bgReverseMove))));
	}
	
	/// <summary>
	/// Jumps the sky to its end state, 60 degrees and y 3360, over 0.5 s while fading in the
	/// morning sprite.
	/// </summary>
	public void ShowGameClearBG (Hashtable _parameter)
	{
		guiObjects["Sprite - Morning"].SetActive (true);
		HOTween.To (guiObjects["Sprite - Morning"].GetComponent<ZZGUIModifierAlpha> (), 0.5f, new TweenParms ().Prop ("Alpha",
					1.0f));
		
		HOTween.To (guiObjects["Panel - Moon"].transform, 0.5f, new TweenParms ().Prop ("localRotation",
					Quaternion.Euler (new Vector3 (0, 0, 60))));
		
		
		HOTween.To (guiObjects["Sprite - BG"].transform, 0.5f, new TweenParms ().Prop ("localPosition",
					new Vector3 (0, 480 + (480 * 6), 0)));
	}
}
