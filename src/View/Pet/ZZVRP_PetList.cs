/*
 * Shows the player's pets as a scrolling grid of reusable portrait icons. The grid supports
 * element filter toggles, four sort tabs, and numbered selection marks for the gacha and evolution
 * pickers. The entry methods call InitPetList, which resets the filters to all on, sizes the list
 * to the larger of pet count and inventory capacity, filters and sorts the pets, and wires the
 * scroll component. Only as many icons as fit on screen are instantiated, and a scroll callback
 * rebinds them to pets as the view moves. The panel shares the filter states and the filtered list
 * through the global ZZDP_Game singleton. createdPetData records which pet each icon currently
 * shows, so the selection handlers can map a HasPets index back to an on-screen item by Uid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using solvoLix.Definition.Type;
using solvoLix.ExternalLibrary;
using solvoLix.GUI;
using solvoLix.View;
using UnityEngine;

public class ZZVRP_PetList : ZZViewReceiverPanel
{
	/// <summary>
	/// Holds the portrait objects bound to a pet when icons are created, not when they are rebound
	/// on scroll; ResetPetListSelectData walks this list to clear selection marks.
	/// </summary>
	private List<GameObject> createdCharaterList = new List<GameObject>();
	private float lastScrollListPosition;
	/// <summary>
	/// Must be one of the SortPetList case labels and also a tab name fragment used by
	/// ShowPressedTab; InitPetList overwrites this initial value from PlayerPrefs or with "Attain".
	/// </summary>
	private string sortType = "Level";
	
	/// <summary>
	/// Static so the range survives new panel instances: CharacterOnScroll records it and
	/// InitPetList replays it.
	/// </summary>
	static private int lastChrListBegin = 0;
	static private int lastChrListEnd;
	/// <summary>
	/// Decides whether filter toggles and tab clicks rebuild the evolution list or the normal list;
	/// CreateEvolutionPetList sets it and ShowCharacterList clears it.
	/// </summary>
	private bool isEvolutionPanel;
	private List<GameObject> selectedObj = new List<GameObject>();
	/// <summary>
	/// Refers to Player.HasPets, so the button index sent to an icon is a HasPets position and
	/// handlers that receive it index HasPets.
	/// </summary>
	private List<ZZDP_Pet> hasPetList; 
	private List<ZZDP_Pet> createdPetData;// the data that has created
	/// <summary>
	/// Slot count given to the scroll component, the larger of pet count and inventory capacity;
	/// with 12 pets and capacity 20 there are 20 slots, the last 8 blank.
	/// </summary>
	private int characterTotalCount = -1;
	private ZZGUIModifierScrollList characterScrollList;
	private ZZTk2dScrollListSort characterScrollListSort;
	private string currentCallbackName = string.Empty;
	private int characterScrollBeginIdex;
	
	/// <summary>
	/// Maps each message name to the method of the same name; the list is filled only on the first
	/// read, while it is still empty.
	/// </summary>
	public override List<ViewReceiverMessageInformation> MessageInformations
	{
		get
		{
			if(messageInformations.Count <= 0)
			{
				messageInformations.Add(new ViewReceiverMessageInformation("ShowSelectedCharaEvolutionCharacter", "ShowSelectedCharaEvolutionCharacter"));
				messageInformations.Add(new ViewReceiverMessageInformation("HideSelectedCharaEvolutionCharacter", "HideSelectedCharaEvolutionCharacter"));
				messageInformations.Add(new ViewReceiverMessageInformation("ShowCharacterListFilter", "ShowCharacterListFilter"));
				messageInformations.Add(new ViewReceiverMessageInformation("ProcessCharacterListTab", "ProcessCharacterListTab"));
				messageInformations.Add(new ViewReceiverMessageInformation("HideSelectedCharaGachaCharacter", "HideSelectedCharaGachaCharacter"));
				messageInformations.Add(new ViewReceiverMessageInformation("ShowSelectedCharaGachaCharacter", "ShowSelectedCharaGachaCharacter"));
				messageInformations.Add(new ViewReceiverMessageInformation("StorePetListPosition", "StorePetListPosition"));
				messageInformations.Add(new ViewReceiverMessageInformation("ResetPetListSelectData", "ResetPetListSelectData"));
			}
			return messageInformations;
		}
	}
	
	/// <summary>
	/// Shared setup for every entry point: restores the sort order, re-enables all four element
	/// filters, computes characterTotalCount, builds and sorts the filtered list, then resets the
	/// scroll component with CharacterOnScroll as its callback.
	/// </summary>
	private void InitPetList(string _callbackName)
	{
		if(PlayerPrefs.HasKey("PetSortOrder"))
		{
			sortType = PlayerPrefs.GetString("PetSortOrder");
		}
		else
		{
			sortType = "Attain";
		}
		
		// Re-lights every filter sprite known from the previous session before the states are
		// reset, so a button left Off is drawn On again.
		foreach(ElementType elementType in ZZGlobalSingletonData<ZZDP_Game>.Instance.FilterButtonStates.Keys)
		{
			sprites["Sprite - Attr_" + elementType].SpriteName = "Button_Filter_" + elementType + "_On";
			sprites["Sprite - Attr_" + elementType].Alpha = 1;
		}

		// After this reset every pet passes CheckContainFilter, so the loop below copies all of
		// HasPets into the filtered list.
		ZZGlobalSingletonData<ZZDP_Game>.Instance.FilterButtonStates.Clear();
		ZZGlobalSingletonData<ZZDP_Game>.Instance.FilterButtonStates.Add(ElementType.Air, true);
		ZZGlobalSingletonData<ZZDP_Game>.Instance.FilterButtonStates.Add(ElementType.Earth, true);
		ZZGlobalSingletonData<ZZDP_Game>.Instance.FilterButtonStates.Add(ElementType.Fire, true);	
		ZZGlobalSingletonData<ZZDP_Game>.Instance.FilterButtonStates.Add(ElementType.Water, true);

		currentCallbackName = _callbackName;
		createdCharaterList.Clear();
		ZZGlobalSingletonData<ZZDP_Game>.Instance.FilteredCharacterList.Clear();
		createdPetData = new List<ZZDP_Pet>();

		ZZDP_Player myPlayer = ZZGlobalSingletonData<ZZDP_Game>.Instance.Player;
		hasPetList = ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.HasPets;

		if(hasPetList.Count >= ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.CurrentInventoryCount)
		{
			characterTotalCount = hasPetList.Count;
		}
		else
		{
			characterTotalCount = ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.CurrentInventoryCount;
		}

		for(int i = 0; i < myPlayer.HasPets.Count; i++)
		{
			if(CheckContainFilter(myPlayer.HasPets[i]) == false)
			{
				ZZGlobalSingletonData<ZZDP_Game>.Instance.FilteredCharacterList.Add(myPlayer.HasPets[i]);
			}
		}

		SortPetList();
		
		// Reads the range last recorded by CharacterOnScroll so it can be replayed through the new
		// callback below.
		int lastListBegin = lastChrListBegin;
		int lastListEnd   = lastChrListEnd;
		
		characterScrollList = scrollLists["ScrollableArea"];
		
		characterScrollList.Value = 0f;
		
		characterScrollListSort = characterScrollList.GetComponentInChildren<ZZTk2dScrollListSort>();
		
		characterScrollListSort.RemoveAllItem();
		// The content count is the slot total, not the filtered count, so the scroll area always
		// spans the full inventory capacity.
		characterScrollListSort.SetContentCount(characterTotalCount);
		characterScrollListSort.updateScroll = CharacterOnScroll;
		
		characterScrollListSort.updateScroll(lastListBegin, lastListEnd);
		
		characterScrollListSort.Reposition();
	}

	/// <summary>
	/// Evolution entry point: the flag is set after InitPetList so later filter and tab messages
	/// are routed to ShowEvolutionPetList.
	/// </summary>
	public void CreateEvolutionPetList(string _funcName)
	{
		InitPetList(_funcName);
		isEvolutionPanel = true;
		ShowEvolutionPetList(new Hashtable());
	}

	/// <summary>
	/// Lists only evolution partners for TargetMenuPet: same rarity, same IDNumber, not the target
	/// itself, at or above MaxLevel, and not hidden by a filter; a pet with rarity 3, ID 101 and
	/// level 30/30 is kept for such a target, while one at level 29/30 is skipped.
	/// </summary>
	private void ShowEvolutionPetList(Hashtable _parameter)
	{
		selectedObj.Clear();
		
		GameObject panel = Resources.Load<GameObject>("Panel - PetPortraitIcon");
		
		scrollLists["ScrollableArea"].Value = 0f;
		scrollLists["ScrollableArea"].RemoveAll();

		createdCharaterList.Clear();
		ZZGlobalSingletonData<ZZDP_Game>.Instance.FilteredCharacterList.Clear();
		createdPetData.Clear();

		ZZDP_Player myPlayer = ZZGlobalSingletonData<ZZDP_Game>.Instance.Player;
		ZZDP_Pet addPet = ZZGlobalSingletonData<ZZDP_Game>.Instance.TargetMenuPet;

		for(int i = 0; i < myPlayer.HasPets.Count; i++)
		{
			ZZDP_Pet currentPet = myPlayer.HasPets[i];

			if(CheckContainFilter(currentPet))
			{
				continue;
			}
			if(currentPet.Rare != addPet.Rare)
			{
				continue;
			}
			if(currentPet == addPet)//자기자신은 포함시키지 않음
			{
				continue;
			}
			// The rarity test repeats the one above, so in effect this skips any pet still below
			// its MaxLevel.
			if(currentPet.Rare == addPet.Rare && currentPet.Level < currentPet.MaxLevel)
			{
				continue;
			}
			if(currentPet.IDNumber != addPet.IDNumber)
			{
				continue;
			}

			ZZGlobalSingletonData<ZZDP_Game>.Instance.FilteredCharacterList.Add(myPlayer.HasPets[i]);
		}

		characterScrollList = scrollLists["ScrollableArea"];
		characterScrollList.Value = 0f;
		characterScrollListSort = characterScrollList.GetComponentInChildren<ZZTk2dScrollListSort>();
		characterScrollListSort.RemoveAllItem();
		// The slot count stays at characterTotalCount even though fewer pets qualify, so slots
		// past the filtered count get blank icons.
		characterScrollListSort.SetContentCount(characterTotalCount);
		characterScrollListSort.Reposition();
		characterScrollListSort.updateScroll = CharacterFilterOnScroll;

		// Sorting happens after filtering and before binding, so icon i shows the i-th pet in sort
		// order.
		SortPetList();
		
		// Only enough icons to fill the visible area are created; CharacterFilterOnScroll rebinds
		// these same objects as the list scrolls.
		int createCount = characterScrollListSort.GetVisibleItemCount();

		createdPetData.Clear();

		for (int i = 0; i < createCount; i++)
		{
			GameObject portraitObj = Instantiate(panel) as GameObject;
			
			portraitObj.name += i.ToString("0000");
			
			characterScrollList.AddItem(portraitObj);
			
			ZZVRP_PetPortraitIcon petPortraitIcon = portraitObj.GetComponent<ZZVRP_PetPortraitIcon>();
			
			if(ZZGlobalSingletonData<ZZDP_Game>.Instance.FilteredCharacterList.Count > i)
			{
				petPortraitIcon.UpdatePetPortraitIcon(ZZGlobalSingletonData<ZZDP_Game>.Instance.FilteredCharacterList[i]);
				
				// The button index is the pet's position in HasPets found by Uid, not its position
				// in the filtered list, so click handlers can index HasPets directly.
				int index = myPlayer.HasPets.FindIndex(item => item.Uid == ZZGlobalSingletonData<ZZDP_Game>.Instance.FilteredCharacterList[i].Uid);
				
				portraitObj.SendMessage("SetButtonIndex", index);
				portraitObj.GetComponent<ZZViewSender>().functionName = currentCallbackName;
				
				portraitObj.collider.enabled = true;
				
				createdCharaterList.Add(portraitObj);
				createdPetData.Add(ZZGlobalSingletonData<ZZDP_Game>.Instance.FilteredCharacterList[i]);
			}
			else
			{
				petPortraitIcon.UpdatePetPortraitIcon(null);
				// An index of -1 marks an empty slot.
				portraitObj.SendMessage("SetButtonIndex", -1);
			}
		}

		// The evolution view hides the inventory counter that the normal list shows.
		HideInventoryCount();
		ShowDefaultTabs();
		ShowPressedTab(sortType);
	}

	/// <summary>
	/// Gacha entry point: clears the selections first, builds the list, then points the close
	/// button at the gacha hide message.
	/// </summary>
	public void CreateGachaSelectList(string _funcName)
	{
		selectedObj.Clear();
		createdCharaterList.Clear();

		CreatePetListIcon(_funcName);
		
		guiObjects["Button - Close"].GetComponent<ZZViewSender>().functionName = "OnClickCharaGachaSelectHide";
	}
	
	/// <summary>
	/// Builds icons bound to HasPets in raw order, with button index equal to i. It then finishes
	/// with ShowCharacterList, which calls RemoveAllItem and adds a fresh set of icons from the
	/// filtered, sorted list.
	/// </summary>
	public void CreatePetListIcon(string _callbackName)
	{
		InitPetList(_callbackName);
		
		GameObject panel = Resources.Load<GameObject>("Panel - PetPortraitIcon");
		
		int createCount = characterScrollListSort.GetVisibleItemCount();

		createdPetData.Clear();

		for (int i = 0; i < createCount; i++)
		{
			GameObject portraitObj = Instantiate(panel) as GameObject;
			
			portraitObj.name += i.ToString("0000");
			
			characterScrollList.AddItem(portraitObj);
			
			ZZVRP_PetPortraitIcon petPortraitIcon = portraitObj.GetComponent<ZZVRP_PetPortraitIcon>();
			
			if(hasPetList.Count > i)
			{
				petPortraitIcon.UpdatePetPortraitIcon(hasPetList[i]);
				
				portraitObj.SendMessage("SetButtonIndex", i);
				portraitObj.GetComponent<ZZViewSender>().functionName = _callbackName;
				
				portraitObj.collider.enabled = true;
				
				createdCharaterList.Add(portraitObj);
				createdPetData.Add(hasPetList[i]);
			}
			else
			{
				petPortraitIcon.UpdatePetPortraitIcon(null);
				portraitObj.SendMessage("SetButtonIndex", -1);
			}
		}
		
		UpdateInventoryCount();

		// When pet count reaches or exceeds capacity, the counter starts its looping highlight.
		if(ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.HasPets.Count >= ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.CurrentInventoryCount)
		{
			ShowFXFullInventory();
		}

		ShowDefaultTabs();
		ShowPressedTab(sortType);
		ShowCharacterList(new Hashtable());
	}
	
	/// <summary>
	/// Records the screen position of the pressed icon only while the stored value is still (-1,
	/// -1), so the first press is kept until something else resets it. The HasPets index in "index"
	/// is mapped by Uid to its slot in createdPetData, which is used as the scroll item index, and
	/// the position is truncated to ints.
	/// </summary>
	public void StorePetListPosition(Hashtable _param)
	{
		if(ZZGlobalSingletonData<ZZDP_Game>.Instance.PetIconPressedPosition == new Point2D(-1, -1))
		{
			int index = createdPetData.FindIndex(item => item.Uid == ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.HasPets[(int)_param["index"]].Uid);
			GameObject obj = characterScrollList.GetItem(index);
			ZZGlobalSingletonData<ZZDP_Game>.Instance.PetIconPressedPosition = new Point2D((int)obj.transform.position.x , (int)obj.transform.position.y);
		}
	}
	
	/// <summary>
	/// Unfiltered rebinding: item i shows hasPetList[begin + i], is blank past the pet count, and
	/// is hidden past characterTotalCount. With begin 8, four items, 10 pets and 11 slots, the
	/// items show pets 8 and 9, then a blank, then a hidden item.
	/// </summary>
	public void CharacterOnScroll(int _beginIndex, int _endIndex)
	{
		characterScrollBeginIdex = _beginIndex;
		// Rebuilt on every scroll so createdPetData lists only the pets now bound to items, in
		// item order.
		createdPetData.Clear();

		lastChrListBegin = _beginIndex;
		lastChrListEnd = _endIndex;
		
		int index = _beginIndex;
		
		for(int i = 0; i < characterScrollList.Length; i++)
		{
			ZZVRP_PetPortraitIcon portraitIcon = characterScrollList.GetItem(i).GetComponent<ZZVRP_PetPortraitIcon>();
			portraitIcon.gameObject.SetActive(true);
			
			if(characterTotalCount <= index)
			{
				portraitIcon.gameObject.SetActive(false);
			}
			else if(hasPetList.Count > index)
			{
				portraitIcon.UpdatePetPortraitIcon(hasPetList[index]);
				portraitIcon.SendMessage("SetButtonIndex", index);
				portraitIcon.GetComponent<ZZViewSender>().functionName = currentCallbackName;
				
				portraitIcon.collider.enabled = true;
				
				createdPetData.Add(hasPetList[index]);
			}
			else
			{
				portraitIcon.UpdatePetPortraitIcon(null);
				portraitIcon.SendMessage("SetButtonIndex", -1);
			}
			
			index++;
		}
	}

	/// <summary>
	/// petIndex is a HasPets index. The mark shows the selection order, because selectedObj.Count
	/// is read after the add, so the third selected pet shows 3.
	/// </summary>
	public void ShowSelectedCharaEvolutionCharacter(Hashtable _param)
	{
		// find the object in displayed;
		int index = (int)_param["petIndex"];
		int displayedIndex = createdPetData.FindIndex(item => item.Uid == ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.HasPets[index].Uid);
		GameObject obj =  characterScrollList.GetItem(displayedIndex);
		
		selectedObj.Add(obj);
		obj.SendMessage("ShowPetPortraitSelectedMark", selectedObj.Count);
	}
	
	/// <summary>
	/// After the mark is removed, every remaining selected item gets UpdateSelectedStatus so the
	/// numbers can be redrawn. If the pet is not on screen, obj is null and List.Remove finds
	/// nothing to remove.
	/// </summary>
	public void HideSelectedCharaEvolutionCharacter(int _index)
	{
		int displayedIndex = createdPetData.FindIndex(item => item.Uid == ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.HasPets[_index].Uid);
		GameObject obj = displayedIndex < 0 ? null : characterScrollList.GetItem(displayedIndex);
		if(obj != null) obj.SendMessage("HidePetPortraitSelectedMark");
		
		selectedObj.Remove(obj);
		
		for(int i = 0; i < selectedObj.Count; i++)
		{
			selectedObj[i].SendMessage("UpdateSelectedStatus");
		}
	}

	/// <summary>
	/// Returns true when the pet should be hidden, meaning its Color matches an element whose
	/// filter is off; an element missing from FilterButtonStates never hides anything.
	/// </summary>
	private bool CheckContainFilter(ZZDP_Pet _dpPet)
	{
		foreach(ElementType elementType in ZZGlobalSingletonData<ZZDP_Game>.Instance.FilterButtonStates.Keys)
		{
			if(_dpPet.Color == elementType && ZZGlobalSingletonData<ZZDP_Game>.Instance.FilterButtonStates[elementType] == false)
			{
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Filtered rebinding: item i shows FilteredCharacterList[begin + i], with its button index
	/// looked up in hasPetList by Uid. An entry that a filter now excludes leaves the item as it
	/// was and is not added to createdPetData.
	/// </summary>
	public void CharacterFilterOnScroll(int _beginIndex, int _endIndex)
	{
		createdPetData.Clear();

		int index = _beginIndex;

		// index advances in the loop header, so the continue statements below still move both
		// counters together.
		for(int i = 0; i < characterScrollList.Length; i++, index++)
		{
			ZZVRP_PetPortraitIcon portraitIcon = characterScrollList.GetItem(i).GetComponent<ZZVRP_PetPortraitIcon>();
			portraitIcon.gameObject.SetActive(true);
			
			if(characterTotalCount <= index)
			{
				portraitIcon.gameObject.SetActive(false);
				continue;
			}
			else if(ZZGlobalSingletonData<ZZDP_Game>.Instance.FilteredCharacterList.Count > index)
			{
				if(CheckContainFilter(ZZGlobalSingletonData<ZZDP_Game>.Instance.FilteredCharacterList[index]) == true)
				{
					continue;
				}
				
				int tempIndex = hasPetList.FindIndex(item => item.Uid == ZZGlobalSingletonData<ZZDP_Game>.Instance.FilteredCharacterList[index].Uid);	
				
				portraitIcon.UpdatePetPortraitIcon(ZZGlobalSingletonData<ZZDP_Game>.Instance.FilteredCharacterList[index]);
				portraitIcon.SendMessage("SetButtonIndex", tempIndex);
				portraitIcon.GetComponent<ZZViewSender>().functionName = currentCallbackName;
				
				portraitIcon.collider.enabled = true;
				
				createdPetData.Add(ZZGlobalSingletonData<ZZDP_Game>.Instance.FilteredCharacterList[index]);
			}
			else
			{
				portraitIcon.UpdatePetPortraitIcon(null);
				portraitIcon.SendMessage("SetButtonIndex", -1);
			}
		}
	}

	/// <summary>
	/// The "element" parameter is an int cast to ElementType. A known element has its state
	/// toggled, and an element not yet in the dictionary is added as off. The sprite is then
	/// updated and the list matching the current mode is rebuilt.
	/// </summary>
	public void ShowCharacterListFilter(Hashtable _parameter)
	{
		ElementType elementType = (ElementType)((int)_parameter["element"]);
		
		if(ZZGlobalSingletonData<ZZDP_Game>.Instance.FilterButtonStates.ContainsKey(elementType) == true)
		{
			ZZGlobalSingletonData<ZZDP_Game>.Instance.FilterButtonStates[elementType] = ! ZZGlobalSingletonData<ZZDP_Game>.Instance.FilterButtonStates[elementType];
		}
		else
		{
			ZZGlobalSingletonData<ZZDP_Game>.Instance.FilterButtonStates.Add(elementType, false);
		}
		
		// Off buttons are drawn at half alpha with the _Off sprite.
		if(ZZGlobalSingletonData<ZZDP_Game>.Instance.FilterButtonStates[elementType] == false)
		{
			sprites["Sprite - Attr_" + elementType].SpriteName = "Button_Filter_" + elementType + "_Off";
			sprites["Sprite - Attr_" + elementType].Alpha = 0.5f;
		}
		else
		{
			sprites["Sprite - Attr_" + elementType].SpriteName = "Button_Filter_" + elementType + "_On";
			sprites["Sprite - Attr_" + elementType].Alpha = 1;
		}
		
		if(isEvolutionPanel == false)
			ShowCharacterList(_parameter);
		else
			ShowEvolutionPetList(_parameter);
	}
	
	/// <summary>
	/// Full rebuild of the normal list: refreshes hasPetList, refilters and re-sorts, resets the
	/// scroll component with CharacterFilterOnScroll, then instantiates one icon per visible slot.
	/// </summary>
	public void ShowCharacterList(Hashtable _parameter)
	{
		isEvolutionPanel = false;

		GameObject panel = Resources.Load<GameObject>("Panel - PetPortraitIcon");

		createdCharaterList.Clear();
		ZZGlobalSingletonData<ZZDP_Game>.Instance.FilteredCharacterList.Clear();

		ZZDP_Player myPlayer = ZZGlobalSingletonData<ZZDP_Game>.Instance.Player;
		hasPetList = myPlayer.HasPets;

		for(int i = 0; i < myPlayer.HasPets.Count; i++)
		{
			if(CheckContainFilter(myPlayer.HasPets[i]) == false)
			{
				ZZGlobalSingletonData<ZZDP_Game>.Instance.FilteredCharacterList.Add(myPlayer.HasPets[i]);
			}
		}

		characterScrollList = scrollLists["ScrollableArea"];

		characterScrollList.Value = 0f;

		characterScrollListSort = characterScrollList.GetComponentInChildren<ZZTk2dScrollListSort>();
		characterScrollListSort.RemoveAllItem();
		characterScrollListSort.SetContentCount(characterTotalCount);
		characterScrollListSort.Reposition();

		characterScrollListSort.updateScroll = CharacterFilterOnScroll;

		SortPetList();
		
		int createCount = characterScrollListSort.GetVisibleItemCount();

		createdPetData.Clear();

		// With nothing left after filtering, this returns before any icons are created and before
		// the counter is updated, which leaves the scroll area empty.
		if(ZZGlobalSingletonData<ZZDP_Game>.Instance.FilteredCharacterList.Count <= 0)
			return;

		for (int i = 0; i < createCount; i++)
		{
			GameObject portraitObj = Instantiate(panel) as GameObject;
			
			portraitObj.name += i.ToString("0000");
			
			characterScrollList.AddItem(portraitObj);
			
			ZZVRP_PetPortraitIcon petPortraitIcon = portraitObj.GetComponent<ZZVRP_PetPortraitIcon>();
			
			if(ZZGlobalSingletonData<ZZDP_Game>.Instance.FilteredCharacterList.Count > i)
			{
				petPortraitIcon.UpdatePetPortraitIcon(ZZGlobalSingletonData<ZZDP_Game>.Instance.FilteredCharacterList[i]);
				
				int index = myPlayer.HasPets.FindIndex(item => item.Uid == ZZGlobalSingletonData<ZZDP_Game>.Instance.FilteredCharacterList[i].Uid);
				
				portraitObj.SendMessage("SetButtonIndex", index);
				portraitObj.GetComponent<ZZViewSender>().functionName = currentCallbackName;
				
				portraitObj.collider.enabled = true;

				createdCharaterList.Add(portraitObj);
				createdPetData.Add(ZZGlobalSingletonData<ZZDP_Game>.Instance.FilteredCharacterList[i]);
			}
			else
			{
				petPortraitIcon.UpdatePetPortraitIcon(null);
				portraitObj.SendMessage("SetButtonIndex", -1);
			}
		}
		
		UpdateInventoryCount();
	}
	
	/// <summary>
	/// The gacha counterpart of ShowSelectedCharaEvolutionCharacter, taking the HasPets index
	/// directly instead of through a Hashtable.
	/// </summary>
	public void ShowSelectedCharaGachaCharacter(int _index)
	{
		int displayedIndex = createdPetData.FindIndex(item => item.Uid == ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.HasPets[_index].Uid);
		GameObject obj =  characterScrollList.GetItem(displayedIndex);
		selectedObj.Add(obj);
		obj.SendMessage("ShowPetPortraitSelectedMark", selectedObj.Count);
	}
	
	/// <summary>
	/// Clears the selection mark on every icon created in this panel and empties the selection
	/// list.
	/// </summary>
	public void ResetPetListSelectData(Hashtable _parameter)
	{
		foreach (var item in createdCharaterList) {
			item.SendMessage("HidePetPortraitSelectedMark");
		}
		
		selectedObj.Clear() ;
	}
	
	/// <summary>
	/// Same removal and renumbering as HideSelectedCharaEvolutionCharacter, for the gacha picker.
	/// </summary>
	public void HideSelectedCharaGachaCharacter(int _index)
	{
		int displayedIndex = createdPetData.FindIndex(item => item.Uid == ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.HasPets[_index].Uid);
		GameObject obj = displayedIndex < 0 ? null : characterScrollList.GetItem(displayedIndex);
		if(obj != null) obj.SendMessage("HidePetPortraitSelectedMark");
		
		selectedObj.Remove(obj);
		
		for(int i = 0; i < selectedObj.Count; i++)
		{
			selectedObj[i].SendMessage("UpdateSelectedStatus");
		}
	}

	/// <summary>
	/// The "type" value must be Rarity, Level, Attack or Attain to match both the tab object names
	/// and the sort cases. The tabs are redrawn first, then sortType is stored so the rebuild below
	/// sorts with it.
	/// </summary>
	public void ProcessCharacterListTab(Hashtable _param)
	{
		string type = (string)_param["type"];

		ShowDefaultTabs();
		ShowPressedTab(type);
		sortType = (string)_param["type"];

		if(isEvolutionPanel == false)
			ShowCharacterList(_param);
		else
			ShowEvolutionPetList(_param);
	}

	/// <summary>
	/// Puts all four tabs in their normal state: the _N objects are shown and the pressed _P
	/// objects hidden; ShowPressedTab then swaps one of them.
	/// </summary>
	private void ShowDefaultTabs()
	{
		guiObjects["Label - RarityTab_N"].SetActive(true);
		guiObjects["Sprite - RarityTab_N"].SetActive(true);
		guiObjects["Label - RarityTab_P"].SetActive(false);
		guiObjects["Sprite - RarityTab_P"].SetActive(false);
		
		guiObjects["Label - LevelTab_N"].SetActive(true);
		guiObjects["Sprite - LevelTab_N"].SetActive(true);
		guiObjects["Label - LevelTab_P"].SetActive(false);
		guiObjects["Sprite - LevelTab_P"].SetActive(false);
		
		guiObjects["Label - AttackTab_N"].SetActive(true);
		guiObjects["Sprite - AttackTab_N"].SetActive(true);
		guiObjects["Label - AttackTab_P"].SetActive(false);
		guiObjects["Sprite - AttackTab_P"].SetActive(false);
		
		guiObjects["Label - AttainTab_N"].SetActive(true);
		guiObjects["Sprite - AttainTab_N"].SetActive(true);
		guiObjects["Label - AttainTab_P"].SetActive(false);
		guiObjects["Sprite - AttainTab_P"].SetActive(false);
	}

	private void ShowPressedTab(string _type)
	{
		guiObjects["Label - " + _type + "Tab_N"].SetActive(false);
		guiObjects["Sprite - " + _type + "Tab_N"].SetActive(false);
		guiObjects["Label - " + _type + "Tab_P"].SetActive(true);
		guiObjects["Sprite - " + _type + "Tab_P"].SetActive(true);
	}

	/// <summary>
	/// All orders are descending. Rarity and Attack break ties by Level, while Attain and any
	/// unknown type sort by Uid. A new list instance replaces FilteredCharacterList, and the chosen
	/// order is saved to PlayerPrefs so the next InitPetList restores it.
	/// </summary>
	private void SortPetList()
	{
		ZZDP_Game currentGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;

		switch(sortType)
		{
		case "Level" :
			currentGame.FilteredCharacterList = currentGame.FilteredCharacterList.OrderByDescending(item => item.Level).ToList();
			break;
		case "Rarity" :
			currentGame.FilteredCharacterList = currentGame.FilteredCharacterList.OrderByDescending(item => item.Rare).ThenByDescending(item => item.Level).ToList();
			break;
		case "Attack" :
			currentGame.FilteredCharacterList = currentGame.FilteredCharacterList.OrderByDescending(item => item.Attack).ThenByDescending(item => item.Level).ToList();
			break;
		case "Attain" :
			currentGame.FilteredCharacterList = currentGame.FilteredCharacterList.OrderByDescending(item => item.Uid).ToList();
			break;
		default :
			currentGame.FilteredCharacterList = currentGame.FilteredCharacterList.OrderByDescending(item => item.Uid).ToList();
			break;
		}

		PlayerPrefs.SetString("PetSortOrder", sortType);
	}

	/// <summary>
	/// Shows the counter panel with the current pet count over the inventory capacity.
	/// </summary>
	private void UpdateInventoryCount()
	{
		guiObjects["Panel - InventoryCount"].SetActive(true);
		labels["Label - InvertoryCount"].Text = ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.HasPets.Count.ToString();
		labels["Label - InvertoryCountMax"].Text = ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.CurrentInventoryCount.ToString();
	}

	private void HideInventoryCount()
	{
		guiObjects["Panel - InventoryCount"].SetActive(false);
	}

	/// <summary>
	/// Tweens both the top and bottom font colors of the count label toward a fixed color over 1.5
	/// seconds; Loops(-1) with Yoyo makes it swing back and forth without end.
	/// </summary>
	private void ShowFXFullInventory()
	{
		float duration = 1.5f;
		Holoville.HOTween.HOTween.To( labels["Label - InvertoryCount"].GetComponent<EasyFontTextMesh>() , duration, new Holoville.HOTween.TweenParms().Prop("FontColorBottom", new Color(0.843f, 1f, 0.392f)).Ease(Holoville.HOTween.EaseType.EaseInOutQuad).Loops(-1, Holoville.HOTween.LoopType.Yoyo));
		Holoville.HOTween.HOTween.To( labels["Label - InvertoryCount"].GetComponent<EasyFontTextMesh>() , duration, new Holoville.HOTween.TweenParms().Prop("FontColorTop", new Color(0.843f, 1f, 0.392f)).Ease(Holoville.HOTween.EaseType.EaseInOutQuad).Loops(-1, Holoville.HOTween.LoopType.Yoyo));
	}
}
