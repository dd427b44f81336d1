/*
 * Runs the animated draw screen for pets. ShowGachaMenu plays an intro and shows the draw buttons.
 * A Show*Gacha handler stores the result's name and grade, possibly lowers the grade, and plays a
 * ready animation. ShowGachaNextSequence then reveals either one pet or a row-by-row grid of
 * icons. HideGachaResultPanel stops every coroutine and restores the menu state. The result
 * coroutines read fields written by the Show*Gacha handlers, so a Show*Gacha message must come
 * before ShowGachaNextSequence. Each stage is timed with fixed WaitForSeconds delays and HOTween
 * delays rather than callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using solvoLix.View;
using solvoLix.Definition.Type;
using solvoLix.Manager;
using solvoLix.Scene;
using System;

public class ZZVRP_CharacterGacha : ZZViewReceiverPanel
{
	/// <summary>
	/// Fills the message table once, on first access while it is empty. Later reads return the same
	/// list. The HideStageMenu entry is paired with HideGachaMenu, so both names share one handler.
	/// </summary>
	public override List<ViewReceiverMessageInformation> MessageInformations
	{
		get
		{
			if (this.messageInformations.Count <= 0)
			{
				this.messageInformations.Add(new ViewReceiverMessageInformation("ShowGoldGacha", "ShowGoldGacha"));
				this.messageInformations.Add(new ViewReceiverMessageInformation("ShowCashGacha", "ShowCashGacha"));
				this.messageInformations.Add(new ViewReceiverMessageInformation("ShowMultiCashGacha", "ShowMultiCashGacha"));
				this.messageInformations.Add(new ViewReceiverMessageInformation("ShowCharaGacha", "ShowCharaGacha"));
				this.messageInformations.Add(new ViewReceiverMessageInformation("ShowGachaMenu", "ShowGachaMenu"));
				this.messageInformations.Add(new ViewReceiverMessageInformation("HideGachaMenu", "HideGachaMenu"));
				this.messageInformations.Add(new ViewReceiverMessageInformation("HideStageMenu", "HideGachaMenu"));
				this.messageInformations.Add(new ViewReceiverMessageInformation("HideGachaResultPanel", "HideGachaResultPanel"));
				this.messageInformations.Add(new ViewReceiverMessageInformation("ShowGachaNextSequence", "ShowGachaNextSequence"));
				this.messageInformations.Add(new ViewReceiverMessageInformation("ShowCharaGachaSelectCharacter", "ShowCharaGachaSelectCharacter"));
				this.messageInformations.Add(new ViewReceiverMessageInformation("HideCharaGachaSelectCharacter", "HideCharaGachaSelectCharacter"));
			}
			return this.messageInformations;
		}
	}

	public void ShowGachaMenu(Hashtable _parameter)
	{
		// Resetting first clears any earlier result objects and restores the background skeleton
		// before the intro restarts. The StopAllCoroutines call cancels any pending delayed steps.
		this.HideGachaResultPanel(null);
		base.StopAllCoroutines();
		this.guiObjects["Panel - Animation"].SetActive(true);
		base.StartCoroutine(this.ShowGachaAppearAnim());
	}

	private IEnumerator ShowGachaAppearAnim()
	{
		this.guiObjects["Sprite - GachaBG"].SetActive(true);
		this.guiObjects["Sprite - FadeInOut"].SetActive(true);
		// These two tweens overlap. Alpha rises to 1 over 0.2s, and a second tween starting at
		// 0.5s brings it back to 0 over 3s. Together they flash the overlay and then slowly reveal
		// the background.
		HOTween.To(this.sprites["Sprite - FadeInOut"], 0.2f, new TweenParms().Prop("Alpha", 1f, false));
		HOTween.To(this.sprites["Sprite - FadeInOut"], 3f, new TweenParms().Prop("Alpha", 0f, false).Delay(0.5f));
		this.skelAnimators["Sprite - GachaBG"].Play("Appear", false, 1f);
		// The "#,##0" format adds group separators and drops decimals, so 12000 shows as "12,000".
		this.labels["Label - CashCost"].Text = GameDefine.ConsumeGachaCash.ToString("#,##0");
		this.labels["Label - MultiCashCost"].Text = GameDefine.ConsumeMultiGachaCash.ToString("#,##0");
		this.labels["Label - GoldCost"].Text = GameDefine.ConsumeGachaGold.ToString("#,##0");
		// Timeline from the coroutine start: the sound plays at 0.6s and the buttons appear at
		// 1.6s.
		yield return new WaitForSeconds(0.6f);
		ZZSoundManager.Instance.PlayEffect("51_ui_lotuspond", false, false, 1f);
		yield return new WaitForSeconds(1f);
		this.guiObjects["Button - GoldGacha"].SetActive(true);
		this.guiObjects["Button - CashGacha"].SetActive(true);
		this.guiObjects["Button - CharaGacha"].SetActive(true);
		this.guiObjects["Button - Close"].SetActive(true);
		yield break;
	}

	public void HideGachaMenu(Hashtable _parameter)
	{
		// If the panel is already inactive this does nothing, so repeated hide messages are
		// harmless.
		if (!this.guiObjects["Panel - Animation"].activeSelf)
		{
			return;
		}
		this.guiObjects["Button - GoldGacha"].SetActive(false);
		this.guiObjects["Button - CashGacha"].SetActive(false);
		this.guiObjects["Button - CharaGacha"].SetActive(false);
		this.guiObjects["Panel - Animation"].SetActive(false);
		this.HideCharaGachaSelectCharacter(_parameter);
	}

	public void ShowGoldGacha(Hashtable _parameter)
	{
		// Both keys must be present with these types. A missing grade fails the unboxing cast with
		// an exception.
		this.currentGachaCharacterName = (string)_parameter["gachaChrRes"];
		this.currentGachaGrade = (int)_parameter["gachaChrGrade"];
		// ProcessUpgradeGacha has to run before the ready animation, because that coroutine picks
		// the flower asset from currentGachaGrade.
		this.ProcessUpgradeGacha("Gold");
		base.StartCoroutine(this.ShowGachaReadyAnim("Gold"));
		this.isMultiGacha = false;
	}

	public void ShowCashGacha(Hashtable _parameter)
	{
		this.currentGachaCharacterName = (string)_parameter["gachaChrRes"];
		this.currentGachaGrade = (int)_parameter["gachaChrGrade"];
		this.ProcessUpgradeGacha("Cash");
		base.StartCoroutine(this.ShowGachaReadyAnim("Cash"));
		this.isMultiGacha = false;
	}

	public void ShowMultiCashGacha(Hashtable _parameter)
	{
		// If the value is not a List<ZZDP_Pet>, `as` gives null and the Count access throws.
		List<ZZDP_Pet> gachaPets = _parameter["gatchaChrs"] as List<ZZDP_Pet>;
		// The grade becomes the highest Rare in the list, never below 1. For rares 2, 4 and 3 it
		// ends at 4. The upgrade path is forced off, so the multi reveal only uses the non-upgrade
		// flower animations.
		this.currentGachaGrade = 1;
		this.isUpgradeGacha = false;
		for (int i = 0; i < gachaPets.Count; i++)
		{
			if (gachaPets[i].Rare > this.currentGachaGrade)
			{
				this.currentGachaGrade = gachaPets[i].Rare;
			}
		}
		this.multiGachaResult = gachaPets;
		base.StartCoroutine(this.ShowGachaReadyAnim("Cash"));
		this.isMultiGacha = true;
	}

	public void ShowCharaGacha(Hashtable _parameter)
	{
		this.currentGachaCharacterName = (string)_parameter["gachaChrRes"];
		this.currentGachaGrade = (int)_parameter["gachaChrGrade"];
		this.ProcessUpgradeGacha("Chara");
		base.StartCoroutine(this.ShowGachaReadyAnim("Chara"));
		this.isMultiGacha = false;
	}

	private void ProcessUpgradeGacha(string _gachaType)
	{
		// Grades of 1 or less can't be lowered, and a Cash draw at grade 3 is excluded from
		// lowering.
		if (this.currentGachaGrade <= 1 || (_gachaType == "Cash" && this.currentGachaGrade == 3))
		{
			this.isUpgradeGacha = false;
			return;
		}
		// Range(0, 2) returns 0 or 1, giving a half chance. On 1 the stored grade drops by one and
		// isUpgradeGacha is set. For example, a Gold draw of grade 4 is first shown with the
		// grade-3 flower, which then plays "Upgrade". Every path here assigns isUpgradeGacha, so
		// no value carries over from an earlier draw.
		if (UnityEngine.Random.Range(0, 2) == 0)
		{
			this.isUpgradeGacha = false;
		}
		else
		{
			this.isUpgradeGacha = true;
			this.currentGachaGrade--;
		}
	}

	private IEnumerator ShowGachaReadyFX()
	{
		// Started alongside the ready animation: the "Up" splash plays at 2s and switches to a
		// looping idle at 4s.
		yield return new WaitForSeconds(2f);
		this.guiObjects["Sprite - Up"].SetActive(true);
		this.skelAnimators["Sprite - Up"].Play("Splash", false, 1f);
		yield return new WaitForSeconds(2f);
		this.skelAnimators["Sprite - Up"].Play("Idle", true, 1f);
		yield break;
	}

	private IEnumerator ShowGachaReadyAnim(string _gachaType)
	{
		this.guiObjects["Button - GoldGacha"].SetActive(false);
		this.guiObjects["Button - CashGacha"].SetActive(false);
		this.guiObjects["Button - CharaGacha"].SetActive(false);
		this.guiObjects["Button - Close"].SetActive(false);
		// Animation names are built from the type, for example "TransGold" then the queued
		// "WaveGold". The flower asset name ends with the grade, for example
		// "Scene_Gatcha_Flower3".
		this.skelAnimators["Sprite - GachaBG"].SetSkeletonAsset("Scene_Gatcha_Base");
		this.skelAnimators["Sprite - GachaBG"].Play("Trans" + _gachaType, false, 1f);
		this.skelAnimators["Sprite - GachaBG"].PlayQueue("Wave" + _gachaType, false, 1f);
		this.guiObjects["Sprite - GachaFlower"].SetActive(true);
		this.skelAnimators["Sprite - GachaFlower"].SetSkeletonAsset("Scene_Gatcha_Flower" + this.currentGachaGrade);
		this.skelAnimators["Sprite - GachaFlower"].Play("Trans", false, 1f);
		this.skelAnimators["Sprite - GachaFlower"].PlayQueue("Idle", false, 1f);
		// Only the Cash and Gold types show a coin sprite, which is turned off again through
		// ZZExt_GameObject.SetActive with a 1.2s argument. "Chara" shows none.
		if (_gachaType == "Cash")
		{
			this.guiObjects["Sprite - GatchaCash"].SetActive(true);
			base.StartCoroutine(ZZExt_GameObject.SetActive(this.guiObjects["Sprite - GatchaCash"], false, 1.2f));
		}
		else if (_gachaType == "Gold")
		{
			this.guiObjects["Sprite - GatchaGold"].SetActive(true);
			base.StartCoroutine(ZZExt_GameObject.SetActive(this.guiObjects["Sprite - GatchaGold"], false, 1.2f));
		}
		base.StartCoroutine(this.ShowGachaReadyFX());
		// The touch prompt appears 3.5s after the ready animation starts, about when the "Up"
		// splash has finished its first 2s.
		yield return new WaitForSeconds(3.5f);
		this.guiObjects["Button - TouchNextSeq"].SetActive(true);
		this.guiObjects["Button - TouchMessage"].SetActive(true);
		this.guiObjects["Label - OK_Name"].SetActive(true);
		this.skelAnimators["Skel - TouchMessage"].SetSkeletonAsset("Button_Start_Open");
		this.skelAnimators["Skel - TouchMessage"].Play("Activate", false, 1f);
		this.skelAnimators["Skel - TouchMessage"].PlayQueue("Idle", false, 1f);
		yield break;
	}

	public void ShowGachaNextSequence(Hashtable _parameter)
	{
		this.guiObjects["Button - TouchNextSeq"].SetActive(false);
		// The label and message button are turned off after different delays (0.1s and 0.8s), so
		// the "Activate" animation on the message can play first.
		base.StartCoroutine(ZZExt_GameObject.SetActive(this.guiObjects["Label - OK_Name"], false, 0.1f));
		base.StartCoroutine(ZZExt_GameObject.SetActive(this.guiObjects["Button - TouchMessage"], false, 0.8f));
		this.skelAnimators["Skel - TouchMessage"].SetSkeletonAsset("Button_Start");
		this.skelAnimators["Skel - TouchMessage"].Play("Activate", false, 1f);
		// isMultiGacha is set by the Show*Gacha handler that ran before this message, and that
		// choice decides which reveal runs.
		if (this.isMultiGacha)
		{
			base.StartCoroutine(this.ShowMultiGachaResultAnim());
		}
		else
		{
			base.StartCoroutine(this.ShowGachaResultAnim());
		}
	}

	private IEnumerator ShowMultiGachaResultAnim()
	{
		this.skelAnimators["Sprite - GachaFlower"].SetSkeletonAsset("Scene_Gatcha_Flower" + this.currentGachaGrade);
		this.skelAnimators["Sprite - GachaFlower"].Play("NonUpgrade", false, 1f);
		base.StartCoroutine(ZZSoundManager.Instance.PlayEffectWithDelay("52_ui_light", 3f, false, false, 1f));
		yield return new WaitForSeconds(3.5f);
		// isUpgradeGacha is always false after ShowMultiCashGacha, so in practice this takes the
		// ResultNonUpgrade branch.
		if (this.isUpgradeGacha)
		{
			this.skelAnimators["Sprite - GachaFlower"].Play("ResultUpgrade", false, 1f);
		}
		else
		{
			this.skelAnimators["Sprite - GachaFlower"].Play("ResultNonUpgrade", false, 1f);
		}
		// Icons are loaded from Resources and appear one every 0.2s. Each starts at local zero and
		// tweens to its slot over 0.3s.
		GameObject petPortraitPrefab = Resources.Load<GameObject>("Panel - PetPortraitIcon");
		int index = 0;
		while (index < this.multiGachaResult.Count)
		{
			var petIconObj = UnityEngine.Object.Instantiate(petPortraitPrefab) as GameObject;
			petIconObj.transform.localPosition = Vector3.zero;
			petIconObj.transform.parent = base.transform;
			petIconObj.SendMessage("UpdatePetPortraitIcon", this.multiGachaResult[index]);
			// The first five icons fill the top row at y=140 and later ones go to y=-140, with x =
			// -235 + column * 120. Index 7 is column 2, so it lands at (5, -140).
			if (index < 5)
			{
				var xPos = -235f + index * 120f;
				HOTween.To(petIconObj.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(xPos, 140f, -60f)));
			}
			else
			{
				var xPos = -235f + (index - 5) * 120f;
				HOTween.To(petIconObj.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(xPos, -140f, -60f)));
			}
			// Every icon is tracked here so that HideGachaResultPanel can destroy it.
			this.multiGachaResultObj.Add(petIconObj);
			yield return new WaitForSeconds(0.2f);
			index++;
		}
		this.guiObjects["Button - MultiGachaResult"].SetActive(true);
		yield break;
	}

	private IEnumerator ShowExplodeFX()
	{
		// The explosion starts 1s after this coroutine starts, which lines up with the pet's
		// delayed scale-in.
		yield return new WaitForSeconds(1f);
		this.guiObjects["Effect - StarExplode"].SetActive(true);
		this.guiObjects["Effect - StarExplode"].particleSystem.Play();
		this.guiObjects["Sprite - Explode"].SetActive(true);
		this.skelAnimators["Sprite - Explode"].Play("Boom", false, 1f);
		yield break;
	}

	private IEnumerator ShowGachaResultAnim()
	{
		// The flower asset is reloaded because the grade may have been lowered by
		// ProcessUpgradeGacha. "Upgrade" or "NonUpgrade" plays here, and the matching result
		// animation plays at 2.5s.
		this.skelAnimators["Sprite - GachaFlower"].SetSkeletonAsset("Scene_Gatcha_Flower" + this.currentGachaGrade);
		if (this.isUpgradeGacha)
		{
			this.skelAnimators["Sprite - GachaFlower"].Play("Upgrade", false, 1f);
		}
		else
		{
			this.skelAnimators["Sprite - GachaFlower"].Play("NonUpgrade", false, 1f);
		}
		// The light sound is delayed 3s, so it lands just after the result animation switches at
		// 2.5s.
		base.StartCoroutine(ZZSoundManager.Instance.PlayEffectWithDelay("52_ui_light", 3f, false, false, 1f));
		yield return new WaitForSeconds(2.5f);
		if (this.isUpgradeGacha)
		{
			this.skelAnimators["Sprite - GachaFlower"].Play("ResultUpgrade", false, 1f);
		}
		else
		{
			this.skelAnimators["Sprite - GachaFlower"].Play("ResultNonUpgrade", false, 1f);
		}
		this.guiObjects["Sprite - Gacha_Pet"].SetActive(true);
		// The pet starts at zero scale and grows to full size over 0.3s after a 1s delay.
		this.guiObjects["Sprite - Gacha_Pet"].transform.localScale = Vector3.zero;
		HOTween.To(this.guiObjects["Sprite - Gacha_Pet"].transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one).Delay(1f));
		base.StartCoroutine(this.ShowExplodeFX());
		// The pet skeleton asset is looked up as "CHR_" plus the name. Idle is played only if that
		// asset has it, so assets without one stay on their default pose.
		this.skelAnimators["Sprite - Gacha_Pet"].SetSkeletonAsset(ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.GetCharacterDataAsset("CHR_" + this.currentGachaCharacterName));
		if (this.skelAnimators["Sprite - Gacha_Pet"].ContainAnimation("Idle"))
		{
			this.skelAnimators["Sprite - Gacha_Pet"].Play("Idle", false, 1f);
		}
		this.guiObjects["Button - GachaResult"].SetActive(true);
		this.guiObjects["Panel - CharacterGrade"].SetActive(true);
		// Grades 1 through 5 each map to a localization key. Any other grade leaves the label's
		// previous text unchanged.
		switch (this.currentGachaGrade)
		{
		case 1:
			this.labels["Label - GachaCharacterGrade"].Text = ZZLocalizationManager.Instance.Get("GatchaNormal");
			break;
		case 2:
			this.labels["Label - GachaCharacterGrade"].Text = ZZLocalizationManager.Instance.Get("GatchaHighNormal");
			break;
		case 3:
			this.labels["Label - GachaCharacterGrade"].Text = ZZLocalizationManager.Instance.Get("GatchaRare");
			break;
		case 4:
			this.labels["Label - GachaCharacterGrade"].Text = ZZLocalizationManager.Instance.Get("GatchaSuperRare");
			break;
		case 5:
			this.labels["Label - GachaCharacterGrade"].Text = ZZLocalizationManager.Instance.Get("GatchaSpecialSuperRare");
			break;
		}
		// The panel starts with zero width, opens at 1.7s after this point, and closes from 4s.
		// Relative to the coroutine start that is 4.2s open and 6.8s closed. It is then
		// deactivated at 7s, just after the close tween ends.
		this.guiObjects["Panel - CharacterGrade"].transform.localScale = new Vector3(0f, 1f, 1f);
		HOTween.To(this.guiObjects["Panel - CharacterGrade"].transform, 0.2f, new TweenParms().Prop("localScale", Vector3.one).Delay(1.7f).Ease(EaseType.EaseInElastic));
		HOTween.To(this.guiObjects["Panel - CharacterGrade"].transform, 0.3f, new TweenParms().Prop("localScale", new Vector3(0f, 1f, 1f), false).Delay(4f));
		yield return new WaitForSeconds(2.5f);
		// Fireworks start 5s into the reveal, and the name panel opens at 7s.
		base.StartCoroutine(this.ShowFireworkEffect());
		yield return new WaitForSeconds(2f);
		this.guiObjects["Panel - CharacterGrade"].SetActive(false);
		this.guiObjects["Panel - CharacterName"].SetActive(true);
		this.labels["Label - GachaCharacterName"].Text = ZZLocalizationManager.Instance.Get(this.currentGachaCharacterName);
		this.guiObjects["Panel - CharacterName"].transform.localScale = new Vector3(0f, 1f, 1f);
		HOTween.To(this.guiObjects["Panel - CharacterName"].transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one, false));
		yield break;
	}

	private IEnumerator ShowFireworkEffect()
	{
		// The five stars start 0.2s apart and loop until HideGachaResultPanel turns them off.
		this.guiObjects["Skel - StarMedium1"].SetActive(true);
		this.skelAnimators["Skel - StarMedium1"].Play("FallingStar", true, 1f);
		yield return new WaitForSeconds(0.2f);
		this.guiObjects["Skel - StarMedium2"].SetActive(true);
		this.skelAnimators["Skel - StarMedium2"].Play("FallingStar", true, 1f);
		yield return new WaitForSeconds(0.2f);
		this.guiObjects["Skel - StarMedium3"].SetActive(true);
		this.skelAnimators["Skel - StarMedium3"].Play("FallingStar", true, 1f);
		yield return new WaitForSeconds(0.2f);
		this.guiObjects["Skel - StarMedium4"].SetActive(true);
		this.skelAnimators["Skel - StarMedium4"].Play("FallingStar", true, 1f);
		yield return new WaitForSeconds(0.2f);
		this.guiObjects["Skel - StarMedium5"].SetActive(true);
		this.skelAnimators["Skel - StarMedium5"].Play("FallingStar", true, 1f);
		yield break;
	}

	public void ShowCharaGachaSelectCharacter(Hashtable _parameter)
	{
		// The list is created once and then reused. Each show sends "CreateGachaSelectList" with
		// the handler name "OnClickCharaGachaSelect".
		if (this.petListObj == null)
		{
			this.CreatePetList();
		}
		this.petListObj.SetActive(true);
		this.petListObj.SendMessage("CreateGachaSelectList", "OnClickCharaGachaSelect");
	}

	public void HideCharaGachaSelectCharacter(Hashtable _parameter)
	{
		// This returns early if the list was never created or is already hidden. The broadcast
		// goes out only when a visible list is actually closed.
		if (this.petListObj == null || !this.petListObj.activeSelf)
		{
			return;
		}
		this.petListObj.SetActive(false);
		ZZScene.Instance.BroadCastViewMessage("HideCombineSlots", _parameter);
	}

	private void CreatePetList()
	{
		GameObject prefab = Resources.Load<GameObject>("Panel - PetList");
		GameObject obj = UnityEngine.Object.Instantiate(prefab) as GameObject;
		this.petListObj = obj;
		// Parenting under "Panel - Animation" makes the list hide along with that panel. The z of
		// -150 sets its depth within the panel.
		obj.transform.parent = this.guiObjects["Panel - Animation"].transform;
		obj.transform.localPosition = new Vector3(0f, 0f, -150f);
	}

	public void HideGachaResultPanel(Hashtable _parameter)
	{
		// Stopping coroutines first keeps pending delayed steps (reveal stages, star loops,
		// delayed SetActive calls started here) from reactivating objects after the reset below.
		base.StopAllCoroutines();
		this.skelAnimators["Sprite - GachaBG"].SetSkeletonAsset("Scene_Gatcha_Base");
		this.guiObjects["Sprite - GachaBG"].SetActive(true);
		this.skelAnimators["Sprite - GachaBG"].Play("Appear", false, 1f);
		this.guiObjects["Label - TouchMessage"].SetActive(false);
		this.guiObjects["Button - GoldGacha"].SetActive(true);
		this.guiObjects["Button - CashGacha"].SetActive(true);
		this.guiObjects["Button - CharaGacha"].SetActive(true);
		this.guiObjects["Button - Close"].SetActive(true);
		this.guiObjects["Button - GachaResult"].SetActive(false);
		this.guiObjects["Button - MultiGachaResult"].SetActive(false);
		this.guiObjects["Button - TouchNextSeq"].SetActive(false);
		this.guiObjects["Sprite - GachaFlower"].SetActive(false);
		this.guiObjects["Sprite - Gacha_Pet"].SetActive(false);
		this.guiObjects["Panel - CharacterName"].SetActive(false);
		this.guiObjects["Sprite - GachaFlower"].transform.localScale = Vector3.one;
		this.guiObjects["Sprite - GatchaGold"].SetActive(false);
		this.guiObjects["Sprite - GatchaCash"].SetActive(false);
		this.guiObjects["Panel - CharacterGrade"].SetActive(false);
		this.guiObjects["Skel - StarMedium1"].SetActive(false);
		this.guiObjects["Skel - StarMedium2"].SetActive(false);
		this.guiObjects["Skel - StarMedium3"].SetActive(false);
		this.guiObjects["Skel - StarMedium4"].SetActive(false);
		this.guiObjects["Skel - StarMedium5"].SetActive(false);
		this.guiObjects["Sprite - Explode"].SetActive(false);
		this.guiObjects["Button - TouchMessage"].SetActive(false);
		this.guiObjects["Sprite - Up"].SetActive(false);
		// The multi-draw icons are destroyed and the list is emptied, so a following multi draw
		// starts from an empty list.
		this.multiGachaResultObj.ForEach(delegate(GameObject _item)
		{
			UnityEngine.Object.Destroy(_item);
		});
		this.multiGachaResultObj.Clear();
		this.isMultiGacha = false;
	}

	private string currentGachaCharacterName = string.Empty;

	/// <summary>
	/// Starts at 1. The Show*Gacha handlers overwrite it, and it selects the flower asset and the
	/// grade label.
	/// </summary>
	private int currentGachaGrade = 1;

	/// <summary>
	/// Set by ProcessUpgradeGacha or cleared by ShowMultiCashGacha. It chooses between the upgrade
	/// and non-upgrade flower animations.
	/// </summary>
	private bool isUpgradeGacha;

	private bool isMultiGacha;

	/// <summary>
	/// Null until ShowMultiCashGacha runs. ShowMultiGachaResultAnim iterates over it.
	/// </summary>
	private List<ZZDP_Pet> multiGachaResult;

	private List<GameObject> multiGachaResultObj = new List<GameObject>();

	private Tweener touchMsgTwn;

	/// <summary>
	/// Created lazily by CreatePetList and kept for the panel's lifetime.
	/// </summary>
	private GameObject petListObj;
}
