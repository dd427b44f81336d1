/*
 * Handles the base menu's buttons, sliders and server callbacks: the character list and equipment,
 * gifts, friends, rankings, gacha and combine, evolution, the shop, stamina and cash purchases,
 * and the steps of the Blitz tutorial. Handlers read and change the shared ZZDP_Game and
 * ZZDP_ReceivedServer singletons and drive the UI by broadcasting named view messages through
 * ZZScene. Server actions share one shape: build a REQ_ packet, serialize it with ZZJsonProtocol,
 * send it through ZZNetManager with a callback and show the connection overlay. The callback
 * parses the matching ACK_ packet, applies local changes on result 200 and shows the
 * invalid-connection message on 401 or any other code. Private fields carry a selection from a
 * click to the later confirm click or response, so those calls have to happen in that order.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using solvoLix.AssetManager;
using solvoLix.Buffalo;
using solvoLix.DataBind;
using solvoLix.Flow;
using solvoLix.Language;
using solvoLix.Manager;
using solvoLix.Network;
using solvoLix.Network.WebIO;
using solvoLix.Scene;
using solvoLix.StateMachine;
using solvoLix.Timer;
using NtUniSdk.Unity3d;
using Packet.Web;

public class ZZScene_BaseMenu : MonoBehaviour 
{
	/// <summary>
	/// Snapshot of EquipPets taken when the character list opens. IsSamePrevEquipPets compares the
	/// current slots against it to decide whether a party-change request is needed. It is cleared
	/// once the party-change path gets past that comparison.
	/// </summary>
	List<ZZDP_Pet> prevEquipPets = new List<ZZDP_Pet>();
	/// <summary>
	/// Position in GiftAll.gifts chosen by OnClickGiftGet. OnClickGetItemConfirm and
	/// ProcessGiftItemApply both index with it, so a gift has to be picked before confirming. -1
	/// means no gift has been picked yet.
	/// </summary>
	int selectedGiftItemIndex = -1;
	
	/// <summary>
	/// True when the friend list was opened from the menu, false once the select-friend view is
	/// shown. Follow and unfollow use it to decide which friend list view to refresh.
	/// </summary>
	bool isShowFriendList;
	/// <summary>
	/// Friend picked in OnClickSelectFriendFollow. OnClickFollowFriendConfirm reads it, so it stays
	/// null until a follow button has been pressed.
	/// </summary>
	ZZDP_Friend followFriend;
	
	/// <summary>
	/// Running total of the gold costs (GetRestExp) of local level-ups that have not been sent yet.
	/// RequestPetLevelUp sends it as the gold amount, and ResponsePetLevelUp resets it to 0 on
	/// success. Example: two level-ups costing 300 and 450 send gold 750.
	/// </summary>
	int accCharacterExp;

	/// <summary>
	/// Next entry of the multi-pull result to show. OnClickMultiGachaResult advances it and resets
	/// it to 0 after the last entry.
	/// </summary>
	int multiGachaResultIndex;

	/// <summary>
	/// HasPets indices picked for combining, at most 3. It is kept in step with
	/// dpGame.SelectedCharaGachaDPPetList, which holds the same pets as objects in the same order.
	/// </summary>
	List<int> selectedCharaGachaList = new List<int>();
	
	/// <summary>
	/// Evolution selection. Element 0 is the target pet added by OnClickButtonPetEvolution; later
	/// elements are offerings picked by OnClickEvolutionPetPortraitIcon.
	/// </summary>
	List<ZZDP_Pet> selectedEvolutionPets = new List<ZZDP_Pet>();

	/// <summary>
	/// Set by the cash and gold plus buttons and cleared again in OnClickShopClose.
	/// </summary>
	bool isPlusButtonPressed;
	/// <summary>
	/// Amount and price of the last shop selection. Both the confirm request and its response read
	/// these, so a new selection made between the two changes what the response applies locally.
	/// </summary>
	int shopItemCount = 0;
	int shopItemPrice = 0;
	/// <summary>
	/// Index into the GameDefine CASH_ tables, set by OnClickCashPurchase and -1 until a cash item
	/// is chosen. The order-id request, OnCompletePurchase and the purchase result all read it.
	/// </summary>
	int shopItemIndex = -1;
	/// <summary>
	/// Display data for the last shop selection: name, count text, price text and a cash flag. It
	/// is passed to the buy and stamina notices, and each selection replaces the Hashtable rather
	/// than editing it.
	/// </summary>
	Hashtable selectedShopItem = new Hashtable();
	
	/// <summary>
	/// Order received by OnCompletePurchase. Its orderId is passed to SdkU3d.removeCheckedOrders
	/// once the server confirms the purchase.
	/// </summary>
	NtOrderInfo currentOrderInfo;

    /// <summary>
    /// First rank to request for the paged ranking views. The jump buttons set it, the requests
    /// send it as the offset, and the responses number the returned rows starting from it.
    /// </summary>
    int rankingOffset = 0;
	
    /// <summary>
    /// Closes the character screens and shows the menu button. OnClickGachaResultClose also goes
    /// through here. At the tutorial section BlitzCharacterMenuClose it moves on to
    /// BlitzFriendEnter.
    /// </summary>
    public void OnClickCharacterClose(GameObject _obj)
    {
		Debug.Log("OnClickCharacterClose");
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;

		Hashtable param = new Hashtable();
		ZZScene.Instance.BroadCastViewMessage("HidePetPanel", param);
		ZZScene.Instance.BroadCastViewMessage("HideCharacterInfo", param);
		ZZScene.Instance.BroadCastViewMessage("DisablePetListPanel", param);
		ZZScene.Instance.BroadCastViewMessage("HidePetEquipmentSlots", param);
		ZZScene.Instance.BroadCastViewMessage("ShowMenuButton", new Hashtable());

		ZZSoundManager.Instance.PlayEffect("3_ui_stone");

		// Tutorial step shape used throughout this class: while the tutorial is unseen and the
		// expected section is current, set the next section, reset the section count to 1, clean
		// up the old tutorial UI and schedule StartTutorial after a delay.
		if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("BlitzCharacterMenuClose"))
		{
			dpGame.CurrentTutorialSection = "BlitzFriendEnter";
			dpGame.CurrentTutorialSectionCount = 1;
			ZZScene.Instance.BroadCastViewMessage("TutorialCleanUp", new Hashtable());
			StartCoroutine(StartTutorial(0.5f));
		}
	}

	/// <summary>
	/// Returns from the pet panel to the stage menu. Unlike OnClickPetListHide, it sends nothing to
	/// the server.
	/// </summary>
	public void OnClickCharacterBack(GameObject _obj)
	{
		Hashtable param = new Hashtable();
		ZZScene.Instance.BroadCastViewMessage("HidePetPanel", param);
		ZZScene.Instance.BroadCastViewMessage("HidePetEquipmentSlots", param);

		ZZScene.Instance.BroadCastViewMessage("ShowStageMenu", param);

		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}

	/// <summary>
	/// Reports whether the equipped slots still hold the pets in the prevEquipPets snapshot,
	/// comparing Uids slot by slot. Null snapshot entries are skipped. An empty snapshot counts as
	/// unchanged, so after the snapshot is cleared, callers skip the request. Example: snapshot
	/// Uids [5, 9, 2] against current [5, 2, 9] returns false at slot 1.
	/// </summary>
	bool IsSamePrevEquipPets()
	{
		ZZDP_Pet[] equipPets = ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.EquipPets;

		// The loop runs over the snapshot's length and indexes the current array at the same
		// positions, so both need the same slot layout.
		for (int i = 0; i < prevEquipPets.Count; ++i)
		{
			if (prevEquipPets[i] == null)
				continue;

			if (prevEquipPets[i].Uid != equipPets[i].Uid)
				return false;
		}

		return true;
	}

	/// <summary>
	/// Callback for REQ_PARTY_CHANGE. EquipPets was already edited locally before the request was
	/// sent, so a 200 only hides the connection overlay. When _res.success is false, no branch runs
	/// and no message is broadcast; the other response handlers follow the same rule.
	/// </summary>
	void ResponsePartyChange(ZZWebRequest _req, ZZWebResponse _res)
	{
		if(_res.success)
		{			
			ACK_PARTY_CHANGE packet = ZZJsonProtocol.ToObject<ACK_PARTY_CHANGE>(_res._txt);
			
			int result = packet.result;
			switch(result)
			{
			case 200:
				ZZScene.Instance.BroadCastViewMessage("HideConnectionServer", new Hashtable());
				
				Debug.Log("ResponsePartyChange succeed");
				break;
			// A 401 and any unlisted code show the same invalid-connection message; only the log
			// text differs.
			case 401:
				ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
				
				Debug.Log("ResponsePartyChange fail");
				break;
			default:
				ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
				Debug.Log("unhandle ResponsePartyChange");
				break;
			}
		}
	}

    /// <summary>
    /// Opens the pet list when Blitz mode is open. It also snapshots the equipped pets, so that
    /// closing the list can tell whether the party changed.
    /// </summary>
    public void OnClickCharacter(GameObject _obj)
    {
		if (!ZZGlobalSingletonData<ZZDP_Game>.Instance.IsBlitzModeOpened)
			return;

		Hashtable param = new Hashtable();
		ZZScene.Instance.BroadCastViewMessage("HideStageMenu", param);
		ZZScene.Instance.BroadCastViewMessage("ShowPetListPanel", param);

		prevEquipPets.Clear();
		prevEquipPets.AddRange(ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.EquipPets);

		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}

	/// <summary>
	/// Parameterless wrappers that call the indexed handlers with a fixed equipped slot (0) or list
	/// position (3).
	/// </summary>
	public void OnClickCharacterInPetSlotFirstCharacter()	{ OnClickCharacterInPetSlot(0);		}
	public void OnClickPetPortraitIconFourthCharacter()		{ OnClickPetPortraitIcon(3);		}
	
	/// <summary>
	/// Opens the pet list from an equipped slot and shows that slot's pet. The slot index goes to
	/// the views first. The equipped pet is then found in HasPets by Uid, so OnClickPetPortraitIcon
	/// receives a HasPets position rather than a slot number.
	/// </summary>
	public void OnClickCharacterInPetSlot(int _index)
    {
		ZZDP_Player dpPlayer = ZZGlobalSingletonData<ZZDP_Game>.Instance.Player;
		
		Hashtable param = new Hashtable();
		ZZScene.Instance.BroadCastViewMessage("HideStageMenu", param);
		ZZScene.Instance.BroadCastViewMessage("CreatePetListPanel", param);
		// The same param is reused: the first two messages get it empty, and StorePetSlotPosition
		// gets it with the index added.
		param.Add("index", _index);
		ZZScene.Instance.BroadCastViewMessage("StorePetSlotPosition", param);

		prevEquipPets.Clear();
		prevEquipPets.AddRange(ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.EquipPets);

		ZZSoundManager.Instance.PlayEffect("3_ui_stone");

		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("BlitzCharacterMenuEnter"))
		{
			dpGame.CurrentTutorialSection = "BlitzCharacterMenu";
			dpGame.CurrentTutorialSectionCount = 1;
			ZZScene.Instance.BroadCastViewMessage("TutorialCleanUp", new Hashtable());
			StartCoroutine(StartTutorial(0.5f));
		}
		
		// FindIndex gives -1 when the equipped pet is not in HasPets. OnClickPetPortraitIcon then
		// returns, unless a tutorial section supplies its own pet. Example: slot 0 holds Uid 12
		// and HasPets has Uid 12 at position 4, so position 4 is shown.
		int index = dpPlayer.HasPets.FindIndex(item => item.Uid == dpPlayer.EquipPets[_index].Uid);
		OnClickPetPortraitIcon(index);
    }
	
	/// <summary>
	/// Makes a HasPets entry the TargetMenuPet and opens the pet panel for it. During the tutorial
	/// sections BlitzCharacterMenu and BlitzCharacterList, a new pet built from a fixed name is
	/// used instead, for any index below HasPets.Count, including -1.
	/// </summary>
	public void OnClickPetPortraitIcon(int _index)
    {
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;

		// A -1 (no match) ends here once the tutorial has been seen. During the tutorial it falls
		// through, so the fixed tutorial pets can still be shown.
		if (_index == -1 && dpGame.SawTutorialBlitz)
			return;

		ZZDP_Player dpPlayer = dpGame.Player;
		
		// Guards only the upper bound. A negative index passes this check and is handled by the
		// branches below.
		if (dpPlayer.HasPets.Count <= _index)
			return;
		
		if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("BlitzCharacterMenu"))
		{
			ZZGlobalSingletonData<ZZDP_Game>.Instance.TargetMenuPet = new ZZDP_Pet("Lingling_R3");
		}
		else if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("BlitzCharacterList"))
		{
			ZZGlobalSingletonData<ZZDP_Game>.Instance.TargetMenuPet = new ZZDP_Pet("Bingbing_R3");
		}
		else if (_index == -1)
		{
			return;
		}
		else
		{
			ZZGlobalSingletonData<ZZDP_Game>.Instance.TargetMenuPet = dpPlayer.HasPets[_index];
		}
		
		// The index is forwarded so the views can store the list position, even when a tutorial
		// pet was chosen.
		Hashtable param = new Hashtable();
		param.Add("index", _index);

		ZZScene.Instance.BroadCastViewMessage("StorePetListPosition", param);
		ZZScene.Instance.BroadCastViewMessage("ShowPetPanel", param);
		
		ZZScene.Instance.BroadCastViewMessage("ShowPetPanelInfo", new Hashtable());

		ZZSoundManager.Instance.PlayEffect("12_ui_equip");

		// This advance runs after the panel is shown, so the section test above still saw
		// BlitzCharacterList when it chose the tutorial pet.
		if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("BlitzCharacterList"))
		{
			dpGame.CurrentTutorialSection = "BlitzCharacterLevelUp";
			dpGame.CurrentTutorialSectionCount = 1;
			ZZScene.Instance.BroadCastViewMessage("TutorialCleanUp", new Hashtable());
			StartCoroutine(StartTutorial(0.5f));
		}
	}

    /// <summary>
    /// Shows the pet panel for the current TargetMenuPet without changing it.
    /// </summary>
    public void OnClickButtonPet(GameObject _obj)
    {
		ZZScene.Instance.BroadCastViewMessage("ShowPetPanel", new Hashtable());
		
		ZZScene.Instance.BroadCastViewMessage("ShowPetPanelInfo", new Hashtable());
	}

    /// <summary>
    /// Goes from the pet panel back to the list. In the tutorial, BlitzCharacterMenu becomes
    /// BlitzCharacterList.
    /// </summary>
    public void OnClickPetList(GameObject _obj)
    {
		Hashtable param = new Hashtable();
		ZZScene.Instance.BroadCastViewMessage("HidePetPanel", param);
		ZZScene.Instance.BroadCastViewMessage("ShowPetListPanelWithoutScale", param);

		ZZSoundManager.Instance.PlayEffect("3_ui_stone");

		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("BlitzCharacterMenu"))
		{
			dpGame.CurrentTutorialSection = "BlitzCharacterList";
			dpGame.CurrentTutorialSectionCount = 1;
			ZZScene.Instance.BroadCastViewMessage("TutorialCleanUp", new Hashtable());
			StartCoroutine(StartTutorial(0.5f));
		}
	}

    /// <summary>
    /// Closes the list and pet screens and clears any evolution selection. If the equipped pets
    /// differ from the snapshot taken on entry, it sends REQ_PARTY_CHANGE with the Uids of slots 0
    /// to 2.
    /// </summary>
    public void OnClickPetListHide(GameObject _obj)
    {
		Debug.Log("OnClickPetListHide");

		// Clearing here also empties SelectedCharaGachaDPPetList, which the evolution and combine
		// selections share.
		ResetEvolutionSelect();

		Hashtable param = new Hashtable();
		ZZScene.Instance.BroadCastViewMessage("HidePetListPanel", param);
		ZZScene.Instance.BroadCastViewMessage("DisablePetPanel", param);
		ZZScene.Instance.BroadCastViewMessage("HideEvolutionSlots", param);
		ZZScene.Instance.BroadCastViewMessage("HidePetEquipmentSlots", param);
		ZZScene.Instance.BroadCastViewMessage("ShowMenuButton", new Hashtable());

		ZZSoundManager.Instance.PlayEffect("3_ui_stone");

		// For an unchanged party, this returns before the request and before the snapshot is
		// cleared.
		if (IsSamePrevEquipPets())
			return;

		ZZDP_Pet[] equipPets = ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.EquipPets;
		REQ_PARTY_CHANGE packet = new REQ_PARTY_CHANGE();
		packet.uid = GameDefine.GetAID();
		// Only the first three slots are sent. Slot 3 is where OnClickSelectedFriendIndex puts the
		// friend's leader.
		packet.partyMembers = new int[] { equipPets[0].Uid, equipPets[1].Uid, equipPets[2].Uid };
		string json_str = ZZJsonProtocol.ToString(packet);
		ZZNetManager.instance.Request(json_str, packet.RestApiString(), ResponsePartyChange, 5, true);
		ZZScene.Instance.BroadCastViewMessage("ShowConnectionServer", new Hashtable());

		// Clearing makes IsSamePrevEquipPets report true until the next snapshot, so a second
		// close does not send the request again.
		prevEquipPets.Clear();
    }
	
	/// <summary>
	/// Position of TargetMenuPet in FilteredCharacterList, matched by Uid. It is -1 when the
	/// current filter hides that pet.
	/// </summary>
	int GetCurrentPetIndex()
	{
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;

		return dpGame.FilteredCharacterList.FindIndex(item => item.Uid == dpGame.TargetMenuPet.Uid);
	}
	
	/// <summary>
	/// Maps a FilteredCharacterList position to the HasPets position of the same pet by Uid, so the
	/// pet panel keeps working with HasPets indices. The search runs twice, once for the log and
	/// once for the result.
	/// </summary>
	int GetCurrentHasPetIndex(int _index)
	{
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		
		Debug.Log("index1: " + dpGame.Player.HasPets.FindIndex(item => item.Uid == dpGame.FilteredCharacterList[_index].Uid));

		return dpGame.Player.HasPets.FindIndex(item => item.Uid == dpGame.FilteredCharacterList[_index].Uid);
	}

    /// <summary>
    /// Steps back through the filtered list and wraps around. With 5 pets and the target at 0, the
    /// index becomes -1 and is replaced by 4. The filtered position is converted to a HasPets
    /// position before UpdatePetPanel is called.
    /// </summary>
    public void OnClickButtonPrevPet(GameObject _obj)
    {
		int index = GetCurrentPetIndex() - 1;
		
		if (index == -1)
		{
			index = ZZGlobalSingletonData<ZZDP_Game>.Instance.FilteredCharacterList.Count - 1;
		}
		
		Debug.Log("index2: " + index);

		ZZScene.Instance.BroadCastViewMessage("HidePetEquipmentSlots", new Hashtable());
		UpdatePetPanel(GetCurrentHasPetIndex(index));

        ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}

    /// <summary>
    /// Steps forward and wraps around. With 5 pets and the target at 4, the index 5 is not below
    /// the count, so it becomes 0.
    /// </summary>
    public void OnClickButtonNextPet(GameObject _obj)
    {
		int index = GetCurrentPetIndex() + 1;
		
		if (index >= ZZGlobalSingletonData<ZZDP_Game>.Instance.FilteredCharacterList.Count)
		{
			index = 0;
		}
		
		Debug.Log("index2: " + index);

		ZZScene.Instance.BroadCastViewMessage("HidePetEquipmentSlots", new Hashtable());
		UpdatePetPanel(GetCurrentHasPetIndex(index));

		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}

	/// <summary>
	/// Switches TargetMenuPet to a HasPets entry and refreshes the panel. A -1 or an out-of-range
	/// position is ignored, and the current target stays.
	/// </summary>
	void UpdatePetPanel(int _index)
    {
		if (_index == -1)
			return;
		
		ZZDP_Player dpPlayer = ZZGlobalSingletonData<ZZDP_Game>.Instance.Player;
		
		if (dpPlayer.HasPets.Count <= _index)
			return;
		
		ZZGlobalSingletonData<ZZDP_Game>.Instance.TargetMenuPet = dpPlayer.HasPets[_index];

		ZZScene.Instance.BroadCastViewMessage("UpdatePetPanel", new Hashtable());
	}
	
	/// <summary>
	/// Returns true when no filter other than _target is switched on; the element handlers return
	/// on true. Example: with only Fire on, clicking Fire counts 0 other filters and is ignored,
	/// while clicking Air counts Fire and goes ahead.
	/// </summary>
	bool CheckForSingleFilter(ElementType _target)
	{
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		
		int selectCount = 0;
		
		foreach (ElementType type in ZZGlobalSingletonData<ZZDP_Game>.Instance.FilterButtonStates.Keys)
		{
			if (type == _target)
				continue;
			
			if (ZZGlobalSingletonData<ZZDP_Game>.Instance.FilterButtonStates[type])
				++selectCount;
		}
		
		if (selectCount == 0)
			return true;
		
		return false;
	}
	
	/// <summary>
	/// Sends the element to the list views, then clears the combine selection so that no picks
	/// carry over to the refiltered list.
	/// </summary>
	public void OnClickFireFilter(GameObject _obj)
    {
		if(CheckForSingleFilter(ElementType.Fire))
			return;

		Hashtable param = new Hashtable();
		param.Add("element", ElementType.Fire);
		
		ZZScene.Instance.BroadCastViewMessage("ShowCharacterListFilter", param);
		
		ZZSoundManager.Instance.PlayEffect("7_ui_label");

		ResetCombineSelect();
	}

	/// <summary>
	/// Same flow as OnClickFireFilter, for Air.
	/// </summary>
	public void OnClickAirFilter(GameObject _obj)
    {
		if(CheckForSingleFilter(ElementType.Air))
			return;
		
		Hashtable param = new Hashtable();
		param.Add("element", ElementType.Air);
		ZZScene.Instance.BroadCastViewMessage("ShowCharacterListFilter", param);
		
		ZZSoundManager.Instance.PlayEffect("7_ui_label");

		ResetCombineSelect();
	}

	/// <summary>
	/// Same flow as OnClickFireFilter, for Earth.
	/// </summary>
	public void OnClickEarthFilter(GameObject _obj)
    {
		if(CheckForSingleFilter(ElementType.Earth))
			return;

		Hashtable param = new Hashtable();
		param.Add("element", ElementType.Earth);
		ZZScene.Instance.BroadCastViewMessage("ShowCharacterListFilter", param);
		
		ZZSoundManager.Instance.PlayEffect("7_ui_label");

		ResetCombineSelect();
	}

	/// <summary>
	/// Same flow as OnClickFireFilter, for Water.
	/// </summary>
	public void OnClickWaterFilter(GameObject _obj)
    {
		if(CheckForSingleFilter(ElementType.Water))
			return;

		Hashtable param = new Hashtable();
		param.Add("element", ElementType.Water);
		
		ZZScene.Instance.BroadCastViewMessage("ShowCharacterListFilter", param);
		
		ZZSoundManager.Instance.PlayEffect("7_ui_label");

		ResetCombineSelect();
	}

	/// <summary>
	/// Sorting tabs: each one sends its key as "type" to ProcessCharacterListTab and, like the
	/// filters, clears the combine selection.
	/// </summary>
	public void OnClickListRarity(GameObject _obj)
    {
		Hashtable param = new Hashtable();
		param.Add("type", "Rarity");
		ZZScene.Instance.BroadCastViewMessage("ProcessCharacterListTab", param);
		
		ZZSoundManager.Instance.PlayEffect("7_ui_label");

		ResetCombineSelect();
	}

	public void OnClickListLevel(GameObject _obj)
    {
		Hashtable param = new Hashtable();
		param.Add("type", "Level");
		ZZScene.Instance.BroadCastViewMessage("ProcessCharacterListTab", param);
		
		ZZSoundManager.Instance.PlayEffect("7_ui_label");

		ResetCombineSelect();
	}

	public void OnClickListAttack(GameObject _obj)
    {
		Hashtable param = new Hashtable();
		param.Add("type", "Attack");
		ZZScene.Instance.BroadCastViewMessage("ProcessCharacterListTab", param);
		
		ZZSoundManager.Instance.PlayEffect("7_ui_label");

		ResetCombineSelect();
	}

	public void OnClickListAttain(GameObject _obj)
    {
		Hashtable param = new Hashtable();
		param.Add("type", "Attain");
		ZZScene.Instance.BroadCastViewMessage("ProcessCharacterListTab", param);
		
		ZZSoundManager.Instance.PlayEffect("7_ui_label");

		ResetCombineSelect();
	}

    /// <summary>
    /// Opens the shop from the stage menu. OnClickCashPlus, OnClickGoldPlus and
    /// OnClickExpendInventoryOK also come through here.
    /// </summary>
    public void OnClickShop(GameObject _obj)
    {
		Hashtable param = new Hashtable();
		ZZScene.Instance.BroadCastViewMessage("HideStageMenu", param);
		ZZScene.Instance.BroadCastViewMessage("ShowStageShop", param);
		
		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}

	/// <summary>
	/// Both branches show the menu button; the branch exists to reset isPlusButtonPressed when a
	/// plus button opened the shop.
	/// </summary>
	public void OnClickShopClose(GameObject _obj)
	{
		Hashtable param = new Hashtable();
		ZZScene.Instance.BroadCastViewMessage("HideStageShop", param);
		
		if (isPlusButtonPressed)
		{
			isPlusButtonPressed = false;
			ZZScene.Instance.BroadCastViewMessage("ShowMenuButton", new Hashtable());
		}
		else
		{
			ZZScene.Instance.BroadCastViewMessage("ShowMenuButton", new Hashtable());
		}
		
		ZZScene.Instance.BroadCastViewMessage("StageShopClose", new Hashtable());
		
		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}

    /// <summary>
    /// Hides the menu and asks the server for the gift list. The gift view opens from
    /// ResponseGiftList once the list has been stored.
    /// </summary>
    public void OnClickGift(GameObject _obj)
    {
		Hashtable param = new Hashtable();
		ZZScene.Instance.BroadCastViewMessage("HideStageMenu", param);

		ZZSoundManager.Instance.PlayEffect("3_ui_stone");

		REQ_GIFT_ALL packet = new REQ_GIFT_ALL();
		packet.uid = GameDefine.GetAID();
		string json_str = ZZJsonProtocol.ToString(packet);
		ZZNetManager.instance.Request(json_str, packet.RestApiString(), ResponseGiftList, 5, true);
		ZZScene.Instance.BroadCastViewMessage("ShowConnectionServer", new Hashtable());
	}
	
	/// <summary>
	/// On a 200 it stores the whole ACK_GIFT_ALL in ZZDP_ReceivedServer.GiftAll before showing the
	/// gift view. The gift handlers below index into that stored list.
	/// </summary>
	void ResponseGiftList(ZZWebRequest _req, ZZWebResponse _res)
	{
		if(_res.success)
		{			
			ACK_GIFT_ALL packet = ZZJsonProtocol.ToObject<ACK_GIFT_ALL>(_res._txt);
			
			int result = packet.result;
			switch(result)
			{
			case 200:
				ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.GiftAll = packet;

				Hashtable param = new Hashtable();
				ZZScene.Instance.BroadCastViewMessage("HideConnectionServer", param);
				
				ZZScene.Instance.BroadCastViewMessage("ShowStageGift", param);
				
				Debug.Log("ResponseGiftList succeed");
				break;
			case 401:
				ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());

				Debug.Log("ResponseGiftList fail");
				break;
			default:
				ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
				Debug.Log("unhandle ResponseGiftList");
				break;
			}
		}
	}
	
	public void OnClickGiftClose(GameObject _obj)
	{
		Hashtable param = new Hashtable();
		ZZScene.Instance.BroadCastViewMessage("HideStageGift", param);
		ZZScene.Instance.BroadCastViewMessage("ShowMenuButton", new Hashtable());
		
		ZZScene.Instance.BroadCastViewMessage("StageGiftClose", new Hashtable());
		
		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}
	
	/// <summary>
	/// Remembers the chosen gift and passes that GIFT_INFO itself to the confirm popup. _index has
	/// to be within GiftAll.gifts.
	/// </summary>
	public void OnClickGiftGet(int _index)
	{
		Debug.Log("gift : " + _index);
		selectedGiftItemIndex = _index;
		ZZScene.Instance.BroadCastViewMessage("ShowStageGiftConfirm", ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.GiftAll.gifts[_index]);
	}
	
	/// <summary>
	/// Claims the remembered gift by its _id. The local effects wait for ResponseGiftItemApply.
	/// </summary>
	public void OnClickGetItemConfirm(GameObject _obj)
	{
		GIFT_INFO gift = ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.GiftAll.gifts[selectedGiftItemIndex];
		
		REQ_GIFT_APPLY packet = new REQ_GIFT_APPLY();
		packet.uid = GameDefine.GetAID();
		packet._id = gift._id;
		string json_str = ZZJsonProtocol.ToString(packet);
		ZZNetManager.instance.Request(json_str, packet.RestApiString(), ResponseGiftItemApply, 5, true);
		ZZScene.Instance.BroadCastViewMessage("ShowConnectionServer", new Hashtable());
	}
	
	/// <summary>
	/// On a 200 it applies the gift locally through ProcessGiftItemApply, then hides the overlay
	/// and the confirm popup.
	/// </summary>
	void ResponseGiftItemApply(ZZWebRequest _req, ZZWebResponse _res)
	{
		if(_res.success)
		{			
			ACK_GIFT_APPLY packet = ZZJsonProtocol.ToObject<ACK_GIFT_APPLY>(_res._txt);
			
			int result = packet.result;
			switch(result)
			{
			case 200:
				ProcessGiftItemApply(packet);

				Hashtable param = new Hashtable();
				ZZScene.Instance.BroadCastViewMessage("HideConnectionServer", param);
				
				ZZScene.Instance.BroadCastViewMessage("HideStageGiftConfirm", new Hashtable());
				
				Debug.Log("ResponseGiftItemApply succeed");
				break;
			case 401:
				ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
				
				Debug.Log("ResponseGiftItemApply fail");
				break;
			default:
				ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
				Debug.Log("unhandle ResponseGiftItemApply");
				break;
			}
		}
	}
	
	/// <summary>
	/// Removes the claimed gift from the local list and applies it by code: 0 adds cash, 1 gold, 2
	/// stage stamina and 3 Blitz stamina; 4 adds a new pet built from gift.value. Any other code
	/// only removes the gift. Example: for gifts [a, b, c] with 1 selected, b is applied and the
	/// gifts become [a, c].
	/// </summary>
	void ProcessGiftItemApply(ACK_GIFT_APPLY _packet)
	{
		List<GIFT_INFO> giftItemList = new List<GIFT_INFO>();
		giftItemList.AddRange(ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.GiftAll.gifts);
		// The gift is read before RemoveAt, because afterwards the same index points at the next
		// gift.
		GIFT_INFO gift = ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.GiftAll.gifts[selectedGiftItemIndex];
		giftItemList.RemoveAt(selectedGiftItemIndex);
		
		ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.GiftAll.gifts = giftItemList.ToArray();
		
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		
		switch (gift.code)
		{
		case 0:
			dpGame.Cash += gift.value;
			ZZScene.Instance.BroadCastViewMessage("UpdateCash", new Hashtable());
			
			break;
		
		case 1:
			dpGame.Gold += gift.value;
			ZZScene.Instance.BroadCastViewMessage("UpdateGold", new Hashtable());
			
			break;
			
		case 2:
			dpGame.Player.Stamina += gift.value;
			
			// The value changes in both modes, but case 2 refreshes its view only in stage mode
			// and case 3 only outside it.
			if (ZZGlobalSingletonData<ZZDP_Game>.Instance.IsStageMode == true)
				ZZScene.Instance.BroadCastViewMessage("UpdateStamina", new Hashtable());
			
			break;
			
		case 3:
			dpGame.Player.BlitzStamina += gift.value;
			
			if (ZZGlobalSingletonData<ZZDP_Game>.Instance.IsStageMode == false)
				ZZScene.Instance.BroadCastViewMessage("UpdateBlitzStamina", new Hashtable());
			
			break;
			
		case 4:			
			// Here gift.value is the pet's id, while the pet's Uid comes from characteridx in the
			// response.
			ZZDP_Pet newCharacter = new ZZDP_Pet(gift.value);
			newCharacter.Uid = _packet.characteridx;
			ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.HasPets.Add(newCharacter);
			
			break;
		}
		
		// Sent for any code, including unknown ones, since it sits after the switch.
		ZZScene.Instance.BroadCastViewMessage("UpdateStageGiftList", new Hashtable());
	}
	
	public void OnClickGetItemCancel(GameObject _obj)
	{
		ZZScene.Instance.BroadCastViewMessage("HideStageGiftConfirm", new Hashtable());
	}

    /// <summary>
    /// Opens the friend list when Blitz mode is open, and marks that follow changes should refresh
    /// the game friend list.
    /// </summary>
    public void OnClickFriend(GameObject _obj)
    {
		if (!ZZGlobalSingletonData<ZZDP_Game>.Instance.IsBlitzModeOpened)
			return;

		Hashtable param = new Hashtable();
		ZZScene.Instance.BroadCastViewMessage("HideStageMenu", param);
		ZZScene.Instance.BroadCastViewMessage("ShowStageFriend", param);
		
		ZZSoundManager.Instance.PlayEffect("3_ui_stone");

		isShowFriendList = true;
	}
	
	public void OnClickFriendClose(GameObject _obj)
	{
		Hashtable param = new Hashtable();
		ZZScene.Instance.BroadCastViewMessage("HideStageFriend", param);
		ZZScene.Instance.BroadCastViewMessage("ShowMenuButton", new Hashtable());
		
		ZZScene.Instance.BroadCastViewMessage("StageFriendClose", new Hashtable());
		
		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}
	
	/// <summary>
	/// Opens friend selection only when Blitz stamina is above 0 and there is free inventory space.
	/// Otherwise it shows the matching notice and leaves isShowFriendList unchanged.
	/// </summary>
	public void OnClickButtonFriendSelect(GameObject _obj)
	{
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		
		if (dpGame.Player.BlitzStamina <= 0)
		{
			ZZScene.Instance.BroadCastViewMessage("ShowNoStamina", new Hashtable());
			return;
		}
		
		// The inventory is full when its capacity is not above the pet count. Example: a capacity
		// of 30 with 30 pets shows the expand notice.
		if (dpGame.Player.CurrentInventoryCount <= dpGame.Player.HasPets.Count)
		{
			ZZScene.Instance.BroadCastViewMessage("ShowExpendInventory", new Hashtable());
			return;
		}

		isShowFriendList = false;
		
		ZZScene.Instance.BroadCastViewMessage("ShowSelectFriend", new Hashtable());

		ZZSoundManager.Instance.PlayEffect("3_ui_stone");

		if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("BlitzFriendEnter"))
		{
			dpGame.CurrentTutorialSection = "BlitzFriendSelect";
			dpGame.CurrentTutorialSectionCount = 1;
			ZZScene.Instance.BroadCastViewMessage("TutorialCleanUp", new Hashtable());
			StartCoroutine(StartTutorial(0.5f));
		}
	}
	
	public void OnClickFriendSelectClose(GameObject _obj)
	{
		ZZScene.Instance.BroadCastViewMessage("HideSelectFriend", new Hashtable());
	}

	public void OnClickSelectedFriendIndexFirst()			{ OnClickSelectedFriendIndex(0);			}
	
	/// <summary>
	/// Stores the chosen friend from CurrentShowFriends and puts a pet built from their leader into
	/// EquipPets[3]. The party-change request sends slots 0 to 2 only, so this slot is never part
	/// of it.
	/// </summary>
	public void OnClickSelectedFriendIndex(int _index)
	{
		ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.SelectedFriend = ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.GameFriends.CurrentShowFriends[_index];
		ZZDP_Friend selectedFriend = ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.SelectedFriend;
		
		Hashtable param = new Hashtable();
		param.Add("selectedFriend", selectedFriend);

		ZZScene.Instance.BroadCastViewMessage("ShowSelectedFriendPopUp", param);

		ZZSoundManager.Instance.PlayEffect("3_ui_stone");

		// A new ZZDP_Pet is built from the leader's id. ProcessExpLevelUp runs after Exp is
		// assigned, so it works from the leader's exp.
		ZZDP_Pet friendCharacter = new ZZDP_Pet(selectedFriend.FriendData.leader.id);
		friendCharacter.Exp = selectedFriend.FriendData.leader.exp;
		friendCharacter.ProcessExpLevelUp();
		ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.EquipPets[3] = friendCharacter;

		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("BlitzFriendSelect"))
		{
			dpGame.CurrentTutorialSection = "BlitzFriendConfirm";
			dpGame.CurrentTutorialSectionCount = 1;
			ZZScene.Instance.BroadCastViewMessage("TutorialCleanUp", new Hashtable());
			StartCoroutine(StartTutorial(0.2f));
		}
	}
	
	/// <summary>
	/// Remembers which shown friend to follow or unfollow and opens the popup. The confirm button
	/// then acts on followFriend.
	/// </summary>
	public void OnClickSelectFriendFollow(int _index)
	{
		followFriend = ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.GameFriends.CurrentShowFriends[_index];
		Hashtable param = new Hashtable();
		param.Add("followFriend", followFriend);

		ZZScene.Instance.BroadCastViewMessage("ShowFollowFriendPopUp", param);
	}
		
	public void OnClickFriendPopupClose(GameObject _obj)
	{
		ZZScene.Instance.BroadCastViewMessage("HideSelectedFriendPopUp", new Hashtable());
	}
	
	/// <summary>
	/// Toggles following, with IsFollow choosing between REQ_FOLLOW and REQ_UNFOLLOW. The local
	/// friend data is updated and the list refreshed right after sending, without waiting for the
	/// response; a successful response only closes the popup.
	/// </summary>
	public void OnClickFollowFriendConfirm(GameObject _obj)
	{
		if (!followFriend.IsFollow)
		{
			REQ_FOLLOW packet = new REQ_FOLLOW();
			packet.uid = GameDefine.GetAID();
			packet.follow = followFriend.FriendData.uid;
			string json_str = ZZJsonProtocol.ToString(packet);
			ZZNetManager.instance.Request(json_str, packet.RestApiString(), ResponseFollowFriend, 5, true);
			ZZScene.Instance.BroadCastViewMessage("ShowConnectionServer", new Hashtable());
			
			ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.GameFriends.ProcessFollowFriend(followFriend);
			
			// isShowFriendList decides which of the two friend lists is refreshed.
			if(!isShowFriendList)
			{
				ZZScene.Instance.BroadCastViewMessage("UpdateSelectFriendList", new Hashtable());
			}
			else
			{
				ZZScene.Instance.BroadCastViewMessage("UpdateGameFriendList", new Hashtable());
			}
		}
		else
		{
			REQ_UNFOLLOW packet = new REQ_UNFOLLOW();
			packet.uid = GameDefine.GetAID();
			packet.follow = followFriend.FriendData.uid;
			string json_str = ZZJsonProtocol.ToString(packet);
			ZZNetManager.instance.Request(json_str, packet.RestApiString(), ResponseUnfollowFriend, 5, true);
			ZZScene.Instance.BroadCastViewMessage("ShowConnectionServer", new Hashtable());
			
			ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.GameFriends.ProcessUnfollowFriend(followFriend);
			
			if(!isShowFriendList)
			{
				ZZScene.Instance.BroadCastViewMessage("UpdateSelectFriendList", new Hashtable());
			}
			else
			{
				ZZScene.Instance.BroadCastViewMessage("UpdateGameFriendList", new Hashtable());
			}
		}
	}
	
	/// <summary>
	/// A 200 hides the overlay and the popup. No local data changes here, because
	/// ProcessFollowFriend already ran when the request was sent.
	/// </summary>
	void ResponseFollowFriend(ZZWebRequest _req, ZZWebResponse _res)
	{
		if(_res.success)
		{			
			ACK_FOLLOW packet = ZZJsonProtocol.ToObject<ACK_FOLLOW>(_res._txt);

			int result = packet.result;
			switch(result)
			{
			case 200:
				Hashtable param = new Hashtable();
				ZZScene.Instance.BroadCastViewMessage("HideConnectionServer", param);
				ZZScene.Instance.BroadCastViewMessage("HideFollowFriendPopUp", param);
				
				Debug.Log("ResponseFollowFriend succeed");
				break;
			case 401:
				ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
				
				Debug.Log("ResponseFollowFriend fail");
				break;
			default:
				ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
				Debug.Log("unhandle ResponseFollowFriend");
				break;
			}
		}
	}
	
	/// <summary>
	/// Same as ResponseFollowFriend; ProcessUnfollowFriend already ran when the request was sent.
	/// </summary>
	void ResponseUnfollowFriend(ZZWebRequest _req, ZZWebResponse _res)
	{
		if(_res.success)
		{			
			ACK_UNFOLLOW packet = ZZJsonProtocol.ToObject<ACK_UNFOLLOW>(_res._txt);

			int result = packet.result;
			switch(result)
			{
			case 200:
				Hashtable param = new Hashtable();
				ZZScene.Instance.BroadCastViewMessage("HideConnectionServer", param);
				ZZScene.Instance.BroadCastViewMessage("HideFollowFriendPopUp", param);
				
				Debug.Log("ResponseUnfollowFriend succeed");
				break;
			case 401:
				ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
				
				Debug.Log("ResponseUnfollowFriend fail");
				break;
			default:
				ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
				Debug.Log("unhandle ResponseUnfollowFriend");
				break;
			}
		}
	}
	
	public void OnClickFollowFriendCancel(GameObject _obj)
	{
		ZZScene.Instance.BroadCastViewMessage("HideFollowFriendPopUp", new Hashtable());
	}

    /// <summary>
    /// The quest, notice, option, ranking and reward panels share one shape. Opening hides the
    /// stage menu and shows the panel; closing hides the panel, shows the menu button and sends a
    /// matching ...Close message.
    /// </summary>
    public void OnClickQuest(GameObject _obj)
    {
		Hashtable param = new Hashtable();
		ZZScene.Instance.BroadCastViewMessage("HideStageMenu", param);
		ZZScene.Instance.BroadCastViewMessage("ShowStageQuest", param);
		
		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}
	
	public void OnClickQuestClose(GameObject _obj)
	{
		Hashtable param = new Hashtable();
		ZZScene.Instance.BroadCastViewMessage("HideStageQuest", param);
		ZZScene.Instance.BroadCastViewMessage("ShowMenuButton", new Hashtable());
		
		ZZScene.Instance.BroadCastViewMessage("StageQuestClose", new Hashtable());
		
		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}

    public void OnClickNotice(GameObject _obj)
    {
		Hashtable param = new Hashtable();
		ZZScene.Instance.BroadCastViewMessage("HideStageMenu", param);
		ZZScene.Instance.BroadCastViewMessage("ShowStageNotice", param);
		
		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}
	
	public void OnClickNoticeClose(GameObject _obj)
	{
		Hashtable param = new Hashtable();
		ZZScene.Instance.BroadCastViewMessage("HideStageNotice", param);
		ZZScene.Instance.BroadCastViewMessage("ShowMenuButton", new Hashtable());
		
		ZZScene.Instance.BroadCastViewMessage("StageNoticeClose", new Hashtable());
		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}

    /// <summary>
    /// Also calls SdkU3d.ntIsDarenUpdated each time the options open.
    /// </summary>
    public void OnClickOption(GameObject _obj)
    {
		Hashtable param = new Hashtable();
		ZZScene.Instance.BroadCastViewMessage("HideStageMenu", param);
		ZZScene.Instance.BroadCastViewMessage("ShowStageOption", param);
		
		ZZSoundManager.Instance.PlayEffect("3_ui_stone");

		SdkU3d.ntIsDarenUpdated();
	}
	
	/// <summary>
	/// The sliders change the sound manager directly while the panel is open. The volumes are saved
	/// to PlayerPrefs under bgmVolume and seVolume when the options close.
	/// </summary>
	public void OnClickOptionClose(GameObject _obj)
	{
		Hashtable param = new Hashtable();
		ZZScene.Instance.BroadCastViewMessage("HideStageOption", param);
		ZZScene.Instance.BroadCastViewMessage("ShowMenuButton", new Hashtable());
		
		ZZScene.Instance.BroadCastViewMessage("StageOptionClose", new Hashtable());

		PlayerPrefs.SetFloat("bgmVolume", ZZSoundManager.Instance.currentBGMVolume);
		PlayerPrefs.SetFloat("seVolume", ZZSoundManager.Instance.currentEffectVolume);

		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}

	public void OnSliderChangeBGM(float _value)
	{
		ZZSoundManager.Instance.SetVolumeBGM(_value);
	}

	public void OnSliderChangeSE(float _value)
	{
		ZZSoundManager.Instance.SetVolumeEffect(_value);
	}

	/// <summary>
	/// Stage mode first fetches the player's own entry (RequestStageProgressMyInfo, which then
	/// calls RequestStoryRanking). Blitz mode uses the totalRanking already stored in
	/// InfinityLobby.
	/// </summary>
	public void OnClickRanking(GameObject _obj)
	{
		if (ZZGlobalSingletonData<ZZDP_Game>.Instance.IsStageMode == true)
			RequestStageProgressMyInfo();
		else
			RequestBlitzRankingAll();
		
		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}
	
	/// <summary>
	/// Requests 20 Blitz rows, starting at the player's own rank when that rank is above 20 and
	/// from the top otherwise. Example: a totalRanking of 57 gives offset 57; 12 or -1 gives offset
	/// 0.
	/// </summary>
	void RequestBlitzRankingAll()
	{
		REQ_INFINITE_RANKING packet = new REQ_INFINITE_RANKING();
		packet.uid = GameDefine.GetAID();
		packet.tier = -1;
		
		if (ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.InfinityLobby.totalRanking != -1 && ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.InfinityLobby.totalRanking > 20)
		{
			packet.offset = ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.InfinityLobby.totalRanking;
		}
		else
		{
			packet.offset = 0;
		}
		
		packet.count = 20;
		string json_str = ZZJsonProtocol.ToString(packet);
		ZZNetManager.instance.Request(json_str, packet.RestApiString(), ResponseBlitzRankingAll, 5, true);
		ZZScene.Instance.BroadCastViewMessage("ShowConnectionServer", new Hashtable());
	}
	
	/// <summary>
	/// Same paging rule as the Blitz request, but taken from StageProgressMyInfo.ranking, which
	/// ResponseStageProgressMyInfo has to store first.
	/// </summary>
	void RequestStoryRanking()
	{
		REQ_STAGE_PROGRESS packet = new REQ_STAGE_PROGRESS();
		packet.uid = GameDefine.GetAID();
		
		if (ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.StageProgressMyInfo.ranking > 20)
		{
			packet.offset = ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.StageProgressMyInfo.ranking;
		}
		else
		{
			packet.offset = 0;
		}
		
		packet.count = 20;
		string json_str = ZZJsonProtocol.ToString(packet);
		ZZNetManager.instance.Request(json_str, packet.RestApiString(), ResponseStoryRanking, 5, true);
		ZZScene.Instance.BroadCastViewMessage("ShowConnectionServer", new Hashtable());
	}
	
	void RequestStageProgressMyInfo()
	{
		REQ_STAGE_PROGRESS_MY_INFO packet = new REQ_STAGE_PROGRESS_MY_INFO();
		packet.uid = GameDefine.GetAID();
		string json_str = ZZJsonProtocol.ToString(packet);
		ZZNetManager.instance.Request(json_str, packet.RestApiString(), ResponseStageProgressMyInfo, 5, true);
		ZZScene.Instance.BroadCastViewMessage("ShowConnectionServer", new Hashtable());
	}
	
	/// <summary>
	/// Stores the player's progress entry and then calls RequestStoryRanking, which reads it for
	/// the offset. The overlay shown for the first request stays up until ResponseStoryRanking
	/// hides it.
	/// </summary>
	void ResponseStageProgressMyInfo(ZZWebRequest _req, ZZWebResponse _res)
	{
		if(_res.success)
		{			
			ACK_STAGE_PROGRESS_MY_INFO packet = ZZJsonProtocol.ToObject<ACK_STAGE_PROGRESS_MY_INFO>(_res._txt);

			int result = packet.result;
			switch(result)
			{
			case 200:
				ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.StageProgressMyInfo = packet;
				RequestStoryRanking();
                Debug.Log("ResponseStageProgressMyInfo succeed");				
				break;
			case 401:
				ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
                Debug.Log("ResponseStageProgressMyInfo fail");	
				break;
			default:
				ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
                Debug.Log("unhandle ResponseStageProgressMyInfo");	
				break;
			}
		}
	}
	
	/// <summary>
	/// Overwrites each row's ranking with consecutive numbers starting at the offset rule the
	/// request used. Example: a totalRanking of 57 numbers the 20 rows 57 to 76; a totalRanking of
	/// 12 numbers them 0 to 19.
	/// </summary>
	void ResponseBlitzRankingAll(ZZWebRequest _req, ZZWebResponse _res)
	{
		if(_res.success)
		{			
			ACK_INFINITE_RANKING packet = ZZJsonProtocol.ToObject<ACK_INFINITE_RANKING>(_res._txt);
			
			int result = packet.result;
			
			switch(result)
			{
			case 200:
				int count = 0;
				
				if (ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.InfinityLobby.totalRanking != -1 && ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.InfinityLobby.totalRanking > 20)
				{
					count = ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.InfinityLobby.totalRanking;
				}
				
				for (int i = 0; i < packet.rankings.Length; ++i)
				{
					// count++ assigns the current value and then increments it, so the first row
					// gets the offset itself.
					packet.rankings[i].ranking = count++;
				}
				
				ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.InfinityRanking = packet;

				Hashtable param = new Hashtable();
				ZZScene.Instance.BroadCastViewMessage("HideStageMenu", param);
				ZZScene.Instance.BroadCastViewMessage("ShowStageRanking", param);
				ZZScene.Instance.BroadCastViewMessage("HideConnectionServer", param);
				
				Debug.Log("ResponseBlitzRankingAll succeed");
				break;
			case 401:
				ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
				
				Debug.Log("ResponseBlitzRankingAll fail");
				break;
			default:
				ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
				Debug.Log("Unhandled ResponseBlitzRankingAll");
				break;
			}
		}
	}
	
	/// <summary>
	/// Numbers the rows from the same offset as RequestStoryRanking. It then places the player's
	/// own entry at the row that carries their rank and removes one row with the player's uid. The
	/// result is stored in StoryModeRanking before the ranking panel opens.
	/// </summary>
	void ResponseStoryRanking(ZZWebRequest _req, ZZWebResponse _res)
	{
		if(_res.success)
		{			
			ACK_STAGE_PROGRESS packet = ZZJsonProtocol.ToObject<ACK_STAGE_PROGRESS>(_res._txt);

			int result = packet.result;
			switch(result)
			{
			case 200:
				int count = 0;
				
				// The null check guards the read of StageProgressMyInfo here; the numbering falls
				// back to 0 when the rank is 20 or below.
				if (ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.StageProgressMyInfo != null && ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.StageProgressMyInfo.ranking > 20)
				{
					count = ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.StageProgressMyInfo.ranking;
				}
				
                for (int i = 0; i < packet.players.Length; ++i)
                {
                    packet.players[i].ranking = count++;
                }
                
				List<PROGRESS_INFO> rankingPlayers = new List<PROGRESS_INFO>();
                rankingPlayers.AddRange(packet.players);
				
				PROGRESS_INFO player = ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.StageProgressMyInfo.player;
				
				int index = -1;
				
				// Finds the first row numbered with the player's rank. Example: rank 30 gives
				// offset 30, so row 0 is numbered 30 and index is 0; rank 15 gives offset 0, so
				// index is 15.
				for (int i = 0; i < rankingPlayers.Count; ++i)
				{
					if (rankingPlayers[i].ranking != ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.StageProgressMyInfo.ranking)
						continue;
					
					index = i;
					break;
				}
				
				if (index != -1)
					rankingPlayers.Insert(index, player);
				
				// FindIndex returns the first row with the player's uid. If no earlier server row
				// has that uid, the match is the entry just inserted, so the list ends as the
				// server sent it. If an earlier row has it, that row goes and the inserted entry
				// stays. With no insertion, the server's own row with that uid is removed.
				int myIndex = rankingPlayers.FindIndex(delegate(PROGRESS_INFO item)
				{
					return item.uid == ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.StageProgressMyInfo.player.uid;
				});
				
				if (myIndex != -1)
				{
					rankingPlayers.RemoveAt(myIndex);
				}
				
                ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.StoryModeRanking = rankingPlayers.ToArray();

				Hashtable param = new Hashtable();
				ZZScene.Instance.BroadCastViewMessage("HideStageMenu", param);
				ZZScene.Instance.BroadCastViewMessage("ShowStageRanking", param);
				ZZScene.Instance.BroadCastViewMessage("HideConnectionServer", param);
				
				Debug.Log("story ranking succeed");
				break;
			case 401:
				ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
				Debug.Log("story ranking failed");
				break;
			default:
				ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
				Debug.Log("unhandle ResponseStageComplete");
				break;
			}
		}
	}
	
	public void OnClickRankingClose(GameObject _obj)
	{
		Hashtable param = new Hashtable();
		ZZScene.Instance.BroadCastViewMessage("HideStageRanking", param);
		ZZScene.Instance.BroadCastViewMessage("ShowMenuButton", new Hashtable());
		
		ZZScene.Instance.BroadCastViewMessage("StageRankingClose", new Hashtable());
		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}
	
	/// <summary>
	/// Back returns to the stage menu instead of showing the menu button.
	/// </summary>
	public void OnClickRankingBack(GameObject _obj)
	{
		Hashtable param = new Hashtable();
		ZZScene.Instance.BroadCastViewMessage("HideStageRanking", param);
		ZZScene.Instance.BroadCastViewMessage("ShowStageMenu", param);
		
		ZZScene.Instance.BroadCastViewMessage("StageRankingBack", new Hashtable());
		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}

	public void OnClickReward(GameObject _obj)
	{
		Hashtable param = new Hashtable();
		ZZScene.Instance.BroadCastViewMessage("HideStageMenu", param);
		ZZScene.Instance.BroadCastViewMessage("ShowStageReward", param);
		
		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}
	
	public void OnClickRewardClose(GameObject _obj)
	{
		Hashtable param = new Hashtable();
		ZZScene.Instance.BroadCastViewMessage("HideStageReward", param);
		ZZScene.Instance.BroadCastViewMessage("ShowMenuButton", new Hashtable());
		
		ZZScene.Instance.BroadCastViewMessage("StageRewardClose", new Hashtable());
		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}
	
	public void OnClickRewardBack(GameObject _obj)
	{
		Hashtable param = new Hashtable();
		ZZScene.Instance.BroadCastViewMessage("HideStageReward", param);
		ZZScene.Instance.BroadCastViewMessage("ShowStageMenu", param);
		
		ZZScene.Instance.BroadCastViewMessage("StageRewardBack", new Hashtable());
		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}
	
	/// <summary>
	/// Opens the stage menu. Two tutorial stretches begin here: BlitzMenuClick moves to BlitzMenu,
	/// and BlitzCharacterCombineMenu moves to BlitzCharacterCombineEnter.
	/// </summary>
	public void OnClickButtonMenu(GameObject _obj)
	{
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		
		ZZScene.Instance.BroadCastViewMessage("HideMenuButton", new Hashtable());
		ZZScene.Instance.BroadCastViewMessage("ShowStageMenu", new Hashtable());

		ZZSoundManager.Instance.PlayEffect("4_ui_menu");

		if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("BlitzMenuClick"))
		{
			dpGame.CurrentTutorialSection = "BlitzMenu";
			dpGame.CurrentTutorialSectionCount = 1;
			ZZScene.Instance.BroadCastViewMessage("TutorialCleanUp", new Hashtable());
			StartCoroutine(StartTutorial(0.5f));
		}
		else if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("BlitzCharacterCombineMenu"))
		{
			dpGame.CurrentTutorialSection = "BlitzCharacterCombineEnter";
			dpGame.CurrentTutorialSectionCount = 1;
			ZZScene.Instance.BroadCastViewMessage("TutorialCleanUp", new Hashtable());
			StartCoroutine(StartTutorial(0.5f));
		}
	}
	
	public void OnClickMenuClose(GameObject _obj)
	{	
		Hashtable param = new Hashtable();
		ZZScene.Instance.BroadCastViewMessage("HideStageMenu", param);
		ZZScene.Instance.BroadCastViewMessage("ShowMenuButton", new Hashtable());
		
		ZZScene.Instance.BroadCastViewMessage("StageMenuClose", new Hashtable());
		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}
	
	/// <summary>
	/// Unlike OnClickMenuClose, this does not show the menu button.
	/// </summary>
	public void OnClickMenuBack(GameObject _obj)
	{
		Hashtable param = new Hashtable();
		ZZScene.Instance.BroadCastViewMessage("HideStageMenu", param);
		ZZScene.Instance.BroadCastViewMessage("StageMenuBack", new Hashtable());
		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}
	
	/// <summary>
	/// Plays the door-close view and loads ModeSelect after a 0.6 s delay, the same pairing the
	/// logout handler uses.
	/// </summary>
	public void OnClickChangeStageMode(GameObject _obj)
	{
		ZZScene.Instance.BroadCastViewMessage("ShowFaceDoorClose", new Hashtable());
		ZZScene.Instance.LoadSceneWithDelay("ModeSelect", 0.6f);
	}
	
	/// <summary>
	/// Levels TargetMenuPet up locally and adds its gold cost to accCharacterExp. The server hears
	/// about it later, in one REQ_CHARACTER_LEVEL_UP sent from OnCompleteHideCharacterMenu. When a
	/// level-up is not available, the gold-shop prompt appears only if gold is below GetRestExp.
	/// </summary>
	public void OnClickButtonPetLevelUp(GameObject _obj)
	{
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		ZZDP_Pet dpPet = dpGame.TargetMenuPet;
		
		if (!dpPet.IsLevelUpAvailable())
		{
			if (ZZGlobalSingletonData<ZZDP_Game>.Instance.Gold < dpPet.GetRestExp())
				ZZScene.Instance.BroadCastViewMessage("ShowGotoGoldShop", new Hashtable());
			
			return;
		}

		// The tutorial step levels the pet without adding to accCharacterExp, and
		// OnCompleteHideCharacterMenu sends nothing while the tutorial is unseen.
		if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("BlitzCharacterLevelUp"))
		{
			dpGame.CurrentTutorialSection = "BlitzCharacterEquip";
			dpGame.CurrentTutorialSectionCount = 1;
			ZZScene.Instance.BroadCastViewMessage("TutorialCleanUp", new Hashtable());
			ZZSoundManager.Instance.PlayEffect("10_ui_buy");
			ZZGlobalSingletonData<ZZDP_Game>.Instance.TargetMenuPet.ProcessGoldLevelUp();
			Hashtable param = new Hashtable();
			ZZScene.Instance.BroadCastViewMessage("ShowLevelUp", param);
			ZZScene.Instance.BroadCastViewMessage("UpdateTopUI", param);
			StartCoroutine(StartTutorial(0.2f));
		}
		else
		{
			// Example: clicks costing 300 and then 450 leave accCharacterExp at 750 for the
			// batched request.
			accCharacterExp += dpPet.GetRestExp();
			ZZGlobalSingletonData<ZZDP_Game>.Instance.TargetMenuPet.ProcessGoldLevelUp();
			
			Hashtable param = new Hashtable();
			ZZScene.Instance.BroadCastViewMessage("ShowLevelUp", param);
			ZZScene.Instance.BroadCastViewMessage("UpdateTopUI", param);
			
			ZZSoundManager.Instance.PlayEffect("10_ui_buy");
		}
	}

	/// <summary>
	/// Sends the batched level-up for TargetMenuPet, then the party change if the slots differ from
	/// the snapshot. Nothing is sent while the tutorial is unseen. The level-up request goes out
	/// even when accCharacterExp is 0.
	/// </summary>
	public void OnCompleteHideCharacterMenu()
	{
		if (!ZZGlobalSingletonData<ZZDP_Game>.Instance.SawTutorialBlitz)
			return;

		RequestPetLevelUp(ZZGlobalSingletonData<ZZDP_Game>.Instance.TargetMenuPet);
		RequestPartyChange();

	}

	/// <summary>
	/// Uses the same comparison and packet as OnClickPetListHide. The snapshot is cleared whether
	/// or not the request went out.
	/// </summary>
	void RequestPartyChange()
	{
		if (IsSamePrevEquipPets())
			return;

		if (ZZGlobalSingletonData<ZZDP_Game>.Instance.SawTutorialBlitz)
		{
			ZZDP_Pet[] equipPets = ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.EquipPets;
			REQ_PARTY_CHANGE packet = new REQ_PARTY_CHANGE();
			packet.uid = GameDefine.GetAID();
			packet.partyMembers = new int[] { equipPets[0].Uid, equipPets[1].Uid, equipPets[2].Uid };
			string json_str = ZZJsonProtocol.ToString(packet);
			ZZNetManager.instance.Request(json_str, packet.RestApiString(), ResponsePartyChange, 5, true);
			ZZScene.Instance.BroadCastViewMessage("ShowConnectionServer", new Hashtable());
		}

		prevEquipPets.Clear();
	}

	/// <summary>
	/// Sends the accumulated gold together with the pet's IDNumber and Uid. accCharacterExp is
	/// reset only when ResponsePetLevelUp gets a 200, so a failed request keeps the amount for the
	/// next send.
	/// </summary>
	void RequestPetLevelUp(ZZDP_Pet _dpPet)
	{
		int gold = accCharacterExp;

		REQ_CHARACTER_LEVEL_UP packet = new REQ_CHARACTER_LEVEL_UP();
		packet.uid = GameDefine.GetAID();
		packet.gold = gold;
		packet.id = _dpPet.IDNumber;
		packet.index = _dpPet.Uid;
		string json_str = ZZJsonProtocol.ToString(packet);
		ZZNetManager.instance.Request(json_str, packet.RestApiString(), ResponsePetLevelUp, 5, true);
		ZZScene.Instance.BroadCastViewMessage("ShowConnectionServer", new Hashtable());
	}

	void ResponsePetLevelUp(ZZWebRequest _req, ZZWebResponse _res)
	{
		if(_res.success)
		{			
			ACK_CHARACTER_LEVEL_UP packet = ZZJsonProtocol.ToObject<ACK_CHARACTER_LEVEL_UP>(_res._txt);

			int result = packet.result;
			switch(result)
			{
			case 200:
				accCharacterExp = 0;
				Debug.Log("lv : " + ZZGlobalSingletonData<ZZDP_Game>.Instance.TargetMenuPet.Level);

				Hashtable param = new Hashtable();
				ZZScene.Instance.BroadCastViewMessage("HideConnectionServer", new Hashtable());
				
				Debug.Log("level up succeed");
				break;
			case 401:
				ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
				
				Debug.Log("level up fail");
				break;
			default:
				ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
				
				Debug.Log("unhandle level up");
				break;
			}
		}
	}
	
	/// <summary>
	/// OK and Cancel both just hide the gold-shop prompt.
	/// </summary>
	public void OnClickGotoGoldShopOK(GameObject _obj)
	{
		ZZScene.Instance.BroadCastViewMessage("HideGotoGoldShop", new Hashtable());
	}
	
	public void OnClickGotoGoldShopCancel(GameObject _obj)
	{
		ZZScene.Instance.BroadCastViewMessage("HideGotoGoldShop", new Hashtable());
	}
	
	/// <summary>
	/// OK goes on to the cash shop through OnClickCashPlus.
	/// </summary>
	public void OnClickGotoCashShopOK(GameObject _obj)
	{
		ZZScene.Instance.BroadCastViewMessage("HideGotoCashShop", new Hashtable());
		OnClickCashPlus(_obj);
	}
	
	public void OnClickGotoCashShopCancel(GameObject _obj)
	{
		ZZScene.Instance.BroadCastViewMessage("HideGotoCashShop", new Hashtable());
	}

	public void OnClickPetTouch(GameObject _obj)
	{
		ZZScene.Instance.BroadCastViewMessage("ShowPetTouch", new Hashtable());
		
		// Random.Range with int bounds excludes the maximum, so rand is 1, 2 or 3, and the "00"
		// format makes the effect name end in 01, 02 or 03.
		int rand = UnityEngine.Random.Range(1, 4);
		ZZSoundManager.Instance.PlayEffect("13_ui_touch_" + rand.ToString("00"));
	}

    /// <summary>
    /// Sends REQ_TESTING_INFINITE_RESET. The response handler then returns to the Title scene.
    /// </summary>
    public void OnClickDataReset(GameObject _obj)
    {
        REQ_TESTING_INFINITE_RESET packet = new REQ_TESTING_INFINITE_RESET();
        packet.uid = GameDefine.GetAID();
        string json_str = ZZJsonProtocol.ToString(packet);
        ZZNetManager.instance.Request(json_str, packet.RestApiString(), ResponseDataReset, 5, true);

		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
    }
	
	void ResponseDataReset(ZZWebRequest _req, ZZWebResponse _res)
	{
		// Loads Title without checking _res.success or the result code.
		Application.LoadLevel("Title");
	}
    
    /// <summary>
    /// Waits, then calls StoreTutorialData on ZZDP_Game. OnClickChangeBlitzMode uses it with 2 s,
    /// the same delay as its scene-load branch.
    /// </summary>
    IEnumerator StoreTutorialDataWithDelay(float _delay)
	{
		yield return new WaitForSeconds(_delay);
		ZZGlobalSingletonData<ZZDP_Game>.Instance.StoreTutorialData();
	}

    /// <summary>
    /// At Stage10Cleared during the tutorial, it opens Blitz mode, sets TitleBlitz and stores the
    /// tutorial data after 2 s instead of loading a scene. Otherwise ModeSelect loads after 2 s.
    /// Both paths hide the menu button, show the loading view and stop the current theme's ambient
    /// effect.
    /// </summary>
    public void OnClickChangeBlitzMode(GameObject _obj)
    {
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("Stage10Cleared"))
		{
			ZZGlobalSingletonData<ZZDP_Game>.Instance.IsBlitzModeOpened = true;
			dpGame.CurrentTutorialSection = "TitleBlitz";
			dpGame.CurrentTutorialSectionCount = 1;
			ZZScene.Instance.BroadCastViewMessage("TutorialCleanUp", new Hashtable());
			StartCoroutine(StoreTutorialDataWithDelay(2));
		}
		else
		{
			ZZScene.Instance.LoadSceneWithDelay("ModeSelect", 2f);
		}
		ZZScene.Instance.BroadCastViewMessage("HideMenuButton", new Hashtable());
		ZZScene.Instance.BroadCastViewMessage("ShowLoadingOpen", new Hashtable());

		ZZSoundManager.Instance.PlayEffect("4_ui_menu", true);
		ZZSoundManager.Instance.StopEffect("theme_env_" + dpGame.CurrentThemeIndex);
	}

	/// <summary>
	/// Opens the gacha menu when Blitz mode is open and stops the theme's ambient effect, which
	/// OnClickCharacterGachaClose restarts in stage mode. Two tutorial steps start here, each
	/// enabling the tutorial mask and using a longer 1.8 s delay.
	/// </summary>
	public void OnClickCharacterGacha()
    {
		if (!ZZGlobalSingletonData<ZZDP_Game>.Instance.IsBlitzModeOpened)
			return;

		Hashtable param = new Hashtable();
		ZZScene.Instance.BroadCastViewMessage("HideStageMenu", param);
		ZZScene.Instance.BroadCastViewMessage("ShowGachaMenu", param);
		
		ZZSoundManager.Instance.PlayEffect("3_ui_stone", true);

		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		ZZSoundManager.Instance.StopEffect("theme_env_" + dpGame.CurrentThemeIndex);
		if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("BlitzMenu"))
		{
			dpGame.CurrentTutorialSection = "BlitzGacha";
			dpGame.CurrentTutorialSectionCount = 1;
			ZZScene.Instance.BroadCastViewMessage("TutorialCleanUp", new Hashtable());
			ZZScene.Instance.BroadCastViewMessage("EnableTutorialMask", new Hashtable());
			StartCoroutine(StartTutorial(1.8f));
		}
		else if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("BlitzCharacterCombineEnter"))
		{
			dpGame.CurrentTutorialSection = "BlitzCharacterCombine";
			dpGame.CurrentTutorialSectionCount = 1;
			ZZScene.Instance.BroadCastViewMessage("TutorialCleanUp", new Hashtable());
			ZZScene.Instance.BroadCastViewMessage("EnableTutorialMask", new Hashtable());
			StartCoroutine(StartTutorial(1.8f));
		}
	}
	
	public void OnClickCharacterGachaClose(GameObject _obj)
	{
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		// While the tutorial is unseen, the menu closes only at BlitzGachaClose or
		// BlitzCharacterCombineMenuClose. Once the tutorial has been seen, this test is false and
		// the menu always closes.
		if (!dpGame.SawTutorialBlitz 
			&& !dpGame.CurrentTutorialSection.Equals("BlitzGachaClose")
			&& !dpGame.CurrentTutorialSection.Equals("BlitzCharacterCombineMenuClose"))
			return;

		Hashtable param = new Hashtable();
		ZZScene.Instance.BroadCastViewMessage("HideGachaMenu", param);
		ZZScene.Instance.BroadCastViewMessage("ShowMenuButton", new Hashtable());
		ZZScene.Instance.BroadCastViewMessage("HideCombineSlots", param);
		
		ZZSoundManager.Instance.PlayEffect("3_ui_stone");

		// Restarts the ambient effect stopped by OnClickCharacterGacha, but only in stage mode.
		if (ZZGlobalSingletonData<ZZDP_Game>.Instance.IsStageMode)
		{
			ZZSoundManager.Instance.PlayEffect("theme_env_" + dpGame.CurrentThemeIndex, true, true);
		}

		if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("BlitzGachaClose"))
		{
			dpGame.CurrentTutorialSection = "BlitzCharacterMenuEnter";
			dpGame.CurrentTutorialSectionCount = 1;
			ZZScene.Instance.BroadCastViewMessage("TutorialCleanUp", new Hashtable());
			StartCoroutine(StartTutorial(0.2f));
		}
		else if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("BlitzCharacterCombineMenuClose"))
		{
			dpGame.CurrentTutorialSection = "BlitzEnd";
			dpGame.CurrentTutorialSectionCount = 1;
			ZZScene.Instance.BroadCastViewMessage("TutorialCleanUp", new Hashtable());
			StartCoroutine(StartTutorial(0.2f));
		}
	}
	
	/// <summary>
	/// Checks gold against GameDefine.ConsumeGachaGold and checks for inventory space before
	/// requesting. The gold is deducted locally only when the response reports 200.
	/// </summary>
	public void OnClickGoldGacha(GameObject _obj)
    {
        if (ZZGlobalSingletonData<ZZDP_Game>.Instance.Gold < GameDefine.ConsumeGachaGold)
		{
			ZZScene.Instance.BroadCastViewMessage("ShowGotoGoldShop", new Hashtable());
			return;
		}

		if (ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.CurrentInventoryCount <= ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.HasPets.Count)
		{
			ZZScene.Instance.BroadCastViewMessage("ShowExpendInventory", new Hashtable());
			return;
		}
		
		REQ_GACHA_GOLD packet = new REQ_GACHA_GOLD();
        packet.uid = GameDefine.GetAID();
        string json_str = ZZJsonProtocol.ToString(packet);
        ZZNetManager.instance.Request(json_str, packet.RestApiString(), ResponseGoldGacha, 5, true);
	}

	/// <summary>
	/// Deducts the fixed cost and adds the server's character through AddPetDataFromServer. It
	/// passes the character's Name and Rare to the top bar and the result view, and the light
	/// effect plays 0.5 s later.
	/// </summary>
	void ResponseGoldGacha(ZZWebRequest _req, ZZWebResponse _res)
	{
		if(_res.success)
		{			
			ACK_GACHA_GOLD packet = ZZJsonProtocol.ToObject<ACK_GACHA_GOLD>(_res._txt);

			int result = packet.result;
			switch(result)
			{
			case 200:
				ZZGlobalSingletonData<ZZDP_Game>.Instance.Gold -= GameDefine.ConsumeGachaGold;
				ZZDP_Pet dpGachaData = ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.AddPetDataFromServer(packet.character);
				
				Hashtable param = new Hashtable();
				param.Add("gachaChrRes", dpGachaData.Name);
				param.Add("gachaChrGrade", dpGachaData.Rare);

				ZZScene.Instance.BroadCastViewMessage("UpdateTopUI", param);
				ZZScene.Instance.BroadCastViewMessage("ShowGoldGacha", param);

				StartCoroutine(ZZSoundManager.Instance.PlayEffectWithDelay("52_ui_light", 0.5f));
				
				Debug.Log("gacha sÔøºucceed");
				break;
			case 401:
				ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
				
				Debug.Log("gacha fail");
				break;
			default:
				ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
				Debug.Log("unhandle gacha");
				break;
			}
		}
	}

	/// <summary>
	/// Same checks as the gold pull, using ConsumeMultiGachaCash and cash, with the same one-slot
	/// inventory test.
	/// </summary>
	public void OnClickMultiCashGacha(GameObject _obj)
    {
		if (ZZGlobalSingletonData<ZZDP_Game>.Instance.Cash < GameDefine.ConsumeMultiGachaCash)
		{
			ZZScene.Instance.BroadCastViewMessage("ShowGotoCashShop", new Hashtable());
			return;
		}
		
		if (ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.CurrentInventoryCount <= ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.HasPets.Count)
		{
			ZZScene.Instance.BroadCastViewMessage("ShowExpendInventory", new Hashtable());
			return;
		}

		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
        
		REQ_GACHA_CASH_10 packet = new REQ_GACHA_CASH_10();
        packet.uid = GameDefine.GetAID();
        string json_str = ZZJsonProtocol.ToString(packet);
        ZZNetManager.instance.Request(json_str, packet.RestApiString(), ResponseMultiCashGacha, 5, true);
	}
	
	/// <summary>
	/// Keeps the packet in MultiGacha for OnClickMultiGachaResult, deducts the cost and adds each
	/// returned character in order. The views receive the added pets under "gatchaChrs".
	/// </summary>
	void ResponseMultiCashGacha(ZZWebRequest _req, ZZWebResponse _res)
	{
		if(_res.success)
		{			
			ACK_GACHA_CASH_10 packet = ZZJsonProtocol.ToObject<ACK_GACHA_CASH_10>(_res._txt);

			int result = packet.result;
			switch(result)
			{
			case 200:
				ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.MultiGacha = packet;
				ZZGlobalSingletonData<ZZDP_Game>.Instance.Cash -= GameDefine.ConsumeMultiGachaCash;
				
				Hashtable param = new Hashtable();
				List<ZZDP_Pet> gachaChrs = new List<ZZDP_Pet>();
				// The list goes into param before it is filled. Both refer to the same object, so
				// the broadcasts below carry the filled list.
				param.Add("gatchaChrs", gachaChrs);
				
				for(int i = 0; i < packet.characters.Length; ++i)
				{
					ZZDP_Pet addCharacter = ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.AddPetDataFromServer(packet.characters[i]);
					gachaChrs.Add(addCharacter);
				}
				
				ZZScene.Instance.BroadCastViewMessage("UpdateTopUI", param);
				ZZScene.Instance.BroadCastViewMessage("ShowMultiCashGacha", param);
				
				StartCoroutine(ZZSoundManager.Instance.PlayEffectWithDelay("52_ui_light", 0.5f));
				
				Debug.Log("gacha succeed");
				break;
			case 401:
				ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
				
				Debug.Log("gacha fail");
				break;
			default:
				ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
				Debug.Log("unhandle gacha");
				break;
			}
		}
	}

	/// <summary>
	/// Shows the multi-pull one pet per click by indexing the tail of HasPets, which relies on the
	/// pulled pets being its last entries in pull order. Example: with 10 pulled and 50 pets in
	/// total, index 0 shows HasPets[40] and index 9 shows HasPets[49]; the 11th click closes the
	/// result and resets the index.
	/// </summary>
	public void OnClickMultiGachaResult(GameObject _obj)
	{
		ACK_GACHA_CASH_10 packet = ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.MultiGacha;

		if (multiGachaResultIndex < packet.characters.Length)
		{
			ZZGlobalSingletonData<ZZDP_Game>.Instance.TargetMenuPet = ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.HasPets[ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.HasPets.Count - (packet.characters.Length - multiGachaResultIndex)];
			ZZScene.Instance.BroadCastViewMessage("ShowPetPanelMultiGacha", new Hashtable());

			++multiGachaResultIndex;
			
			ZZSoundManager.Instance.PlayEffect("3_ui_stone");
		}
		else
		{
			OnClickGachaResultClose(_obj);
			multiGachaResultIndex = 0;
		}
	}

    /// <summary>
    /// At the BlitzGacha tutorial step, it shows a fixed result with no request and no cost, and
    /// advances to BlitzNewCharacter. Otherwise it checks cash and inventory space and requests a
    /// single cash pull.
    /// </summary>
    public void OnClickCashGacha(GameObject _obj)
    {
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("BlitzGacha"))
		{
			dpGame.CurrentTutorialSection = "BlitzNewCharacter";
			dpGame.CurrentTutorialSectionCount = 1;
			ZZScene.Instance.BroadCastViewMessage("TutorialCleanUp", new Hashtable());

			Hashtable param = new Hashtable();
			param.Add("gachaChrRes", "Bingbing_R3");
			param.Add("gachaChrGrade", 3);
			
			dpGame.TargetMenuPet = new ZZDP_Pet("Bingbing_R3");
			ZZScene.Instance.BroadCastViewMessage("ShowCashGacha", param);
			
			StartCoroutine(ZZSoundManager.Instance.PlayEffectWithDelay("52_ui_light", 0.5f, false, false, 1f));
			return;
		}
		
        if (ZZGlobalSingletonData<ZZDP_Game>.Instance.Cash < GameDefine.ConsumeGachaCash)
		{
			ZZScene.Instance.BroadCastViewMessage("ShowGotoCashShop", new Hashtable());
			return;
		}
		
		if (ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.CurrentInventoryCount <= ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.HasPets.Count)
		{
			ZZScene.Instance.BroadCastViewMessage("ShowExpendInventory", new Hashtable());
			return;
		}
		
		REQ_GACHA_CASH packet = new REQ_GACHA_CASH();
        packet.uid = GameDefine.GetAID();
        string json_str = ZZJsonProtocol.ToString(packet);
        ZZNetManager.instance.Request(json_str, packet.RestApiString(), ResponseCashGacha, 5, true);
	}
	
	/// <summary>
	/// Same handling as ResponseGoldGacha, but deducts ConsumeGachaCash from cash.
	/// </summary>
	void ResponseCashGacha(ZZWebRequest _req, ZZWebResponse _res)
	{
		if(_res.success)
		{			
			ACK_GACHA_CASH packet = ZZJsonProtocol.ToObject<ACK_GACHA_CASH>(_res._txt);
			
			int result = packet.result;
			switch(result)
			{
			case 200:
				ZZGlobalSingletonData<ZZDP_Game>.Instance.Cash -= GameDefine.ConsumeGachaCash;
				ZZDP_Pet dpGachaData = ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.AddPetDataFromServer(packet.character);

				Hashtable param = new Hashtable();
				param.Add("gachaChrRes", dpGachaData.Name);
				param.Add("gachaChrGrade", dpGachaData.Rare);
				
				ZZScene.Instance.BroadCastViewMessage("UpdateTopUI", param);
				ZZScene.Instance.BroadCastViewMessage("ShowCashGacha", param);
				
				StartCoroutine(ZZSoundManager.Instance.PlayEffectWithDelay("52_ui_light", 0.5f));
				
				Debug.Log("gacha succeed");
				break;
			case 401:
				ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
				
				Debug.Log("gacha fail");
				break;
			default:
				ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
				Debug.Log("unhandle gacha");
				break;
			}
		}
	}
	
	/// <summary>
	/// Opens the combine selection with nothing selected. Both the index list and the shared pet
	/// list are cleared before the slots are shown.
	/// </summary>
	public void OnClickCharaGacha(GameObject _obj)
    {
		selectedCharaGachaList.Clear();
		
		ZZGlobalSingletonData<ZZDP_Game>.Instance.SelectedCharaGachaDPPetList.Clear();
		ZZScene.Instance.BroadCastViewMessage("ShowCharaGachaSelectCharacter", new Hashtable());
		
		Hashtable param = new Hashtable();
		param.Add("selectedPets", selectedCharaGachaList);
		ZZScene.Instance.BroadCastViewMessage("ShowCombineSlots", param);

		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("BlitzCharacterCombine"))
		{
			dpGame.CurrentTutorialSection = "BlitzCharacterCombineSelect1";
			dpGame.CurrentTutorialSectionCount = 1;
			ZZScene.Instance.BroadCastViewMessage("TutorialCleanUp", new Hashtable());
			StartCoroutine(StartTutorial(0.2f));
		}
	}

	/// <summary>
	/// Cancels the combine selection, clearing both lists and hiding the selection view, the
	/// combine slots and the pet slot.
	/// </summary>
	public void OnClickCharaGachaSelectHide(GameObject _obj)
    {
		selectedCharaGachaList.Clear();
		ZZGlobalSingletonData<ZZDP_Game>.Instance.SelectedCharaGachaDPPetList.Clear();

		ZZScene.Instance.BroadCastViewMessage("HideCharaGachaSelectCharacter", new Hashtable());
		ZZScene.Instance.BroadCastViewMessage("HideCombineSlots", new Hashtable());
		ZZScene.Instance.BroadCastViewMessage("HidePetSlot", new Hashtable());
		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}

	/// <summary>
	/// Toggles a HasPets entry in the combine selection. A pet that is the same object as an
	/// EquipPets entry is refused, a fourth pick is ignored, and picking a selected pet again
	/// removes it from both lists. Example: picks 4, 5 and 6 fill the three slots; picking 7 then
	/// does nothing until one is removed.
	/// </summary>
	public void OnClickCharaGachaSelect(int _index)
    {
		if (_index == -1)
			return;

		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		ZZDP_Player dpPlayer = dpGame.Player;
		
		foreach (ZZDP_Pet equipPet in dpPlayer.EquipPets)
		{
			if (equipPet == dpPlayer.HasPets[_index])
				return;
		}
			
		if (!selectedCharaGachaList.Contains(_index))
		{
			if (selectedCharaGachaList.Count >= 3)
				return;
			
			selectedCharaGachaList.Add(_index);
			dpGame.SelectedCharaGachaDPPetList.Add(dpPlayer.HasPets[_index]);
			
			// During the tutorial the per-pet highlight message is not sent, but the slots still
			// update.
			if (dpGame.SawTutorialBlitz)
				ZZScene.Instance.BroadCastViewMessage("ShowSelectedCharaGachaCharacter", _index);
			
			Hashtable param = new Hashtable();
			param.Add("selectedPets", selectedCharaGachaList);
			ZZScene.Instance.BroadCastViewMessage("UpdateCombineSlots", param);
		}
		else
		{
			selectedCharaGachaList.Remove(_index);
			dpGame.SelectedCharaGachaDPPetList.Remove(dpPlayer.HasPets[_index]);
			
			ZZScene.Instance.BroadCastViewMessage("HideSelectedCharaGachaCharacter", _index);

			Hashtable param = new Hashtable();
			param.Add("selectedPets", selectedCharaGachaList);
			ZZScene.Instance.BroadCastViewMessage("UpdateCombineSlots", param);
		}
	}
	
	/// <summary>
	/// Empties both combine selection lists and tells the combine slots and the pet list views to
	/// reset.
	/// </summary>
	void ResetCombineSelect()
	{
		selectedCharaGachaList.Clear();
		ZZGlobalSingletonData<ZZDP_Game>.Instance.SelectedCharaGachaDPPetList.Clear();
		
		Hashtable param = new Hashtable();
		param.Add("selectedPets", selectedCharaGachaList);
		ZZScene.Instance.BroadCastViewMessage("UpdateCombineSlots", param);
		ZZScene.Instance.BroadCastViewMessage("ResetPetListSelectData", param);
	}

	/// <summary>
	/// Tutorial wrappers for HasPets positions 4, 5 and 6. Each selects its pet and, when the
	/// matching CombineSelect step is current, advances to the next step; the third leads to
	/// BlitzCharacterCombineConfirm.
	/// </summary>
	public void OnClickPetPortraitIconFifthCharacter()
	{
		OnClickCharaGachaSelect(4);
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("BlitzCharacterCombineSelect1"))
		{
			dpGame.CurrentTutorialSection = "BlitzCharacterCombineSelect2";
			dpGame.CurrentTutorialSectionCount = 1;
			ZZScene.Instance.BroadCastViewMessage("TutorialCleanUp", new Hashtable());
			StartCoroutine(StartTutorial(0.2f));
		}
	}

	public void OnClickPetPortraitIconSixthCharacter()
	{
		OnClickCharaGachaSelect(5);
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("BlitzCharacterCombineSelect2"))
		{
			dpGame.CurrentTutorialSection = "BlitzCharacterCombineSelect3";
			dpGame.CurrentTutorialSectionCount = 1;
			ZZScene.Instance.BroadCastViewMessage("TutorialCleanUp", new Hashtable());
			StartCoroutine(StartTutorial(0.2f));
		}
	}

	public void OnClickPetPortraitIconSeventhCharacter()
	{
		OnClickCharaGachaSelect(6);
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("BlitzCharacterCombineSelect3"))
		{
			dpGame.CurrentTutorialSection = "BlitzCharacterCombineConfirm";
			dpGame.CurrentTutorialSectionCount = 1;
			ZZScene.Instance.BroadCastViewMessage("TutorialCleanUp", new Hashtable());
			StartCoroutine(StartTutorial(0.2f));
		}
	}

	/// <summary>
	/// At BlitzCharacterCombineConfirm the result is built locally with a fixed pet, and no pets
	/// are used up. Otherwise the selected pets' Uids are sent as offerings, and ResponseCharaGacha
	/// removes those pets from HasPets.
	/// </summary>
	public void OnClickGachaCombine(GameObject _obj)
	{
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("BlitzCharacterCombineConfirm"))
		{
			dpGame.CurrentTutorialSection = "BlitzCharacterCombineSuccess";
			dpGame.CurrentTutorialSectionCount = 1;
			ZZScene.Instance.BroadCastViewMessage("TutorialCleanUp", new Hashtable());

			ZZScene.Instance.BroadCastViewMessage("HideCharaGachaSelectCharacter", new Hashtable());
			
			Hashtable param = new Hashtable();
			param.Add("gachaChrRes", "Soul1_E_R2");
			param.Add("gachaChrGrade", 2);
			param.Add("selectedGachaChara", ZZGlobalSingletonData<ZZDP_Game>.Instance.SelectedCharaGachaDPPetList);

			dpGame.TargetMenuPet = new ZZDP_Pet("Soul1_E_R2");
			ZZScene.Instance.BroadCastViewMessage("UpdateTopUI", param);
			ZZScene.Instance.BroadCastViewMessage("ShowCharaGacha", param);
		
			// The selection is cleared right after the broadcasts, so param's "selectedGachaChara"
			// entry now refers to the emptied list.
			ZZGlobalSingletonData<ZZDP_Game>.Instance.SelectedCharaGachaDPPetList.Clear();
			selectedCharaGachaList.Clear();
		
			param.Add("selectedPets", selectedCharaGachaList);
			ZZScene.Instance.BroadCastViewMessage("UpdateCombineSlots", param);
			ZZScene.Instance.BroadCastViewMessage("HideCombineSlots", param);
			ZZScene.Instance.BroadCastViewMessage("HidePetSlot", new Hashtable());
		}
		else
		{
			REQ_GACHA_CHARACTER packet = new REQ_GACHA_CHARACTER();
			packet.uid = GameDefine.GetAID();
			// The array is sized by the index list but filled from SelectedCharaGachaDPPetList, so
			// the two must hold the same number of entries in the same order.
			// OnClickCharaGachaSelect and ResetCombineSelect change them together.
			packet.offering = new int[selectedCharaGachaList.Count];
						
			for (int i = 0; i < selectedCharaGachaList.Count; ++i)
			{
				packet.offering[i] = ZZGlobalSingletonData<ZZDP_Game>.Instance.SelectedCharaGachaDPPetList[i].Uid;
			}
			
			string json_str = ZZJsonProtocol.ToString(packet);
			ZZNetManager.instance.Request(json_str, packet.RestApiString(), ResponseCharaGacha, 5, true);
			
			ZZScene.Instance.BroadCastViewMessage("HideCharaGachaSelectCharacter", new Hashtable());
			ZZScene.Instance.BroadCastViewMessage("HidePetSlot", new Hashtable());
		}
	}
	
	/// <summary>
	/// Adds the new pet and shows the result with the offered pets. It then removes each offered
	/// pet from HasPets by reference and clears both selection lists. Removing pets shifts HasPets
	/// positions, and the index list is cleared in the same step.
	/// </summary>
	void ResponseCharaGacha(ZZWebRequest _req, ZZWebResponse _res)
	{
		if(_res.success)
		{			
			ACK_GACHA_CHARACTER packet = ZZJsonProtocol.ToObject<ACK_GACHA_CHARACTER>(_res._txt);
			
			int result = packet.result;
			switch(result)
			{
			case 200:
				ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
				
				ZZDP_Pet dpGachaData = dpGame.Player.AddPetDataFromServer(packet.character);
				
				Hashtable param = new Hashtable();
				param.Add("gachaChrRes", dpGachaData.Name);
				param.Add("gachaChrGrade", dpGachaData.Rare);
				param.Add("selectedGachaChara", dpGame.SelectedCharaGachaDPPetList);
				
				ZZScene.Instance.BroadCastViewMessage("UpdateTopUI", param);
				ZZScene.Instance.BroadCastViewMessage("ShowCharaGacha", param);
				
				for (int i = 0; i < dpGame.SelectedCharaGachaDPPetList.Count; ++i)
				{
					ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.HasPets.Remove(dpGame.SelectedCharaGachaDPPetList[i]);
				}
				
				dpGame.SelectedCharaGachaDPPetList.Clear();
				
				selectedCharaGachaList.Clear();

				param.Add("selectedPets", selectedCharaGachaList);
				ZZScene.Instance.BroadCastViewMessage("UpdateCombineSlots", param);
				ZZScene.Instance.BroadCastViewMessage("HideCombineSlots", param);
				ZZScene.Instance.BroadCastViewMessage("HidePetSlot", param);
				
				StartCoroutine(ZZSoundManager.Instance.PlayEffectWithDelay("52_ui_light", 0.5f));
				
				Debug.Log("gacha sÔøºucceed");
				break;
			case 401:
				ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
				
				Debug.Log("gacha fail");
				break;
			default:
				ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
				Debug.Log("unhandle gacha");
				break;
			}
		}
	}
	
	public void OnClickGachaNextSequence(GameObject _obj)
	{
		ZZScene.Instance.BroadCastViewMessage("ShowGachaNextSequence", new Hashtable());
	}
	
	/// <summary>
	/// Picks the pet to show: a fixed tutorial pet for BlitzNewCharacter or
	/// BlitzCharacterCombineSuccess, and otherwise the last HasPets entry, taken as the newest pet.
	/// </summary>
	public void OnClickGachaResult(GameObject _obj)
    {
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection == "BlitzNewCharacter")
		{
			dpGame.TargetMenuPet = new ZZDP_Pet("Bingbing_R3");
		}
		else if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection == "BlitzCharacterCombineSuccess")
		{
			dpGame.TargetMenuPet = new ZZDP_Pet("Soul1_E_R2");
		}
		else
		{
			dpGame.TargetMenuPet = dpGame.Player.HasPets[dpGame.Player.HasPets.Count - 1];
		}
		
		ZZScene.Instance.BroadCastViewMessage("ShowPetPanelGacha", new Hashtable());

		// StartTutorial is scheduled without changing the section; the section moves on in
		// OnClickGachaResultClose.
		if (!dpGame.SawTutorialBlitz)
		{
			StartCoroutine(StartTutorial(0.6f));
		}
	}
	
	/// <summary>
	/// Closes through OnClickCharacterClose, then hides the result panel. The tutorial goes from
	/// BlitzNewCharacter to BlitzGachaClose, or from BlitzCharacterCombineSuccess to
	/// BlitzCharacterCombineMenuClose.
	/// </summary>
	public void OnClickGachaResultClose(GameObject _obj)
	{
		// OnClickCharacterClose tests only its own section, BlitzCharacterMenuClose, which neither
		// of the two sections tested below matches.
		OnClickCharacterClose(_obj);
		
		ZZScene.Instance.BroadCastViewMessage("HideGachaResultPanel", new Hashtable());
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		
		if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("BlitzNewCharacter"))
		{
			dpGame.CurrentTutorialSection = "BlitzGachaClose";
			dpGame.CurrentTutorialSectionCount = 1;
			ZZScene.Instance.BroadCastViewMessage("TutorialCleanUp", new Hashtable());
			StartCoroutine(StartTutorial(0.2f));
		}
		else if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("BlitzCharacterCombineSuccess"))
		{
			dpGame.CurrentTutorialSection = "BlitzCharacterCombineMenuClose";
			dpGame.CurrentTutorialSectionCount = 1;
			ZZScene.Instance.BroadCastViewMessage("TutorialCleanUp", new Hashtable());
			StartCoroutine(StartTutorial(0.2f));
		}
	}
	
	/// <summary>
	/// Each call goes through OnClickMultiGachaResult, which shows the next pulled pet or, after
	/// the last one, closes the result and resets the index.
	/// </summary>
	public void OnClickMultiGachaClose(GameObject _obj)
	{
		ZZScene.Instance.BroadCastViewMessage("DisablePetListPanel", new Hashtable());
		OnClickMultiGachaResult(_obj);
    }

	public void OnClickPetEquipmentSecondCharacter()
	{
		OnClickPetEquipment(1);
	}

    /// <summary>
    /// Puts TargetMenuPet into slot _index; if a pet with the same IDNumber is already equipped,
    /// the two slots swap. Example: with slots [A, B, C], target B and _index 0, findIndex is 1, so
    /// the slots become [B, A, C]. A target that is not equipped simply replaces the pet in slot 0.
    /// </summary>
    public void OnClickPetEquipment(int _index)
    {
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		
		int findIndex = -1;
		
		// Matches by IDNumber, not Uid, and keeps the last matching slot. Null slots are skipped.
		for (int i = 0; i < dpGame.Player.EquipPets.Length; ++i)
		{
			if (dpGame.Player.EquipPets[i] == null)
				continue;
			
			if (dpGame.TargetMenuPet.IDNumber == dpGame.Player.EquipPets[i].IDNumber)
			{
				findIndex = i;
			}
		}
		
		// If the target already sits in slot _index, findIndex equals _index and the swap leaves
		// the slots as they were.
		if (findIndex != -1)
		{
			ZZDP_Pet currentPet = dpGame.Player.EquipPets[_index];

			dpGame.Player.EquipPets[_index] = dpGame.TargetMenuPet;
			dpGame.Player.EquipPets[findIndex] = currentPet;
		}
		else
		{
			dpGame.Player.EquipPets[_index] = dpGame.TargetMenuPet;
		}

		Hashtable param = new Hashtable();
		ZZScene.Instance.BroadCastViewMessage("UpdatePetSlots", param);
		ZZScene.Instance.BroadCastViewMessage("ShowPetEquipmentSlots", param);
		
		ZZSoundManager.Instance.PlayEffect("12_ui_equip");

		if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("BlitzCharacterEquip"))
		{
			dpGame.CurrentTutorialSection = "BlitzCharacterMenuClose";
			dpGame.CurrentTutorialSectionCount = 1;
			ZZScene.Instance.BroadCastViewMessage("TutorialCleanUp", new Hashtable());
			StartCoroutine(StartTutorial(0.2f));
		}
	}

	/// <summary>
	/// Starts an evolution selection with TargetMenuPet as entry 0. It clears the shared
	/// SelectedCharaGachaDPPetList, which then collects the offerings picked next.
	/// </summary>
	public void OnClickButtonPetEvolution(GameObject _obj)
	{
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		
		selectedEvolutionPets.Clear();
		dpGame.SelectedCharaGachaDPPetList.Clear();
		
		Hashtable param = new Hashtable();
		
		// param is empty for the list panel and gains selectedPets only for the slot and panel
		// messages that follow.
		ZZScene.Instance.BroadCastViewMessage("ShowEvolutionPetListPanel", param);
		
		selectedEvolutionPets.Add(dpGame.TargetMenuPet);
		param.Add("selectedPets", selectedEvolutionPets);
		
		ZZScene.Instance.BroadCastViewMessage("ShowEvolutionSlots", param);
		ZZScene.Instance.BroadCastViewMessage("HidePetPanel", param);
	}
	
	/// <summary>
	/// Toggles an offering by HasPets position; the target itself and equipped pets are ignored.
	/// OnClickEvolutionConfirm reads entries 1 and 2, so at least two offerings must be picked
	/// before confirming.
	/// </summary>
	public void OnClickEvolutionPetPortraitIcon(int _index)
    {
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		ZZDP_Player dpPlayer = dpGame.Player;
		
		ZZDP_Pet dpSelectPet = dpPlayer.HasPets[_index];
		ZZDP_Pet dpTargetPet = dpGame.TargetMenuPet;
		
		if (dpSelectPet == dpTargetPet)
			return;
		
		foreach (ZZDP_Pet equipPet in ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.EquipPets)
		{
			if (equipPet == dpSelectPet)
				return;
		}
		
		if (!selectedEvolutionPets.Contains(dpSelectPet))
		{
			Hashtable param = new Hashtable();
		
			selectedEvolutionPets.Add(dpSelectPet);
			ZZGlobalSingletonData<ZZDP_Game>.Instance.SelectedCharaGachaDPPetList.Add(dpSelectPet);
			// selectCount is 0 for the first offering, because the target occupies entry 0.
			param.Add("selectCount", selectedEvolutionPets.Count - 1);
			param.Add("petIndex", _index);
			
			ZZScene.Instance.BroadCastViewMessage("ShowSelectedCharaEvolutionCharacter", param);
			
			param.Add("selectedPets", selectedEvolutionPets);
			ZZScene.Instance.BroadCastViewMessage("UpdateEvolutionSlots", param);
		}
		else
		{		
			selectedEvolutionPets.Remove(dpSelectPet);
			ZZGlobalSingletonData<ZZDP_Game>.Instance.SelectedCharaGachaDPPetList.Remove(dpSelectPet);
			ZZScene.Instance.BroadCastViewMessage("HideSelectedCharaGachaCharacter", _index);
			
			Hashtable param = new Hashtable();
			param.Add("selectedPets", selectedEvolutionPets);
			ZZScene.Instance.BroadCastViewMessage("UpdateEvolutionSlots", param);
		}
	}
	
	void ResetEvolutionSelect()
	{
		selectedEvolutionPets.Clear();
		ZZGlobalSingletonData<ZZDP_Game>.Instance.SelectedCharaGachaDPPetList.Clear();
		
		Hashtable param = new Hashtable();
		param.Add("selectedPets", selectedEvolutionPets);
		ZZScene.Instance.BroadCastViewMessage("UpdateEvolutionSlots", param);
		ZZScene.Instance.BroadCastViewMessage("ResetPetListSelectData", param);
	}
	
	/// <summary>
	/// Sends the target's Uid and the Uids of the first two offerings, so selectedEvolutionPets
	/// needs at least three entries here. The pet list is hidden at once, while the overlay waits
	/// for the response.
	/// </summary>
	public void OnClickEvolutionConfirm(GameObject _obj)
	{	
		REQ_CHARACTER_EVOLUTION packet = new REQ_CHARACTER_EVOLUTION();
		packet.uid = GameDefine.GetAID();
		packet.offeringChara1 = selectedEvolutionPets[1].Uid;
		packet.offeringChara2 = selectedEvolutionPets[2].Uid;
		packet.evolutionChara = ZZGlobalSingletonData<ZZDP_Game>.Instance.TargetMenuPet.Uid;
		string json_str = ZZJsonProtocol.ToString(packet);
		ZZNetManager.instance.Request(json_str, packet.RestApiString(), ResponseCharaEvolution, 5, true);
		ZZScene.Instance.BroadCastViewMessage("ShowConnectionServer", new Hashtable());
		
		ZZScene.Instance.BroadCastViewMessage("HidePetListPanel", new Hashtable());
	}
	
	/// <summary>
	/// Adds the evolved pet and drops the old target and the first two offerings from HasPets. It
	/// then makes the new pet the target, clears the selection and puts the new object into any
	/// equipped slot with a matching Uid.
	/// </summary>
	void ResponseCharaEvolution(ZZWebRequest _req, ZZWebResponse _res)
	{
		if(_res.success)
		{			
			ACK_CHARACTER_EVOLUTION packet = ZZJsonProtocol.ToObject<ACK_CHARACTER_EVOLUTION>(_res._txt);

			int result = packet.result;
			switch(result)
			{
			case 200:
				ZZDP_Pet currentTargetPet = ZZGlobalSingletonData<ZZDP_Game>.Instance.TargetMenuPet;
				ZZDP_Pet newTargetPet = ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.AddPetDataFromServer(packet.character);
				ZZDP_Player dpPlayer = ZZGlobalSingletonData<ZZDP_Game>.Instance.Player;
				dpPlayer.HasPets.Remove(currentTargetPet);

				for (int i = 0; i < selectedEvolutionPets.Count && i < 3; ++i)	// the target and the two offerings sent
				{
					dpPlayer.HasPets.Remove(selectedEvolutionPets[i]);
				}
				
				ZZGlobalSingletonData<ZZDP_Game>.Instance.TargetMenuPet = newTargetPet;

				selectedEvolutionPets.Clear();
				
				ResetEvolutionSelect();
				
				// The loop checks every slot except the last one, and replaces a slot when its Uid
				// equals the new pet's Uid.
				for (int i = 0; i < dpPlayer.EquipPets.Length - 1; ++i)
				{
					if (dpPlayer.EquipPets[i].Uid == newTargetPet.Uid)
					{
						dpPlayer.EquipPets[i] = newTargetPet;
					}
				}
				
				Hashtable param = new Hashtable();
				ZZScene.Instance.BroadCastViewMessage("UpdateTopUI", param);
				ZZScene.Instance.BroadCastViewMessage("HideConnectionServer", param);
				ZZScene.Instance.BroadCastViewMessage("UpdatePetPanel", param);
				ZZScene.Instance.BroadCastViewMessage("UpdatePetSlots", param);
				ZZScene.Instance.BroadCastViewMessage("HideEvolutionSlots", param);
				
				Debug.Log("evolution sÔøºucceed");
				break;
			case 401:
				ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
				
				Debug.Log("evolution fail");
				break;
			default:
				ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
				Debug.Log("unhandle gacha");
				break;
			}
		}
	}
	
	public void OnClickShopGold(GameObject _obj)
	{
	}
	
	public void OnClickShopCash(GameObject _obj)
	{
		ZZScene.Instance.BroadCastViewMessage("ToggleStageShopTab", new Hashtable());

		ZZSoundManager.Instance.PlayEffect("7_ui_label");
	}
	
	/// <summary>
	/// Opens the stamina purchase prompt. The purchase itself starts from OnClickStaminaBuyOK.
	/// </summary>
	public void OnClickStaminaPlus(GameObject _obj)
	{
		ZZScene.Instance.BroadCastViewMessage("ShowStaminaBuy", new Hashtable());

		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}
	
	public void OnClickStaminaBuyOK(GameObject _obj)
	{
		RequestStageStaminaCharge();
		
		ZZScene.Instance.BroadCastViewMessage("ShowConnectionServer", new Hashtable());
	}
	
	public void OnClickStaminaBuyCancel(GameObject _obj)
	{
		ZZScene.Instance.BroadCastViewMessage("HideStaminaBuy", new Hashtable());

		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}
	
	/// <summary>
	/// Buys a stamina refill for the current mode for GameDefine.StaminaCosumeCash, asking for
	/// MaxStamina in stage mode and BlitzMaxStamina otherwise. Cash is checked locally first and
	/// deducted only in the response.
	/// </summary>
	void RequestStageStaminaCharge()
	{		
		if (ZZGlobalSingletonData<ZZDP_Game>.Instance.Cash < GameDefine.StaminaCosumeCash)
		{
			ZZScene.Instance.BroadCastViewMessage("ShowPurchaseCash", new Hashtable());
			return;
		}

		ZZDP_Player dpPlayer = ZZGlobalSingletonData<ZZDP_Game>.Instance.Player;
		
		if (ZZGlobalSingletonData<ZZDP_Game>.Instance.IsStageMode == true)
		{
			REQ_CHARGE_STAMINA packet = new REQ_CHARGE_STAMINA();
			packet.uid = GameDefine.GetAID();
			packet.gold = 0;
			packet.cash = GameDefine.StaminaCosumeCash;
			packet.stamina = dpPlayer.MaxStamina;
			
			string json_str = ZZJsonProtocol.ToString(packet);
			ZZNetManager.instance.Request(json_str, packet.RestApiString(), ResponseStageStaminaCharge, 5, true);
		}
		else
		{
			REQ_CHARGE_INFINITE_STAMINA packet = new REQ_CHARGE_INFINITE_STAMINA();
			packet.uid = GameDefine.GetAID();
			packet.gold = 0;
			packet.cash = GameDefine.StaminaCosumeCash;
			packet.stamina = dpPlayer.BlitzMaxStamina;
			
			string json_str = ZZJsonProtocol.ToString(packet);
			ZZNetManager.instance.Request(json_str, packet.RestApiString(), ResponseStageBlitzStaminaCharge, 5, true);
		}
		
		ZZSoundManager.Instance.PlayEffect("10_ui_buy");
	}
	
	/// <summary>
	/// Adds a full BlitzMaxStamina on top of the current value rather than setting it to the
	/// maximum: 3 out of 50 becomes 53. The completion notice gets selectedShopItem, whatever the
	/// last shop selection left there.
	/// </summary>
	void ResponseStageBlitzStaminaCharge(ZZWebRequest _req, ZZWebResponse _res)
	{
		if(_res.success)
		{			
			ACK_CHARGE_INFINITE_STAMINA packet = ZZJsonProtocol.ToObject<ACK_CHARGE_INFINITE_STAMINA>(_res._txt);
			
			int result = packet.result;
			switch(result)
			{
			case 200:
				ZZDP_Player dpPlayer = ZZGlobalSingletonData<ZZDP_Game>.Instance.Player;
				dpPlayer.BlitzStamina += dpPlayer.BlitzMaxStamina;
				ZZGlobalSingletonData<ZZDP_Game>.Instance.Cash -= GameDefine.StaminaCosumeCash;
				
				ZZScene.Instance.BroadCastViewMessage("UpdateTopUI", new Hashtable());
				ZZScene.Instance.BroadCastViewMessage("UpdateBlitzStamina", new Hashtable());
				ZZScene.Instance.BroadCastViewMessage("HideStaminaBuy", new Hashtable());
				ZZScene.Instance.BroadCastViewMessage("ShowStaminaBuyComplete", selectedShopItem);
				ZZScene.Instance.BroadCastViewMessage("HideConnectionServer", new Hashtable());
				
				Debug.Log("stage stamina charge sÔøºucceed");
				break;
			case 401:
				ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());

				Debug.Log("stage stamina charge fail");
				break;
			default:
				ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
				Debug.Log("unhandle stage stamina charge");
				break;
			}
		}
	}
	
	/// <summary>
	/// Stage version of the refill: adds MaxStamina to the current Stamina and deducts the same
	/// cash. Example: 10 with a maximum of 40 becomes 50.
	/// </summary>
	void ResponseStageStaminaCharge(ZZWebRequest _req, ZZWebResponse _res)
	{
		if(_res.success)
		{			
			ACK_CHARGE_STAMINA packet = ZZJsonProtocol.ToObject<ACK_CHARGE_STAMINA>(_res._txt);

			int result = packet.result;
			switch(result)
			{
			case 200:
				ZZDP_Player dpPlayer = ZZGlobalSingletonData<ZZDP_Game>.Instance.Player;
				dpPlayer.Stamina += dpPlayer.MaxStamina;
				ZZGlobalSingletonData<ZZDP_Game>.Instance.Cash -= GameDefine.StaminaCosumeCash;
				
				ZZScene.Instance.BroadCastViewMessage("UpdateTopUI", new Hashtable());
				ZZScene.Instance.BroadCastViewMessage("UpdateStamina", new Hashtable());
				ZZScene.Instance.BroadCastViewMessage("HideStaminaBuy", new Hashtable());
				ZZScene.Instance.BroadCastViewMessage("ShowStaminaBuyComplete", selectedShopItem);
				ZZScene.Instance.BroadCastViewMessage("HideConnectionServer", new Hashtable());
				
				Debug.Log("stage stamina charge sÔøºucceed");
				break;
			case 401:
				ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
				
				Debug.Log("stage stamina charge fail");
				break;
			default:
				ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
				Debug.Log("unhandle stage stamina charge");
				break;
			}
		}
	}
	
	public void OnClickStaminaBuyCompleteOK(GameObject _obj)
	{
		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
		ZZScene.Instance.BroadCastViewMessage("HideStaminaBuyComplete", selectedShopItem);
	}

	/// <summary>
	/// Opens the shop directly at the cash panel and marks the plus path for OnClickShopClose.
	/// </summary>
	public void OnClickCashPlus(GameObject _obj)
	{
		isPlusButtonPressed = true;
		OnClickShop(_obj);
		ZZScene.Instance.BroadCastViewMessage("HideMenuButton", new Hashtable());
		ZZScene.Instance.BroadCastViewMessage("ShowCashShopPanel", new Hashtable());
	}
	
	/// <summary>
	/// Opens the shop directly at the gold panel, the same way OnClickCashPlus does.
	/// </summary>
	public void OnClickGoldPlus(GameObject _obj)
	{
		isPlusButtonPressed = true;
		OnClickShop(_obj);
		ZZScene.Instance.BroadCastViewMessage("HideMenuButton", new Hashtable());
		ZZScene.Instance.BroadCastViewMessage("ShowGoldShopPanel", new Hashtable());
	}

	/// <summary>
	/// Each gold item sets its count and price, here 10000 gold for 5 cash, both in the numeric
	/// fields the request uses and in the display Hashtable. It then asks for confirmation.
	/// </summary>
	public void OnClickShopGoldItem1(GameObject _obj)
	{
		selectedShopItem = new Hashtable();
		selectedShopItem.Add("itemName", "Gold");
		shopItemCount = 10000;
		selectedShopItem.Add("itemCount", "x" + shopItemCount.ToString());
		shopItemPrice = 5;
		selectedShopItem.Add("itemPrice", shopItemPrice.ToString());
		selectedShopItem.Add("isCash", false);
		ZZScene.Instance.BroadCastViewMessage("ShowBuyYesNoNotice", selectedShopItem);
		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}
	
	/// <summary>
	/// 25000 gold for 10 cash.
	/// </summary>
	public void OnClickShopGoldItem2(GameObject _obj)
	{
		selectedShopItem = new Hashtable();
		selectedShopItem.Add("itemName", "Gold");
		shopItemCount = 25000;
		selectedShopItem.Add("itemCount", "x" + shopItemCount.ToString());
		shopItemPrice = 10;
		selectedShopItem.Add("itemPrice", shopItemPrice.ToString());
		selectedShopItem.Add("isCash", false);
		ZZScene.Instance.BroadCastViewMessage("ShowBuyYesNoNotice", selectedShopItem);
		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}
	
	/// <summary>
	/// 60000 gold for 20 cash.
	/// </summary>
	public void OnClickShopGoldItem3(GameObject _obj)
	{
		selectedShopItem = new Hashtable();
		selectedShopItem.Add("itemName", "Gold");
		shopItemCount = 60000;
		selectedShopItem.Add("itemCount", "x" + shopItemCount.ToString());
		shopItemPrice = 20;
		selectedShopItem.Add("itemPrice", shopItemPrice.ToString());
		selectedShopItem.Add("isCash", false);
		ZZScene.Instance.BroadCastViewMessage("ShowBuyYesNoNotice", selectedShopItem);
		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}
	
	/// <summary>
	/// 100000 gold for 30 cash.
	/// </summary>
	public void OnClickShopGoldItem4(GameObject _obj)
	{
		selectedShopItem = new Hashtable();
		selectedShopItem.Add("itemName", "Gold");
		shopItemCount = 100000;
		selectedShopItem.Add("itemCount", "x" + shopItemCount.ToString());
		shopItemPrice = 30;
		selectedShopItem.Add("itemPrice", shopItemPrice.ToString());
		selectedShopItem.Add("isCash", false);
		ZZScene.Instance.BroadCastViewMessage("ShowBuyYesNoNotice", selectedShopItem);
		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}
	
	/// <summary>
	/// Sends the stored price and count. ResponsePurchaseGold applies the same two fields locally
	/// on success.
	/// </summary>
	public void OnClickShopBuyGoldConfirm(GameObject _obj)
	{
		REQ_PURCHASE_GOLD packet = new REQ_PURCHASE_GOLD();
		packet.uid = GameDefine.GetAID();
		packet.cash = shopItemPrice;
		packet.gold = shopItemCount;
		string json_str = ZZJsonProtocol.ToString(packet);
		ZZNetManager.instance.Request(json_str, packet.RestApiString(), ResponsePurchaseGold, 5, true);
		ZZScene.Instance.BroadCastViewMessage("ShowConnectionServer", new Hashtable());
		ZZSoundManager.Instance.PlayEffect("10_ui_buy");
	}
	
	/// <summary>
	/// Applies the purchase from shopItemPrice and shopItemCount rather than from the response, so
	/// those fields must still describe this purchase.
	/// </summary>
	void ResponsePurchaseGold(ZZWebRequest _req, ZZWebResponse _res)
	{
		if(_res.success)
		{			
			ACK_PURCHASE_GOLD packet = ZZJsonProtocol.ToObject<ACK_PURCHASE_GOLD>(_res._txt);
			
			int result = packet.result;
			switch(result)
			{
			case 200:
				ZZGlobalSingletonData<ZZDP_Game>.Instance.Cash -= shopItemPrice;
				ZZGlobalSingletonData<ZZDP_Game>.Instance.Gold += shopItemCount;
				
				ZZScene.Instance.BroadCastViewMessage("UpdateTopUI", new Hashtable());
				ZZScene.Instance.BroadCastViewMessage("HideBuyYesNoNotice", new Hashtable());
				ZZScene.Instance.BroadCastViewMessage("ShowBuyConfirmNotice", selectedShopItem);
				ZZScene.Instance.BroadCastViewMessage("HideConnectionServer", new Hashtable());
				
				Debug.Log("ResponsePurchaseGold succeed");
				break;
			case 401:
				ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
				
				Debug.Log("ResponsePurchaseGold fail");
				break;
			default:
				ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
				Debug.Log("unhandle ResponsePurchaseGold");
				break;
			}
		}
	}

	/// <summary>
	/// Same selection shape, for an inventory extension, with an extra isInventory flag for the
	/// notice. The count and price come from GameDefine.
	/// </summary>
	public void OnClickShopInventory(GameObject _obj)
	{
		selectedShopItem = new Hashtable();
		selectedShopItem.Add("itemName", "Slot");
		shopItemCount = GameDefine.InventoryExtendCount;
		selectedShopItem.Add("itemCount", "+" + shopItemCount.ToString());
		shopItemPrice = GameDefine.InventoryExtendCost;
		selectedShopItem.Add("itemPrice", shopItemPrice.ToString());
		selectedShopItem.Add("isCash", false);
		selectedShopItem.Add("isInventory", true);
		ZZScene.Instance.BroadCastViewMessage("ShowBuyYesNoNotice", selectedShopItem);
		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}
		
	/// <summary>
	/// The request carries only the uid. The response adds InventoryExtendCount and deducts the
	/// stored price locally.
	/// </summary>
	public void OnClickShopBuyInvenSlotConfirm(GameObject _obj)
	{
		REQ_INVENTORY_EXTEND packet = new REQ_INVENTORY_EXTEND();
		packet.uid = GameDefine.GetAID();
		string json_str = ZZJsonProtocol.ToString(packet);
		ZZNetManager.instance.Request(json_str, packet.RestApiString(), ResponsePurchaseInventoryExtend, 5, true);
		ZZScene.Instance.BroadCastViewMessage("ShowConnectionServer", new Hashtable());
		ZZSoundManager.Instance.PlayEffect("10_ui_buy");
	}

	void ResponsePurchaseInventoryExtend(ZZWebRequest _req, ZZWebResponse _res)
	{
		if(_res.success)
		{			
			ACK_INVENTORY_EXTEND packet = ZZJsonProtocol.ToObject<ACK_INVENTORY_EXTEND>(_res._txt);
			
			int result = packet.result;
			switch(result)
			{
			case 200:
				ZZGlobalSingletonData<ZZDP_Game>.Instance.Cash -= shopItemPrice;
				ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.CurrentInventoryCount += GameDefine.InventoryExtendCount;

				ZZScene.Instance.BroadCastViewMessage("UpdateTopUI", new Hashtable());
				ZZScene.Instance.BroadCastViewMessage("HideBuyYesNoNotice", new Hashtable());
				ZZScene.Instance.BroadCastViewMessage("ShowBuyConfirmNotice", selectedShopItem);
				ZZScene.Instance.BroadCastViewMessage("HideConnectionServer", new Hashtable());
				
				Debug.Log("ResponsePurchaseGold succeed");
				break;
			case 401:
				ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
				
				Debug.Log("ResponsePurchaseGold fail");
				break;
			default:
				ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
				Debug.Log("unhandle ResponsePurchaseGold");
				break;
			}
		}
	}

	public void OnClickShopBuyCancel(GameObject _obj)
	{
		ZZScene.Instance.BroadCastViewMessage("HideBuyYesNoNotice", new Hashtable());
		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}
	
	public void OnClickShopBuyCompleteOK(GameObject _obj)
	{
		ZZScene.Instance.BroadCastViewMessage("HideBuyConfirmNotice", new Hashtable());
		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}
	
	/// <summary>
	/// After the tier-change notice, shows the season reward only when the player's tier is above
	/// SeasonRewardInfo.tier.
	/// </summary>
	public void OnClickTierChange(GameObject _obj)
	{
		Hashtable param = new Hashtable();
		ZZScene.Instance.BroadCastViewMessage("HideSeasonTierChange", param);
		
		if (ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.Tier > ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.SeasonRewardInfo.tier)
		{
			ZZScene.Instance.BroadCastViewMessage("ShowSeaonReward", param);
		}
	}
	
	public void OnClickSeasonReward(GameObject _obj)
	{
		ZZScene.Instance.BroadCastViewMessage("HideSeaonReward", new Hashtable());
	}

    /// <summary>
    /// Logs out through the SDK, then plays the door-close view and loads UserRegister after 0.6 s.
    /// </summary>
    public void OnClickUniSDKLogout(GameObject _obj)
    {
        SdkU3d.ntLogout();
        ZZScene.Instance.BroadCastViewMessage("ShowFaceDoorClose", new Hashtable());
        ZZScene.Instance.LoadSceneWithDelay("UserRegister", 0.6f);

		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}
	
	/// <summary>
	/// Asks the server to deregister. On a 200, ResponseDeregisterUser loads UserRegister and
	/// deletes all PlayerPrefs, including the saved volumes.
	/// </summary>
	public void OnClickDeregister(GameObject _obj)
	{	
		REQ_DEREGISTER packet = new REQ_DEREGISTER();
        packet.uid = GameDefine.GetAID();
        string json_str = ZZJsonProtocol.ToString(packet);
        ZZNetManager.instance.Request(json_str, packet.RestApiString(), ResponseDeregisterUser, 5, true);
		ZZScene.Instance.BroadCastViewMessage("ShowConnectionServer", new Hashtable());

		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
	}

	/// <summary>
	/// Selects a cash product by index into the parallel GameDefine tables CASH_PURCHASE_COUNT and
	/// CASH_PURCHASE_YUAN, keeping the index for the order and result requests. _index must be
	/// valid in every CASH_ table.
	/// </summary>
	public void OnClickCashPurchase(int _index)
	{
		shopItemIndex = _index;
		selectedShopItem = new Hashtable();
		selectedShopItem.Add("itemName", "Cash");
		shopItemCount = GameDefine.CASH_PURCHASE_COUNT[_index];
		selectedShopItem.Add("itemCount", "x" + shopItemCount.ToString());
		shopItemPrice = GameDefine.CASH_PURCHASE_YUAN[_index];
		selectedShopItem.Add("itemPrice", shopItemPrice.ToString());
		selectedShopItem.Add("isCash", true);
		ZZScene.Instance.BroadCastViewMessage("ShowBuyYesNoNotice", selectedShopItem);
		ZZSoundManager.Instance.PlayEffect("3_ui_stone");
		Debug.Log("cash : " + _index);
	}
	
	/// <summary>
	/// First step of a cash purchase: builds an order-id request from the selected product and the
	/// SDK account data. ResponseItemOrderID passes the returned order id to the SDK, and
	/// OnCompletePurchase later reports the result to the server.
	/// </summary>
	public void OnClickCashPurchaseConfirm(GameObject _obj)
	{
		ZZScene.Instance.BroadCastViewMessage("HideBuyYesNoNotice", new Hashtable());
		
		Dictionary<string, object> sauthVerify = ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.SauthVerify;
		
		string channel = SdkU3d.getChannel();
		// A null or empty UIN becomes "0", so the account string always has a user part.
		string userName = SdkU3d.getPropStr("UIN") != null ? SdkU3d.getPropStr("UIN") : "0";
		
		if (userName == string.Empty)
		{
			userName = "0";
		}
		
		string platform = SdkU3d.getPlatform() != null ? SdkU3d.getPlatform() : string.Empty;
		// Joins user, platform and channel into one account string, which is sent as both unum and
		// username.
		string unum = userName + "@" + platform + "." + channel + ".win.163.com";
		
		REQ_ITEM_ORDER_ID packet = new REQ_ITEM_ORDER_ID();
		packet.uid = GameDefine.GetAID();
		packet.account_id = GameDefine.GetAccountID();
		packet.nuid = GameDefine.GetUID();
		packet.gameid = "YOUR_GAME_ID";
		packet.hostnum = 0;
		packet.pay_channel = SdkU3d.getAppChannel();
		packet.app_channel = SdkU3d.getAppChannel();
		packet.platform = platform;
		packet.unum = unum;
		packet.udid = SdkU3d.getUdid();
		packet.username = unum;
		// These unboxing casts need SauthVerify to hold an int under "aid" and a string under
		// "SN"; a missing key throws KeyNotFoundException.
		packet.aid = (int)sauthVerify["aid"];
		packet.userip = Network.player.ipAddress;
		packet.devname = SystemInfo.deviceModel;
		packet.goodsid = GameDefine.CASH_PRODUCT_NAMES[shopItemIndex];
		packet.goodsinfo = GameDefine.CASH_PRODUCT_TITLE[shopItemIndex];
		packet.goodscount = 1;
		packet.originalmoney = GameDefine.CASH_PURCHASE_YUAN[shopItemIndex];
		packet.ordermoney = GameDefine.CASH_PURCHASE_YUAN[shopItemIndex];
		packet.amount = GameDefine.CASH_PURCHASE_COUNT[shopItemIndex];
		packet.currency = "CNY";
		packet.sn = (string)sauthVerify["SN"];
		packet.appid = "YOUR_MPAY_APP_ID";
		packet.goodsindex = shopItemIndex;
		packet.did = SdkU3d.getPropStr("DEVICE_ID");
		
		string json_str = ZZJsonProtocol.ToString(packet);
		ZZNetManager.instance.Request(json_str, packet.RestApiString(), ResponseItemOrderID, 21, true);
		ZZScene.Instance.BroadCastViewMessage("ShowConnectionServer", new Hashtable());
		ZZSoundManager.Instance.PlayEffect("10_ui_buy");
	}
	
	/// <summary>
	/// On a 200 it sends extra user info to the SDK for one particular app channel, then starts the
	/// SDK order check with the product name, order id and title. The connection overlay stays up;
	/// OnFailPurchase or a successful ResponseItemPurchaseResult hides it.
	/// </summary>
	void ResponseItemOrderID(ZZWebRequest _req, ZZWebResponse _res)
	{
		if(_res.success)
		{			
			ACK_ITEM_ORDER_ID packet = ZZJsonProtocol.ToObject<ACK_ITEM_ORDER_ID>(_res._txt);
			
			int result = packet.result;
			switch(result)
			{
			case 200:
				Debug.Log("__UNISDK__ mpay order id : " + packet.orderid);
				
				if (SdkU3d.getAppChannel() == "xiaomi_app")
				{
					SdkU3d.setUserInfo("USERINFO_BALANCE", ZZGlobalSingletonData<ZZDP_Game>.Instance.Cash.ToString());
					SdkU3d.setUserInfo("USERINFO_VIP", "0");
					// The grade is the highest cleared stage index plus one, so index 0 reports 1.
					SdkU3d.setUserInfo("USERINFO_GRADE", (ZZGlobalSingletonData<ZZDP_Game>.Instance.GetHighestClearStageIndex() + 1).ToString());
					SdkU3d.setUserInfo("USERINFO_ORG", "YOUR_GAME_ORG");
					SdkU3d.setUserInfo("USERINFO_NAME", ZZGlobalSingletonData<ZZDP_Game>.Instance.UserName);
					SdkU3d.setUserInfo("USERINFO_HOSTNAME", "0");
				}
				
				SdkU3d.ntCheckOrder(GameDefine.CASH_PRODUCT_NAMES[shopItemIndex], packet.orderid, GameDefine.CASH_PRODUCT_TITLE[shopItemIndex], GameDefine.CASH_PRODUCT_TITLE[shopItemIndex]);
				Debug.Log("ResponseItemOrderID succeed");
				break;
			case 401:
				ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
				
				Debug.Log("ResponseItemOrderID fail");
				break;
			default:
				ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
				Debug.Log("unhandle ResponseItemOrderID");
				break;
			}
		}
	}
	
	/// <summary>
	/// Receives a completed order, keeps it in currentOrderInfo, and sends the same account and
	/// product fields as the order request, with sn set to the order's orderId. shopItemIndex must
	/// still point at the purchased product.
	/// </summary>
	public void OnCompletePurchase(NtOrderInfo _orderResult)
	{
		currentOrderInfo = _orderResult;
		
		Dictionary<string, object> sauthVerify = ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.SauthVerify;
		
		string channel = SdkU3d.getChannel();
		string userName = SdkU3d.getPropStr("UIN") != null ? SdkU3d.getPropStr("UIN") : "0";
		
		if (userName == string.Empty)
		{
			userName = "0";
		}
		
		string platform = SdkU3d.getPlatform() != null ? SdkU3d.getPlatform() : string.Empty;
		string unum = userName + "@" + platform + "." + channel + ".win.163.com";
		
		REQ_ITEM_PURCHASE_RESULT packet = new REQ_ITEM_PURCHASE_RESULT();
		packet.uid = GameDefine.GetAID();
		packet.account_id = GameDefine.GetAccountID();
		packet.gameid = "YOUR_GAME_ID";
		packet.nuid = GameDefine.GetUID();
		packet.hostnum = 0;
		packet.pay_channel = SdkU3d.getAppChannel();
		packet.app_channel = SdkU3d.getAppChannel();
		packet.platform = platform;
		packet.unum = unum;
		packet.udid = SdkU3d.getUdid();
		packet.username = unum;
		packet.aid = (int)sauthVerify["aid"];
		packet.userip = Network.player.ipAddress;
		packet.devname = SystemInfo.deviceModel;
		packet.goodsid = GameDefine.CASH_PRODUCT_NAMES[shopItemIndex];
		packet.goodsinfo = GameDefine.CASH_PRODUCT_TITLE[shopItemIndex];
		packet.goodscount = 1;
		packet.originalmoney = GameDefine.CASH_PURCHASE_YUAN[shopItemIndex];
		packet.ordermoney = GameDefine.CASH_PURCHASE_YUAN[shopItemIndex];
		packet.amount = GameDefine.CASH_PURCHASE_COUNT[shopItemIndex];
		packet.currency = "CNY";
		packet.sn = _orderResult.orderId;
		packet.appid = "YOUR_MPAY_APP_ID";
		packet.goodsindex = shopItemIndex;
		
		string json_str = ZZJsonProtocol.ToString(packet);
		ZZNetManager.instance.Request(json_str, packet.RestApiString(), ResponseItemPurchaseResult, 21, true);
		ZZScene.Instance.BroadCastViewMessage("ShowConnectionServer", new Hashtable());
		Debug.Log("oncomplete purchase!");
	}
	
	/// <summary>
	/// Only hides the connection overlay; no state changes.
	/// </summary>
	public void OnFailPurchase(NtOrderInfo _orderResult)
	{
		ZZScene.Instance.BroadCastViewMessage("HideConnectionServer", new Hashtable());
	}
	
	/// <summary>
	/// Credits the product's cash count from GameDefine, shows the confirmation, and then calls
	/// SdkU3d.removeCheckedOrders for the stored order.
	/// </summary>
	void ResponseItemPurchaseResult(ZZWebRequest _req, ZZWebResponse _res)
	{
		if(_res.success)
		{			
			ACK_ITEM_PURCHASE_RESULT packet = ZZJsonProtocol.ToObject<ACK_ITEM_PURCHASE_RESULT>(_res._txt);
			
			int result = packet.result;
			switch(result)
			{
			case 200:
				ZZGlobalSingletonData<ZZDP_Game>.Instance.Cash += GameDefine.CASH_PURCHASE_COUNT[shopItemIndex];
                Debug.Log("__UNISDK__ mpay order result : " + packet.paymoney);
				
				ZZScene.Instance.BroadCastViewMessage("UpdateTopUI", new Hashtable());
				ZZScene.Instance.BroadCastViewMessage("ShowBuyConfirmNotice", selectedShopItem);
				ZZScene.Instance.BroadCastViewMessage("HideConnectionServer", new Hashtable());
				
				SdkU3d.removeCheckedOrders(currentOrderInfo.orderId);
				
				Debug.Log("ResponseItemPurchaseResult succeed");
				break;
			case 401:
				ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
				
				Debug.Log("ResponseItemPurchaseResult fail");
				break;
			default:
				ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
				Debug.Log("unhandle ResponseItemPurchaseResult");
				break;
			}
		}
	}
	
	/// <summary>
	/// On a 200 it hides the overlay, shows the loading view, schedules UserRegister and deletes
	/// all PlayerPrefs.
	/// </summary>
	void ResponseDeregisterUser(ZZWebRequest _req, ZZWebResponse _res)
	{
		if(_res.success)
		{			
			ACK_DEREGISTER packet = ZZJsonProtocol.ToObject<ACK_DEREGISTER>(_res._txt);

			int result = packet.result;
			switch(result)
			{
			case 200:
				ZZScene.Instance.BroadCastViewMessage("HideConnectionServer", new Hashtable());
				
				ZZScene.Instance.BroadCastViewMessage("ShowLoadingOpen", new Hashtable());
				ZZScene.Instance.LoadSceneWithDelay("UserRegister", 0.6f);
				PlayerPrefs.DeleteAll();
				
				Debug.Log("ResponseDeregisterUser sÔøºucceed");
				break;
			case 401:
				ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
				
				Debug.Log("ResponseDeregisterUser fail");
				break;
			default:
				ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
				Debug.Log("unhandle ResponseDeregisterUser");
				break;
			}
		}
	}
	
	/// <summary>
	/// Enables the tutorial mask at once while the tutorial is unseen, waits _delay seconds, then
	/// broadcasts UpdateTutorialPanel. Every branch sends the same message with the same empty
	/// param, so the section checks do not change what is sent.
	/// </summary>
	IEnumerator StartTutorial(float _delay)
	{
		if (!ZZGlobalSingletonData<ZZDP_Game>.Instance.SawTutorialBlitz)
			ZZScene.Instance.BroadCastViewMessage("EnableTutorialMask", new Hashtable());

		yield return new WaitForSeconds(_delay);

		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		Hashtable param = new Hashtable();
		if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("BlitzMenu"))
		{
			ZZScene.Instance.BroadCastViewMessage("UpdateTutorialPanel", param);
		}
		else if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("BlitzGacha"))
		{
			ZZScene.Instance.BroadCastViewMessage("UpdateTutorialPanel", param);
		}
		else if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("BlitzNewCharacter"))
		{
			ZZScene.Instance.BroadCastViewMessage("UpdateTutorialPanel", param);
		}
		else if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("BlitzGachaClose"))
		{
			ZZScene.Instance.BroadCastViewMessage("UpdateTutorialPanel", param);
		}
		else if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("BlitzCharacterMenuEnter"))
		{
			ZZScene.Instance.BroadCastViewMessage("UpdateTutorialPanel", param);
		}
		else if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("BlitzCharacterMenu"))
		{
			ZZScene.Instance.BroadCastViewMessage("UpdateTutorialPanel", param);
		}
		else if (!dpGame.SawTutorialBlitz && dpGame.CurrentTutorialSection.Equals("BlitzCharacterList"))
		{
			ZZScene.Instance.BroadCastViewMessage("UpdateTutorialPanel", param);
		}
		else
		{
			ZZScene.Instance.BroadCastViewMessage("UpdateTutorialPanel", param);
		}
	}
	
	/// <summary>
	/// Closes the gacha menu and opens the shop. During the tutorial the gacha close may return
	/// early, but the shop still opens.
	/// </summary>
	public void OnClickExpendInventoryOK(GameObject _obj)
	{
		OnClickCharacterGachaClose(_obj);
		OnClickShop(_obj);
		ZZScene.Instance.BroadCastViewMessage("HideExpendInventory", new Hashtable());
	}
	
	public void OnClickExpendInventoryCancel(GameObject _obj)
	{
		ZZScene.Instance.BroadCastViewMessage("HideExpendInventory", new Hashtable());
	}
	
	public void OnClickUserCenter(GameObject _obj)
	{
		NtUniSdk.Unity3d.SdkU3d.ntOpenManager();
	}
	
	public void OnClickEplay(GameObject _obj)
	{
		EPlay.Login(string.Empty);
		EPlay.Show(1);
	}

    /// <summary>
    /// Centers the page on the player's rank: the offset is the rank minus 10, floored at 0.
    /// Example: rank 57 gives offset 47 and rows 47 to 66; rank 4 gives offset 0.
    /// </summary>
    public void OnClickButtonRankingJumpMe(GameObject _obj)
    {
        if (ZZGlobalSingletonData<ZZDP_Game>.Instance.IsStageMode)
        {
            rankingOffset = Mathf.Max(0,
            ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.StageProgressMyInfo.ranking - 10);
            RequestStageRanking();
        }
        else
        {
            rankingOffset = Mathf.Max(0,
            ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.InfinityLobby.totalRanking - 10);
            RequestBlitzRanking();
        }
    }

    /// <summary>
    /// Resets paging to the first page for the current mode.
    /// </summary>
    public void OnClickButtonRankingJumpTop(GameObject _obj)
    {
        rankingOffset = 0;
        if (ZZGlobalSingletonData<ZZDP_Game>.Instance.IsStageMode)
        {
            RequestStageRanking();
        }
        else
        {
            RequestBlitzRanking();
        }
    }

    public void OnClickButtonRankingJumpBtm(GameObject _obj)
    {
    }

    public void OnClickButtonRankingJumpNext(GameObject _obj)
    {
    }

    public void OnClickButtonRankingJumpPrev(GameObject _obj)
    {
    }

    /// <summary>
    /// Paged Blitz ranking request. The offset comes from rankingOffset, and the response refreshes
    /// the open list instead of opening the panel.
    /// </summary>
    void RequestBlitzRanking()
    {
        REQ_INFINITE_RANKING packet = new REQ_INFINITE_RANKING();
        packet.uid = GameDefine.GetAID();
        packet.tier = -1;

        packet.offset = rankingOffset;

        packet.count = 20;
        string json_str = ZZJsonProtocol.ToString(packet);
        ZZNetManager.instance.Request(json_str, packet.RestApiString(), ResponseBlitzRanking, 5, true);
        ZZScene.Instance.BroadCastViewMessage("ShowConnectionServer", new Hashtable());
    }

    /// <summary>
    /// Numbers the rows from rankingOffset, so offset 47 numbers 20 rows 47 to 66, then refreshes
    /// the ranking list.
    /// </summary>
    void ResponseBlitzRanking(ZZWebRequest _req, ZZWebResponse _res)
	{
		if(_res.success)
		{			
			ACK_INFINITE_RANKING packet = ZZJsonProtocol.ToObject<ACK_INFINITE_RANKING>(_res._txt);
			
			int result = packet.result;
			
			switch(result)
			{
			case 200:
                int count = rankingOffset;

                for (int i = 0; i < packet.rankings.Length; ++i)
                {
                    packet.rankings[i].ranking = count++;
                }

                ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.InfinityRanking = packet;

				Hashtable param = new Hashtable();
				ZZScene.Instance.BroadCastViewMessage("UpdateRankingList", param);
                ZZScene.Instance.BroadCastViewMessage("HideConnectionServer", param);
				
				Debug.Log("ResponseBlitzRanking succeed");
				break;
			case 401:
				ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
				
				Debug.Log("ResponseBlitzRanking fail");
				break;
			default:
				ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
				Debug.Log("unhandle ResponseBlitzRanking");
				break;
			}
		}
	}

    /// <summary>
    /// Paged stage ranking request, 20 rows from rankingOffset.
    /// </summary>
    void RequestStageRanking()
    {
        REQ_STAGE_PROGRESS packet = new REQ_STAGE_PROGRESS();
        packet.uid = GameDefine.GetAID();
        packet.offset = rankingOffset;
        packet.count = 20;
        string json_str = ZZJsonProtocol.ToString(packet);
        ZZNetManager.instance.Request(json_str, packet.RestApiString(), ResponseStageRanking, 5, true);
        ZZScene.Instance.BroadCastViewMessage("ShowConnectionServer", new Hashtable());
    }

    /// <summary>
    /// Numbers the rows from rankingOffset and stores the players as returned. Unlike
    /// ResponseStoryRanking, it does not insert the player's own entry.
    /// </summary>
    void ResponseStageRanking(ZZWebRequest _req, ZZWebResponse _res)
    {
        if (_res.success)
        {
            ACK_STAGE_PROGRESS packet = ZZJsonProtocol.ToObject<ACK_STAGE_PROGRESS>(_res._txt);

            int result = packet.result;
            switch (result)
            {
                case 200:
                    int count = rankingOffset;

                    for (int i = 0; i < packet.players.Length; ++i)
                    {
                        packet.players[i].ranking = count++;
                    }

                    ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.StoryModeRanking = packet.players;

                    Hashtable param = new Hashtable();
                    ZZScene.Instance.BroadCastViewMessage("UpdateRankingList", param);
                    ZZScene.Instance.BroadCastViewMessage("HideConnectionServer", param);

                    Debug.Log("stage ranking succeed");
                    break;
                case 401:
                    ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
                    Debug.Log("stage ranking failed");
                    break;
                default:
                    ZZScene.Instance.BroadCastViewMessage("ShowConnectionInvaild", new Hashtable());
                    Debug.Log("unhandle ResponseStageComplete");
                    break;
            }
        }
    }
}
