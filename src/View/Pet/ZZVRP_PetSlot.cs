/*
 * Runs a single pet portrait slot that shows the pet's two-digit level and plays level-up and
 * experience-gain effects over itself. InitPetIcon must run first, because the level-up count
 * starts from the level it stores.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Holoville.HOTween;
using solvoLix.Definition.Type;
using solvoLix.Definition;
using solvoLix.GUI;
using solvoLix.Scene;
using solvoLix.View;

public class ZZVRP_PetSlot : ZZViewReceiverPanel {

	int currentLevel;

	public override List<ViewReceiverMessageInformation> MessageInformations
	{
		get
		{
			if( messageInformations.Count <= 0 )
			{
			}
			return messageInformations;
		}
	}

	public void InitPetIcon(ZZDP_Pet _dpPet){
		labels[ "Label - Level" ].Text = _dpPet.Level.ToString( "00" );
		currentLevel = _dpPet.Level;
	}

	public void ShowPetLevelUp(int _levelUpCount){
		StartCoroutine(ShowPetLevelUpAnim(_levelUpCount));
	}
	
	/// <summary>
	/// Each step spawns the level-up skeleton, shows the next level and waits 1.3 s, which is as
	/// long as the skeleton lives. From level 5 with a count of 2, the label reads 06 and then 07.
	/// currentLevel itself stays at 5.
	/// </summary>
	IEnumerator ShowPetLevelUpAnim(int _levelUpCount)
	{
		for(int i = 0; i < _levelUpCount; i++){
			GameObject levelUpPrefab = Resources.Load<GameObject>( "Skel - LevelUp" );
			GameObject levelup= Instantiate(levelUpPrefab) as GameObject;
			levelup.transform.parent = transform;
			levelup.transform.localPosition = new Vector3(0,50f,0);
			Destroy(levelup,1.3f);
			labels[ "Label - Level" ].Text = (currentLevel+(i+1)).ToString ("00");
			yield return new WaitForSeconds(1.3f);
		}
	}

	/// <summary>
	/// Clones the inactive Exp label template, so several gains can float at once. Each clone rises
	/// 50 units in 0.6 s and is destroyed after 1 s.
	/// </summary>
	public void ShowPetExpUp(int _exp){
		GameObject valueObj = Instantiate(guiObjects[ "Label - Exp" ]) as GameObject;
		valueObj.SetActive(true);
		valueObj.transform.parent = transform;
		valueObj.transform.localPosition = Vector3.zero;
		
		ZZGUIModifierLabel expLableScript = valueObj.GetComponent<ZZGUIModifierLabel>();
		expLableScript.Text = "Exp +"+_exp.ToString("#,##0");
		
		HOTween.To( valueObj.transform , 0.6f, "localPosition", new Vector3(0,50,0));
		Destroy(valueObj, 1f);
	}

	public void ShowFriendPetPortrait(){
		sprites["Sprite - BG"].SpriteName = "Icon_Frame_Friend";
	}
}
