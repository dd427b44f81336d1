/*
 * Builds and drives the row of pet portrait icons for the equipped team, using the Panel -
 * PetPortraitIcon prefab and view messages. InitPetSlots (play) or InitPetSlotsInMenu (menu)
 * creates the icons and fills petIconObjects. Every other handler walks that list and forwards
 * SendMessage calls to the icons, so one of the two init methods has to run before them. During
 * the Blitz tutorial, fixed pets are written into the player's EquipPets array before the icons
 * are built or refreshed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using solvoLix.Definition.Type;
using solvoLix.Definition;
using solvoLix.Scene;
using solvoLix.View;
using solvoLix.GUI;

public class ZZVRP_PetSlots : ZZViewReceiverPanel
{
	private List<GameObject> petIconObjects = new List<GameObject>();

	/// <summary>
	/// Built once, on first read. The first argument is the message and the second is the method
	/// here that handles it. So UpdatePetPanel and ShowPetPanel reuse ShowPetEquipmentSlots,
	/// HideStageMenu reuses HidePetEquipmentSlots, and both fever skill messages reuse
	/// ShowUseSkill.
	/// </summary>
	public override List<ViewReceiverMessageInformation> MessageInformations
	{
		get
		{
			if( messageInformations.Count <= 0 )
			{
				messageInformations.Add( new ViewReceiverMessageInformation( "ShowPetEquipmentSlots", "ShowPetEquipmentSlots" ) );
				messageInformations.Add( new ViewReceiverMessageInformation( "UpdatePetPanel", "ShowPetEquipmentSlots" ) );
				messageInformations.Add( new ViewReceiverMessageInformation( "ShowPetPanel", "ShowPetEquipmentSlots" ) );
				messageInformations.Add( new ViewReceiverMessageInformation( "HidePetEquipmentSlots", "HidePetEquipmentSlots" ) );
				messageInformations.Add( new ViewReceiverMessageInformation( "UpdatePetSlots", "UpdatePetSlots" ) );
				messageInformations.Add( new ViewReceiverMessageInformation( "UpdateFeverActivateSlot", "UpdateFeverActivateSlot" ) );
				//skill
				messageInformations.Add( new ViewReceiverMessageInformation( "ShowUseSkill", "ShowUseSkill" ) );
				messageInformations.Add( new ViewReceiverMessageInformation( "ShowUseFeverSkillInstant", "ShowUseSkill" ) );
				messageInformations.Add( new ViewReceiverMessageInformation( "ShowUseFeverSkillTime", "ShowUseSkill" ) );
				
				//StoredPosition
				messageInformations.Add( new ViewReceiverMessageInformation( "StorePetSlotPosition", "StorePetSlotPosition" ) );
				
				messageInformations.Add( new ViewReceiverMessageInformation( "HideStageMenu", "HidePetEquipmentSlots" ) );
			}
			return messageInformations;
		}
	}

	public List<GameObject> PetIconObjects
	{
		get{ return petIconObjects; }
		set{ petIconObjects = value; }
	}
	
	public void InitPetSlots( Hashtable _parameter )
	{
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		ZZDP_Pet[] equipPets = dpGame.Player.EquipPets;

		// Tutorial overrides replace entries in the array that EquipPets returns, so the
		// substitutes outlast this call. Indices 0 to 3 are written, so the array needs at least
		// four slots.
		if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals ("BlitzPlay")) {
						
			equipPets[0] = new ZZDP_Pet( "Lingling_R3" );
			equipPets[1] = new ZZDP_Pet( "Dumpling1_Green_R1" );
			equipPets[2] = new ZZDP_Pet( "Dumpling1_Purple_R1" );
			equipPets[3] = null;
			
		} else if(!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals ("BlitzPlayCharacterChange")) {
			
			equipPets[0] = new ZZDP_Pet( "Lingling_R3" );
			equipPets[1] = new ZZDP_Pet( "Bingbing_R3" );
			equipPets[2] = new ZZDP_Pet( "Dumpling1_Purple_R1" );
			equipPets[3] = new ZZDP_Pet( "Dumpling1_Blue_R1" );
			dpGame.Player.FeverPetIndex = 0;
			
		}
		
		GameObject petSlotPrefab = Resources.Load<GameObject>( "Panel - PetPortraitIcon" );
		for( int i=0; i<equipPets.Length; ++i )
		{
			// Empty slots get no icon. With a null at index 1, the pet at index 2 becomes
			// petIconObjects[1] while still being placed at its own x.
			if( equipPets[i] == null ) continue;

			GameObject petSlotObj = Instantiate( petSlotPrefab ) as GameObject;
			petSlotObj.transform.parent = guiObjects[ "Panel - PetSlot" ].transform;
			// Slots are 160 units apart starting at -262, so indices 0 to 3 land at x = -262,
			// -102, 58 and 218.
			petSlotObj.transform.localPosition = new Vector3( -262 + i*160, 0, -10 );
			petSlotObj.SendMessage( "UpdatePetPortraitIconInMenu", equipPets[i] );

			petSlotObj.SendMessage( "ShowPetChangeIcon", i );
			
			petIconObjects.Add( petSlotObj );
		}

		// fever check
		UpdateFeverActivateSlot(_parameter);

	}

	/// <summary>
	/// FeverPetIndex is compared with positions in petIconObjects, not in EquipPets. Only the
	/// matching icon gets ShowFeverActivate and all others are told to hide it, so calling again
	/// after the index changes moves the highlight.
	/// </summary>
	public void UpdateFeverActivateSlot(Hashtable _parameter)
	{
		for(int i=0; i<PetIconObjects.Count; ++i){
			if(i == ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.FeverPetIndex)
			{
				PetIconObjects[i].SendMessage( "ShowFeverActivate" );	// animation
			}
			else
			{
				PetIconObjects[i].SendMessage( "HideFeverActivate" );
			}
		}
	}
	
	public void InitPetSlotsInMenu( Hashtable _parameter )
	{
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		ZZDP_Pet[] equipPets = dpGame.Player.EquipPets;
		
		if (!dpGame.SawTutorialBlitz && (dpGame.CurrentTutorialSection.Equals ("BlitzMenuClick") || dpGame.CurrentTutorialSection.Equals ("BlitzStart"))) {
			
			equipPets[0] = new ZZDP_Pet( "Lingling_R3" );
			equipPets[1] = new ZZDP_Pet( "Dumpling1_Green_R1" );
			equipPets[2] = new ZZDP_Pet( "Dumpling1_Purple_R1" );
			equipPets[3] = null;
		} else if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals ("BlitzCharacterCombineMenu")) {
			
			equipPets[0] = new ZZDP_Pet( "Lingling_R3" );
			equipPets[1] = new ZZDP_Pet( "Bingbing_R3" );
			equipPets[2] = new ZZDP_Pet( "Dumpling1_Purple_R1" );
			equipPets[3] = null;
			
		}
		GameObject petSlotPrefab = Resources.Load<GameObject>( "Panel - PetPortraitIcon" );
		for( int i=0; i<equipPets.Length; ++i )
		{
			GameObject petSlotObj = Instantiate( petSlotPrefab ) as GameObject;
			petSlotObj.transform.parent = guiObjects[ "Panel - PetSlot" ].transform;
			petSlotObj.transform.localPosition = new Vector3( -262 + i*160, 0, -10 );
			petSlotObj.SendMessage( "SetButtonIndex", i );
			// The last slot always becomes the friend portrait, whatever pet it holds, and is left
			// out of petIconObjects. The list therefore ends one entry shorter than EquipPets.
			if(i == equipPets.Length-1)
			{
				petSlotObj.SendMessage( "ShowFriendPetPortrait" );
			}else{
				petSlotObj.SendMessage( "UpdatePetPortraitIconInMenu", equipPets[i] );
				petIconObjects.Add( petSlotObj );
			}
		}
	}
	
	public void UpdatePetSlots( Hashtable _parameter )
	{
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		ZZDP_Pet[] equipPets = dpGame.Player.EquipPets;

		if( !dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals( "BlitzCharacterEquip" ) )
		{
			equipPets[0] = new ZZDP_Pet( "Lingling_R3" );
			equipPets[1] = new ZZDP_Pet( "Bingbing_R3" );
			equipPets[2] = new ZZDP_Pet( "Dumpling1_Purple_R1" );
			equipPets[3] = null;
		}

		// Refreshes the existing icons in place rather than rebuilding them. Icon i gets
		// equipPets[i], which lines up only when init created one icon per slot from index 0.
		for( int i=0; i<PetIconObjects.Count; ++i )
		{
			PetIconObjects[i].SendMessage( "UpdatePetPortraitIconInMenu", equipPets[i] );
		}

		// fever check
		UpdateFeverActivateSlot(_parameter);
	}
	
	public void ShowPetEquipmentSlots( Hashtable _parameter )
	{
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		ZZDP_Pet[] equipPets = dpGame.Player.EquipPets;
		ZZDP_Pet targetPet = dpGame.TargetMenuPet;
		// The pet whose IDNumber equals TargetMenuPet's has its equipment icon hidden. Every other
		// icon shows one and receives its list index.
		for( int i=0; i<PetIconObjects.Count; ++i )
		{
			if( targetPet.IDNumber == equipPets[i].IDNumber )
			{
				PetIconObjects[i].SendMessage( "HidePetEquipmentIcon" );
			}
			else
			{
				PetIconObjects[i].SendMessage( "ShowPetEquipmentIcon", i );
			}
		}
	}
	
	public void HidePetEquipmentSlots( Hashtable _parameter )
	{
		for( int i=0; i<PetIconObjects.Count; ++i )
		{
			PetIconObjects[i].SendMessage( "HidePetEquipmentIcon" );
		}
	}

	public void ShowUseSkill( Hashtable _param )
	{
		// The Hashtable must hold a boxed int under petIndex. The cast throws on any other type,
		// and the list lookup throws for an index that has no icon.
		int petIndex = (int)_param["petIndex"];
		PetIconObjects[petIndex].SendMessage( "ShowUseSkill" );
	}
	
	public void StorePetSlotPosition( Hashtable _param )
	{
		// (-1, -1) marks that no position is stored, so only the first press is recorded until
		// something resets it. The world position is truncated to whole units.
		if(ZZGlobalSingletonData<ZZDP_Game>.Instance.PetIconPressedPosition == new Point2D(-1, -1)){
			int index = (int)_param["index"];
			GameObject petIconObj = PetIconObjects[index];
			ZZGlobalSingletonData<ZZDP_Game>.Instance.PetIconPressedPosition = new Point2D((int)petIconObj.transform.position.x, (int)petIconObj.transform.position.y);
		}
	}
}
