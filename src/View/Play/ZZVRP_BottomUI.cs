/*
 * Runs the bottom HUD: pet icons, the animated character portrait, player HP bar and fever gauge.
 * InitGameGUI must run first, since it sets the character name and loads the gauge icon prefab and
 * panel that later handlers use. The portrait coroutine polls characterFaceState, and the fever
 * and game-over handlers change it. The fever gauge has two modes. When maxChargeCount is above
 * zero, one icon is shown per stored charge. Otherwise a 0–1 fever value is tweened into
 * UpdateFeverGaugeValue, which lights up to five icons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using solvoLix.View;

public class ZZVRP_BottomUI : ZZViewReceiverPanel {
	
	private List<GameObject> petIcons = new List<GameObject>();
	private List<GameObject> feverIcons = new List<GameObject>();
	
	private string characterName;
	
	// 캐릭터 이펙트 관련
	private string characterFaceState = "IDLE";
	
	/// <summary>
	/// While true, UpdateFeverGauge skips its own value tween, so the fever drain tween is the only
	/// one driving the gauge.
	/// </summary>
	private bool isFever;
	private GameObject feverIconPrefab;
	private GameObject feverGaugePanel;
	
	public void InitGameGUI (Hashtable _parameter)
	{
		CreatePetIcon (_parameter);
		
		// BottomUI 캐릭터 초상화 얻기
		characterName = (string)_parameter["characterName"];
		sprites["Sprite - Portrait"].SpriteName = "CP_" + characterName + "_Base";
		
		// 캐릭터 초상화 애니메이션
		StartCoroutine (ShowCharacterPortraitAnimation ());
		
		feverIconPrefab = Resources.Load<GameObject> ("Panel - FeverGaugeItem");
		feverGaugePanel = guiObjects["Panel - FeverGauge"];
	}
	
	// 캐릭터 초상화 애니메이션
	private IEnumerator ShowCharacterPortraitAnimation ()
	{
		while (true) {
			if (characterFaceState == "IDLE") {
				// Idle replays after a random 3–5 s pause; the other states replay their clip each
				// frame.
				spriteAnimators["Sprite - Face"].Play ("CP_" + characterName + "_Idle");
				yield return new WaitForSeconds (Random.Range (3.0f, 5.0f));
			}
			else if (characterFaceState == "HAPPY") {
				spriteAnimators["Sprite - Face"].Play ("CP_" + characterName + "_Happy");
				yield return null;
			}
			else if (characterFaceState == "FEVERREADY") {
				spriteAnimators["Sprite - Face"].Play ("CP_" + characterName + "_Fever");
				yield return null;
			}
			else if (characterFaceState == "GAMEOVER") {
				spriteAnimators["Sprite - Face"].Play ("CP_" + characterName + "_GameOver");
				yield return null;
			}
		}
	}
	
	// Pet Icon 생성
	private void CreatePetIcon (Hashtable _parameter)
	{
		List<Hashtable> data = _parameter["petList"] as List<Hashtable>;
		GameObject petPrefab = Resources.Load<GameObject> ("Panel - PetIcon");
		GameObject uiCharacter = guiObjects["Panel - Character"];
		
		for (int i = 0; i < data.Count; i++) {
			GameObject pet = Instantiate (petPrefab) as GameObject;
			pet.transform.parent = uiCharacter.transform;
			// Icons are spaced 67 units apart from x −80, and each is placed one z step nearer, so
			// index 2 sits at (54, −70, −2).
			Vector3 petPosition = new Vector3 (-80.0f + i * 67.0f, -70.0f, -i);
			pet.transform.localPosition = petPosition;
			// petIcons keeps creation order, which ShowPetNotices relies on to match its flag list
			// by index.
			pet.SendMessage ("UpdatePetIconInGame", data[i]);
			petIcons.Add (pet);
		}
	}
	
	/// <summary>
	/// 전투 UI 패널용 Init
	/// </summary>
	/// <param name='_parameter'>
	/// _parameter.
	/// </param>
	public void InitGameBattleGUI (Hashtable _parameter)
	{
	}
	
	// 몬스터의 공격 받음
	public void ShowEnemyAttack (Hashtable _parameter)
	{
		int currentHp = (int)_parameter["currentHp"];
		int maxHp = (int)_parameter["maxHp"];
		
		progressBars["ProgressBar - PlayerHp"].Value = (float)currentHp / (float)maxHp;
	}
	
	public void UpdateFeverGauge (Hashtable _parameter)
	{
		float fever = (float)_parameter["fever"];
		float preFever = (float)_parameter["preFever"];
		
		bool isFeverMax = (bool)_parameter["isFeverMax"];
		int maxChargeCount = (int)_parameter["maxChargeCount"];
		int chargeCount = (int)_parameter["chargeCount"];
		
		// A positive maxChargeCount selects charge mode, where the skill is usable whenever at
		// least one charge is stored.
		if (maxChargeCount > 0) {
			ShowFeverChargeIcons (chargeCount);
			
			if (chargeCount > 0) {
				ShowEnableFeverSkill (true);
			}
			else {
				ShowEnableFeverSkill (false);
			}
		}
		else {
			if (!isFever)
				ZZTweener.ValueTo (this.gameObject, preFever, fever, 0.2f, "UpdateFeverGaugeValue", 0.0f);
			
			ShowEnableFeverSkill (isFeverMax);
		}
	}
	
	/// <summary>
	/// Destroys and rebuilds every icon on each call, placing icon i at x −190 + 38i, for example
	/// −76 for i = 3.
	/// </summary>
	private void ShowFeverChargeIcons (int _count)
	{
		feverIcons.ForEach (delegate(GameObject item) {
			DestroyImmediate (item);
		});
		
		feverIcons.Clear ();
		
		for (var i = 0; i < _count; i++) {
			
			GameObject obj = Instantiate (feverIconPrefab) as GameObject;
			obj.transform.parent = feverGaugePanel.transform;
			obj.transform.localPosition = new Vector3 (-190 + 38.0f * i, 0.0f, 0.0f);
			obj.transform.FindChildWithName ("Sprite - FeverGaugeItem").gameObject.SetActive (true);
			
			feverIcons.Add (obj);
		}
	}
	
	/// <summary>
	/// Only FEVERREADY is reset on disable, so HAPPY or GAMEOVER survive a disabled skill.
	/// </summary>
	public void ShowEnableFeverSkill (bool _isEnable)
	{
		if (_isEnable) {
			guiObjects["Button - FeverSkill"].collider.enabled = true;
			guiObjects["Effect - Fever"].SetActive (true);
			guiObjects["Sprite - Finger"].SetActive (true);
			characterFaceState = "FEVERREADY";
			spriteAnimators["Sprite - Face"].Play ("CP_" + characterName + "_Happy");
			
		}
		else {
			guiObjects["Button - FeverSkill"].collider.enabled = false;
			guiObjects["Effect - Fever"].SetActive (false);
			guiObjects["Sprite - Finger"].SetActive (false);
			
			if (characterFaceState == "FEVERREADY") {
				characterFaceState = "IDLE";
			}
		}
	}
	
	/// <summary>
	/// Called by name from the ZZTweener.ValueTo calls in this class, so renaming it breaks them.
	/// Lights floor(value × 5) icons, capped at the icon count: 0.5 lights 2. When no icons exist
	/// yet, it first creates five.
	/// </summary>
	private void UpdateFeverGaugeValue (float _value)
	{
		if (feverIcons.Count > 0) {
			int count = Mathf.Min (Mathf.FloorToInt (_value * 5), feverIcons.Count);
			
			for (int i = 0; i < feverIcons.Count; i++) {
				GameObject obj = feverIcons[i];
				obj.transform.FindChildWithName ("Sprite - FeverGaugeItem").gameObject.SetActive (false);
			}
			
			for (int i = 0; i < count; i++) {
				GameObject obj = feverIcons[i];
				obj.transform.FindChildWithName ("Sprite - FeverGaugeItem").gameObject.SetActive (true);
			}
		}
		else {
			for (var i = 0; i < 5; i++) {
				
				GameObject obj = Instantiate (feverIconPrefab) as GameObject;
				obj.transform.parent = feverGaugePanel.transform;
				obj.transform.localPosition = new Vector3 (-190 + 38.0f * i, 0.0f, 0.0f);
				obj.transform.FindChildWithName ("Sprite - FeverGaugeItem").gameObject.SetActive (i < Mathf.FloorToInt (_value * 5));
				
				feverIcons.Add (obj);
			}
		}
	}
	
	public void ShowNoMissBonus (Hashtable _parameter)
	{
	}
	
	public void ShowFeverStartGauge (Hashtable _parameter)
	{
		guiObjects["Sprite - FeverMark"].SetActive (false);
		guiObjects["Button - FeverSkill"].collider.enabled = false;
	}
	
	public void ShowPetNotices (Hashtable _parameter)
	{
		// Flags are matched to pets by position, so the list needs at least as many entries as
		// there are pet icons.
		List<bool> data = (List<bool>)_parameter["petNotice"];
		
		int i = 0;
		foreach (GameObject obj in petIcons) {
			if (data[i]) {
				obj.SendMessage ("ShowNotice", _parameter);
			}
			i++;
		}
	}
	
	public void ShowFeverSkillFever (Hashtable _parameter)
	{
		float time = (float)_parameter["feverTime"];
		// Drains the gauge from full to empty over the fever time.
		ZZTweener.ValueTo (this.gameObject, 1.0f, 0.0f, time, "UpdateFeverGaugeValue", 1.0f);
		isFever = true;
		characterFaceState = "HAPPY";
	}
	
	public void ShowFeverSkillFeverEnd (Hashtable _parameter)
	{
		isFever = false;
		characterFaceState = "IDLE";
	}
	
	public void ShowFeverSkillBombAll (Hashtable _parameter)
	{
		ZZTweener.ValueTo (this.gameObject, 1.0f, 0.0f, 0.1f, "UpdateFeverGaugeValue", 0.0f);
	}
	
	public void ShowGameOver (Hashtable _parameter)
	{
		characterFaceState = "GAMEOVER";
		spriteAnimators["Sprite - Face"].Play ("CP_" + characterName + "_GameOver");
		guiObjects["Sprite - Portrait"].animation.Play ("Scale_CP_GameOver");
	}
	
	public void ShowFadeOutUI ()
	{
		ZZTweener.MoveTo (guiObjects["Panel - Character"].transform, 1.0f, new Vector3 (0, 200.0f, 0),
						0.0f, true, EaseType.EaseOutQuad);
	}
}
