/*
 * A menu panel for a stage shop with a cash tab and a gold tab, driven by named messages.
 * MessageInformations maps each incoming message to a handler here, so several messages can share
 * one handler. Opening the shop slides the panel in, selects the cash tab and refreshes it; the
 * isCashTabOn flag records the open tab, and UpdateShopPanel reads it to choose which list to
 * refresh. Buying goes through a yes/no notice, which points the confirm button at a cash,
 * inventory or gold handler, and then a completion notice whose closing refreshes the shop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using solvoLix.View;
using solvoLix.Definition.Type;
using solvoLix.Manager;

public class ZZVRP_StageShop : ZZViewReceiverPanel
{
	/// <summary>
	/// Set to true by ShowCashShopPanel and to false by ShowGoldShopPanel; ToggleStageShopTab and
	/// UpdateShopPanel read it. It starts false, so a refresh before any tab has been shown updates
	/// the gold panel.
	/// </summary>
	private bool isCashTabOn;
	
	public override List<ViewReceiverMessageInformation> MessageInformations
	{
		get
		{
			// The list is filled once, on first access, and reused after that. In each entry the
			// second name is the method here that handles the first.
			if( messageInformations.Count <= 0)
			{
				// Stage Shop
				messageInformations.Add( new ViewReceiverMessageInformation( "ShowStageShop", "ShowStageShop"));
				messageInformations.Add( new ViewReceiverMessageInformation( "HideStageShop", "HideStageShop"));
				// HideStageMenu also closes the shop, so hiding the stage menu takes the shop with
				// it.
				messageInformations.Add( new ViewReceiverMessageInformation( "HideStageMenu", "HideStageShop"));
				messageInformations.Add( new ViewReceiverMessageInformation( "StageShopBack", "HideBackButton"));
				messageInformations.Add( new ViewReceiverMessageInformation( "StageShopClose", "HideCloseButton"));
				
				messageInformations.Add( new ViewReceiverMessageInformation( "ShowCashShopPanel", "ShowCashShopPanel"));
				messageInformations.Add( new ViewReceiverMessageInformation( "ShowGoldShopPanel", "ShowGoldShopPanel"));
				messageInformations.Add( new ViewReceiverMessageInformation( "ToggleStageShopTab", "ToggleStageShopTab"));
				
				messageInformations.Add( new ViewReceiverMessageInformation( "UpdateShopPanel", "UpdateShopPanel"));
				
				messageInformations.Add( new ViewReceiverMessageInformation( "ShowBuyYesNoNotice", "ShowBuyYesNoNotice"));
				messageInformations.Add( new ViewReceiverMessageInformation( "HideBuyYesNoNotice", "HideBuyYesNoNotice"));
				messageInformations.Add( new ViewReceiverMessageInformation( "ShowBuyConfirmNotice", "ShowBuyConfirmNotice"));
				messageInformations.Add( new ViewReceiverMessageInformation( "HideBuyConfirmNotice", "HideBuyConfirmNotice"));
			}
			
			return messageInformations;
		}
	}
	
	#region Show / Hide Shop
	public void ShowStageShop( Hashtable _parameter)
	{
		// Cancels a delayed deactivation still pending from HideStageShop, which could otherwise
		// switch the panel off within 0.5 s of it being reopened. It also restarts the close/back
		// button effect.
		StopAllCoroutines();
		
		guiObjects["Panel - Animation"].SetActive( true);
		guiObjects["Panel - Animation"].animation.Play( "Move_ShowMenu");
		
		ShowCloseBackButtons();
		
		guiObjects["Sprite - BG_Gray"].SetActive( true);
		
		// The cash tab always opens first. ShowCashShopPanel already refreshes it, so the next
		// call refreshes it a second time, with a null parameter.
		ShowCashShopPanel( _parameter);
		UpdateShopPanel( null);
		
		StartCoroutine( ZZSoundManager.Instance.PlayEffectWithDelay("5_ui_menushow", 0.15f, true, false, 1f));
	}
	
	public void HideStageShop( Hashtable _parameter)
	{
		// Does nothing if the panel is already inactive, for example when HideStageMenu arrives
		// while the shop is closed, so the hide animation never replays.
		if( !guiObjects["Panel - Animation"].activeSelf)	return;
		
		guiObjects["Panel - Animation"].animation.Play( "Move_HideMenu");
		// The panel is switched off 0.5 s later, which leaves time for Move_HideMenu to play. The
		// gray background goes at once.
		StartCoroutine( guiObjects["Panel - Animation"].SetActive( false, 0.5f));
		
		guiObjects["Sprite - BG_Gray"].SetActive( false);
	}
	
	public void ToggleStageShopTab( Hashtable _parameter)
	{
		// Tab toggling is ignored while the shop is closed.
		if( !guiObjects["Panel - Animation"].activeSelf)	return;
		
		// Switches to the tab that is not open now: gold leads to cash, and cash leads to gold.
		if( !isCashTabOn)
		{
			ShowCashShopPanel( _parameter);
		}
		else
		{
			ShowGoldShopPanel( _parameter);
		}
	}
	
	public void ShowCashShopPanel( Hashtable _param)
	{
		// The flag must be set before UpdateShopPanel below, because that method uses it to pick
		// the panel to refresh.
		isCashTabOn = true;
		
		// Each tab has a _P and an _N sprite and label, and exactly one of each pair is active.
		// ShowGoldShopPanel sets the mirror-image state.
		guiObjects["Sprite - CashTab_P"].SetActive( true);
		guiObjects["Sprite - CashTab_N"].SetActive( false);
		guiObjects["Sprite - GoldTab_P"].SetActive( false);
		guiObjects["Sprite - GoldTab_N"].SetActive( true);
		
		guiObjects["Label - CashTab_P"].SetActive( true);
		guiObjects["Label - CashTab_N"].SetActive( false);
		guiObjects["Label - GoldTab_P"].SetActive( false);
		guiObjects["Label - GoldTab_N"].SetActive( true);
		
		guiObjects["Sprite - CashIcon"].SetActive( true);
		guiObjects["Sprite - GoldIcon"].SetActive( false);
		
		guiObjects["Group - Gold Scroll List"].SetActive( false);
		guiObjects["Group - Cash Scroll List"].SetActive( true);
		
		UpdateShopPanel( _param);
	}	
	
	public void ShowGoldShopPanel( Hashtable _param)
	{
		isCashTabOn = false;
		
		guiObjects["Sprite - CashTab_P"].SetActive( false);
		guiObjects["Sprite - CashTab_N"].SetActive( true);
		guiObjects["Sprite - GoldTab_P"].SetActive( true);
		guiObjects["Sprite - GoldTab_N"].SetActive( false);
		
		guiObjects["Label - CashTab_P"].SetActive( false);
		guiObjects["Label - CashTab_N"].SetActive( true);
		guiObjects["Label - GoldTab_P"].SetActive( true);
		guiObjects["Label - GoldTab_N"].SetActive( false);
		
		guiObjects["Sprite - CashIcon"].SetActive( false);
		guiObjects["Sprite - GoldIcon"].SetActive( true);
		
		guiObjects["Group - Gold Scroll List"].SetActive( true);
		guiObjects["Group - Cash Scroll List"].SetActive( false);
		
		UpdateShopPanel( _param);
	}
	#endregion
	
	#region Update Shop
	public void UpdateShopPanel( Hashtable _param)
	{
		if( isCashTabOn)
		{
			UpdateShopCashPanel( _param);
		}
		else
		{
			UpdateShopGoldPanel( _param);
		}
	}
	
	private void UpdateShopGoldPanel( Hashtable _param)
	{
		// Each item is first unmasked and made clickable, then masked if cash is below its
		// threshold: 1, 5, 10, 20 and 30. With 12 cash, the inventory item and gold items 1 and 2
		// stay usable, while items 3 and 4 are masked. Resetting first matters because cash can
		// rise between refreshes.
		int myCash = ZZGlobalSingletonData<ZZDP_Game>.Instance.Cash;
		
		// Inventory Item
		guiObjects["Sprite - InvenItemMask"].SetActive( false);
		// Disabling the BoxCollider stops the button from receiving clicks while the mask sprite
		// covers it.
		guiObjects["Button - BuyInvenItem"].GetComponent<BoxCollider>().enabled = true;
		if( myCash < 1)
		{
			guiObjects["Sprite - InvenItemMask"].SetActive( true);
			guiObjects["Button - BuyInvenItem"].GetComponent<BoxCollider>().enabled = false;
		}
		
		// Gold Item 1
		guiObjects["Sprite - GoldItem1Mask"].SetActive( false);
		guiObjects["Button - BuyGoldItem1"].GetComponent<BoxCollider>().enabled = true;
		if( myCash < 5)
		{
			guiObjects["Sprite - GoldItem1Mask"].SetActive( true);
			guiObjects["Button - BuyGoldItem1"].GetComponent<BoxCollider>().enabled = false;
		}
		
		// Gold Item 2
		guiObjects["Sprite - GoldItem2Mask"].SetActive( false);
		guiObjects["Button - BuyGoldItem2"].GetComponent<BoxCollider>().enabled = true;
		if( myCash < 10)
		{
			guiObjects["Sprite - GoldItem2Mask"].SetActive( true);
			guiObjects["Button - BuyGoldItem2"].GetComponent<BoxCollider>().enabled = false;
		}
		
		// Gold Item 3
		guiObjects["Sprite - GoldItem3Mask"].SetActive( false);
		guiObjects["Button - BuyGoldItem3"].GetComponent<BoxCollider>().enabled = true;
		if( myCash < 20)
		{
			guiObjects["Sprite - GoldItem3Mask"].SetActive( true);
			guiObjects["Button - BuyGoldItem3"].GetComponent<BoxCollider>().enabled = false;
		}
		
		// Gold Item 4
		guiObjects["Sprite - GoldItem4Mask"].SetActive( false);
		guiObjects["Button - BuyGoldItem4"].GetComponent<BoxCollider>().enabled = true;
		if( myCash < 30)
		{
			guiObjects["Sprite - GoldItem4Mask"].SetActive( true);
			guiObjects["Button - BuyGoldItem4"].GetComponent<BoxCollider>().enabled = false;
		}
	}
	
	private void UpdateShopCashPanel( Hashtable _param)
	{
		// One button per entry of CASH_PURCHASE_COUNT. CASH_PURCHASE_YUAN is read at the same
		// index, so it must be at least as long. Button names are numbered from 1 with two digits:
		// i=0 gives "Button - ShopItem_01" and i=9 gives "_10".
		for( int i=0; i<GameDefine.CASH_PURCHASE_COUNT.Length; i++)
		{
			Hashtable table = new Hashtable();
			table.Add( "index", i);
			table.Add( "count", GameDefine.CASH_PURCHASE_COUNT[i]);
			table.Add( "cost", GameDefine.CASH_PURCHASE_YUAN[i]);
			
			table.Add( "itemName", ZZLocalizationManager.Instance.Get( "Cash"));
			table.Add( "itemDesc", ZZLocalizationManager.Instance.Get( "Cash") + " " + GameDefine.CASH_PURCHASE_COUNT[i]);
			
			// The table goes to that button through Unity's SendMessage, calling its
			// UpdateShopItemCash.
			guiObjects["Button - ShopItem_" + (i+1).ToString("00")].SendMessage( "UpdateShopItemCash", table);
		}
		
		// The inventory item follows the same 1-cash mask rule as in the gold panel.
		int myCash = ZZGlobalSingletonData<ZZDP_Game>.Instance.Cash;
		
		// Inventory Item
		guiObjects["Sprite - InvenItemMask"].SetActive( false);
		guiObjects["Button - BuyInvenItem"].GetComponent<BoxCollider>().enabled = true;
		if( myCash < 1)
		{
			guiObjects["Sprite - InvenItemMask"].SetActive( true);
			guiObjects["Button - BuyInvenItem"].GetComponent<BoxCollider>().enabled = false;
		}
		
		Hashtable invenTable = new Hashtable();
		invenTable["count"] = GameDefine.InventoryExtendCount;
		invenTable["cost"] = GameDefine.InventoryExtendCost;
		invenTable["itemName"] = ZZLocalizationManager.Instance.Get( "InventortExpendItem");
		// The localized description is used as a format string, with InventoryExtendCount as its
		// argument.
		invenTable["itemDesc"] = string.Format( ZZLocalizationManager.Instance.Get( "InventortExpendItem_desc"), GameDefine.InventoryExtendCount);
			
		guiObjects["Button - ShopItem_Inven"].SendMessage( "UpdateShopInvenItem", invenTable);
	}
	#endregion
	
	#region Close Back
	public void ShowCloseBackButtons()
	{
		StartCoroutine( ShowCloseBackButtonFX());
	}
	
	public IEnumerator ShowCloseBackButtonFX()
	{
		// Waits 0.2 s, plays Appear on both buttons, then after a further 1.6 s replaces it with
		// Idle. Idle is started with its second argument true; Appear and Vanish use false.
		yield return new WaitForSeconds(0.2f);

		skelAnimators["FX - ButtonClose"].PlayWithoutReset("Appear", false, 1f);
		skelAnimators["FX - ButtonBack"].PlayWithoutReset("Appear", false, 1f);
		yield return new WaitForSeconds(1.6f);
		skelAnimators["FX - ButtonClose"].PlayWithoutReset("Idle", true, 1f);
		skelAnimators["FX - ButtonBack"].PlayWithoutReset("Idle", true, 1f);
	}
	
	public void HideCloseButton( Hashtable _param)
	{
		// Only the button effect vanishes; the shop panel itself is hidden by separate messages.
		skelAnimators["FX - ButtonClose"].PlayWithoutReset("Vanish", false, 1f);
	}
	
	public void HideBackButton( Hashtable _param)
	{
		skelAnimators["FX - ButtonBack"].PlayWithoutReset("Vanish", false, 1f);
	}
	#endregion
	
	#region Buy YesNo
	public void ShowBuyYesNoNotice( Hashtable _param)
	{
		// isCash is required and must be a bool, or the unboxing cast throws. isInventory is
		// optional and defaults to false. If both are true, the cash branch wins. itemName is a
		// localization key, and itemCount and itemPrice must be strings.
		bool isCash = (bool) _param["isCash"];
		bool isInventory = false;
		if( _param.ContainsKey( "isInventory"))
		{
			isInventory = (bool) _param["isInventory"];
		}
		
		guiObjects["Panel - BuyItem"].SetActive( true);
		
		labels["Label - ItemNameBuy"].Text = ZZLocalizationManager.Instance.Get( (string)_param["itemName"]);
		labels["Label - ItemCountBuy"].Text = (string)_param["itemCount"];
		
		// The gold-style price label is restored first, because only the cash branch swaps to the
		// cash label. Without this, a previous cash notice would leave the wrong label showing.
		guiObjects["Label - PriceCountBuy"].SetActive( true);
		guiObjects["Label - CashPriceCountBuy"].SetActive( false);
		
		labels["Label - PriceCountBuy"].Text = (string)_param["itemPrice"];
		
		// The icon scale is reset because the inventory branch halves it; otherwise a later notice
		// would keep the 0.5 scale.
		sprites["Sprite - ItemIconConfirm"].transform.localScale = Vector3.one;
		
		if( isCash)
		{
			sprites["Sprite - ItemIconConfirm"].SpriteName = "Icon_SilverNugget_S";
			guiObjects["Sprite - PriceIconConfirm"].SetActive( false);
			
			guiObjects["Label - PriceCountBuy"].SetActive( false);
			guiObjects["Label - CashPriceCountBuy"].SetActive( true);
			
			// Cash prices are shown with a "$" prefix and without the price icon.
			labels["Label - CashPriceCountBuy"].Text = "$" + (string)_param["itemPrice"];
			
			// functionName on the confirm button's ZZViewSender decides which handler the confirm
			// click triggers. Each branch sets a different one.
			guiObjects["Button - BuyConfirm"].GetComponent<ZZViewSender>().functionName = "OnClickCashPurchaseConfirm";
		}
		else if( isInventory)
		{
			sprites["Sprite - ItemIconConfirm"].transform.localScale = Vector3.one * 0.5f;
			sprites["Sprite - ItemIconConfirm"].SpriteName = "Icon_Item_ExpandInventory";
			guiObjects["Sprite - PriceIconConfirm"].SetActive( true);
			
			guiObjects["Button - BuyConfirm"].GetComponent<ZZViewSender>().functionName = "OnClickShopBuyInvenSlotConfirm";
		}
		else
		{
			sprites["Sprite - ItemIconConfirm"].SpriteName = "UI_Item_Gold";
			guiObjects["Sprite - PriceIconConfirm"].SetActive( true);
			
			guiObjects["Button - BuyConfirm"].GetComponent<ZZViewSender>().functionName = "OnClickShopBuyGoldConfirm";
		}
	}
	
	public void HideBuyYesNoNotice( Hashtable _param)
	{
		guiObjects["Panel - BuyItem"].SetActive( false);
	}
	
	public void ShowBuyConfirmNotice( Hashtable _param)
	{
		bool isCash = (bool) _param["isCash"];
		bool isInventory = false;
		if( _param.ContainsKey( "isInventory"))
		{
			isInventory = (bool) _param["isInventory"];
		}
		
		// Same scale reset as in the yes/no notice, undoing the halving from an earlier inventory
		// purchase.
		sprites["Sprite - Complete_ItemIcon"].transform.localScale = Vector3.one;
		
		if( isCash)
		{
			sprites["Sprite - Complete_ItemIcon"].SpriteName = "Icon_SilverNugget_S";
		}
		else if( isInventory)
		{
			sprites["Sprite - Complete_ItemIcon"].transform.localScale = Vector3.one * 0.5f;
			sprites["Sprite - Complete_ItemIcon"].SpriteName = "Icon_Item_ExpandInventory";
		}
		else
		{
			sprites["Sprite - Complete_ItemIcon"].SpriteName = "UI_Item_Gold";
		}
		
		guiObjects["Panel - BuyCompleteItem"].SetActive( true);
		
		// itemCount must be a string here as well.
		labels["Label - ItemCountBuyComplete"].Text = (string)_param["itemCount"];
	}
	
	public void HideBuyConfirmNotice( Hashtable _param)
	{
		guiObjects["Panel - BuyCompleteItem"].SetActive( false);
		
		// Closing the completion notice refreshes the open tab, so the masks and enabled buttons
		// match the cash left after the purchase.
		UpdateShopPanel( _param);
	}
	#endregion
}
