/*
 * Fills the Blitz stage menu with pet icons and equip slots and keeps their selected, disabled and
 * level states in step with incoming parameter tables. ShowStage builds petObjects, indexed like
 * petList and the numbered PetSlot sprites, and later updates address icons by that index, so
 * ShowStage must run first. Equip icons in petEquipObjects are destroyed and rebuilt on every
 * equip change, and icons receive updates through SendMessage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using solvoLix.GUI;
using solvoLix.View;

public class ZZVRP_BlitzMenu : ZZViewReceiverPanel
{
	List<GameObject> petObjects = new List<GameObject>();
	List<GameObject> petEquipObjects = new List<GameObject>();

	public void ShowStage(Hashtable _parameter)
	{
		// The coroutine waits a second, so both lists below exist before the scroll animation
		// plays.
		StartCoroutine(ShowScrollAnimation());
		CreatePetList(_parameter);
		CreatePetEquipList(_parameter);

		int highScore = (int) _parameter["highScore"];
		// Thousands separators, e.g. 1234567 becomes 1,234,567 and 0 stays 0.
		labels["Label - HighscoreValue"].Text = highScore.ToString("#,##0");
	}

	IEnumerator ShowScrollAnimation()
	{
		yield return new WaitForSeconds(1);
		
		guiObjects["Panel - MenuScroll"].animation.Play("Move_StageScroll");
	}

	void CreatePetList(Hashtable _parameter)
	{
		List<Hashtable> petList = _parameter["petList"] as List<Hashtable>;
		GameObject prefabPetIcon = Resources.Load<GameObject>("Panel - PetIcon");
		GameObject petListPanel = guiObjects["Panel - PetList"];

		for (int i=0; i<petList.Count; ++i)
		{
			GameObject petIcon = Instantiate(prefabPetIcon) as GameObject;
			petIcon.transform.parent = petListPanel.transform;
			// Pet i sits on the slot numbered i+1, e.g. index 0 uses Sprite - PetSlot01; z is
			// forced to -1.
			var tempVec = guiObjects["Sprite - PetSlot" + (i + 1).ToString("00")].transform.localPosition;
			tempVec.z = -1.0f;
			petIcon.transform.localPosition = tempVec;
			petIcon.SendMessage("UpdatePetIcon", petList[i]);
			petObjects.Add(petIcon);
		}
	}
	/// <summary>
	/// Resets the equip area by removing equip icons, hiding all four slots, re-enabling every pet
	/// icon, then showing and centring petEquipCount slots.
	/// </summary>
	public void CreatePetEquipList(Hashtable _parameter)
	{
		int petEquipCount = (int) _parameter["petEquipCount"];

		petEquipObjects.ForEach( item => {DestroyImmediate(item);} );
		petEquipObjects.Clear();

		for (int i=0; i<4; ++i)
		{
			guiObjects["Sprite - PetEqSlot" + (i + 1).ToString("00")].SetActive(false);
		}

		for (int i=0; i<petObjects.Count; ++i)
		{
			petObjects[i].SendMessage("UpdatePetIconDisable", false);
		}

		// Slots are 100 apart and centred on x=0: 3 slots get -100, 0 and 100, and 1 slot gets 0.
		Vector3 position = new Vector3(-50 * (petEquipCount - 1), -70, 0);

		for (int i=0; i<petEquipCount; ++i)
		{
			GameObject slot = guiObjects["Sprite - PetEqSlot" + (i + 1).ToString("00")];
			slot.SetActive(true);

			slot.transform.localPosition = position;
			position.x += 100;
		}
	}
	public void UpdatePetEquipList(Hashtable _parameter)
	{
		// A value of -1 means no change; selectIndex greys out a newly equipped pet and
		// enableIndex restores a removed one.
		int selectIndex = (int) _parameter["selectPetIndex"];
		int enableIndex = (int) _parameter["enablePetIndex"];
		List<Hashtable> petList = _parameter["petList"] as List<Hashtable>;

		if (selectIndex != -1) {
			petObjects[selectIndex].SendMessage("UpdatePetIconDisable", true);
		}
		if (enableIndex != -1) {
			petObjects[enableIndex].SendMessage("UpdatePetIconDisable", false);
		}

		// DestroyImmediate clears old icons before new ones take the same slots.
		petEquipObjects.ForEach( item => {DestroyImmediate(item);} );
		petEquipObjects.Clear();

		GameObject prefabPetIcon = Resources.Load<GameObject>("Panel - PetIcon");
		GameObject petListPanel = guiObjects["Panel - EquipPet"];

		for (int i=0; i<petList.Count; ++i)
		{
			GameObject petIcon = Instantiate(prefabPetIcon) as GameObject;
			petIcon.transform.parent = petListPanel.transform;
			var tempVec = guiObjects["Sprite - PetEqSlot" + (i + 1).ToString("00")].transform.localPosition;
			tempVec.z = -1.0f;
			petIcon.transform.localPosition = tempVec;
			petIcon.SendMessage("UpdatePetIcon", petList[i]);
			// Each copy reports clicks to the remove handler along with its equip slot index.
			petIcon.GetComponentInChildren<ZZViewSender>().functionName = "OnClickPetEquipRemove";
			petIcon.BroadcastMessage("SetButtonIndex", i);
			petEquipObjects.Add(petIcon);
		}
	}
	public void UpdateCharacterSelect(Hashtable _parameter)
	{
		int selectIndex = (int) _parameter["selectIndex"];

		List<GameObject> characterSlots = new List<GameObject>();

		for (int i=0; i<2; ++i)
		{
			characterSlots.Add( guiObjects["Button - Character" + (i + 1).ToString("00")] );
			characterSlots[i].transform.FindChild("Sprite - Selected").gameObject.SetActive(false);
		}

		characterSlots[selectIndex].transform.FindChild("Sprite - Selected").gameObject.SetActive(true);

		// Changing character also resets the equip area, so this table must carry petEquipCount
		// too.
		CreatePetEquipList(_parameter);
	}
	public void UpdatePetListSelect(Hashtable _parameter)
	{
		int selectIndex = (int) _parameter["selectPetIndex"];

		// Only the pet at selectIndex is highlighted; an index outside the list highlights none.
		for (int i=0; i<petObjects.Count; ++i)
		{
			if (i == selectIndex)
			{
				petObjects[i].SendMessage("UpdatePetIconSelected", true);
			}
			else
			{
				petObjects[i].SendMessage("UpdatePetIconSelected", false);
			}
		}

		labels["Label - ASkill"].Text = "ActiveSkill: " + (string) _parameter["petASkill"];
		labels["Label - PSkill"].Text = "PassiveSkill: " + (string) _parameter["petPSkill"];
	}
	public void UpdatePetLevel(Hashtable _parameter)
	{
		// These keys differ from the selectPetIndex key the other methods read.
		int selectIndex = (int) _parameter["selectedPetIndex"];
		int eqSelectIndex = (int) _parameter["selectedPetEqIndex"];
		int petLv = (int) _parameter["petLv"];

		petObjects[selectIndex].SendMessage("UpdatePetIconLevel", petLv);

		// With -1 the pet has no equip icon, so only its list icon shows the new level.
		if(eqSelectIndex != -1)
			petEquipObjects[eqSelectIndex].SendMessage("UpdatePetIconLevel", petLv);
		
		labels["Label - ASkill"].Text = "ActiveSkill: " + (string) _parameter["petASkill"];
		labels["Label - PSkill"].Text = "PassiveSkill: " + (string) _parameter["petPSkill"];
	}
}
