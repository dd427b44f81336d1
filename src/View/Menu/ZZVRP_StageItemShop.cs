/*
 * Drives the in-stage boost item shop. It shows and hides the panel and the buy and buy-complete
 * popups, and sets whether the three boost buttons can be pressed. UpdateItemCount compares the
 * player's gold with the single boost price GameDefine.BoostItemCost, and masks and disables all
 * three buttons together when gold is short. The buy popup shows that same price, with an icon and
 * a localized name both derived from the passed item name. A separate start-button routine
 * disables the stage enter button and plays its activate animation after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using solvoLix.View;
using solvoLix.Definition.Type;
using solvoLix.ExternalLibrary;
using solvoLix.Manager;
using solvoLix.GUI;
using solvoLix;
using System;
using tk2dRuntime;
using Packet.Web;
using UnityEngine.UI;

public class ZZVRP_StageItemShop : ZZViewReceiverPanel
{
	public override List<ViewReceiverMessageInformation> MessageInformations
	{
		get
		{
			if(messageInformations.Count <= 0)
			{
				messageInformations.Add (new ViewReceiverMessageInformation("HideStageItemShop","HideStageItemShop"));
				messageInformations.Add (new ViewReceiverMessageInformation("ShowBuyItemPanel","ShowBuyItemPanel"));
				messageInformations.Add (new ViewReceiverMessageInformation("HideBuyItemPanel","HideBuyItemPanel"));
				messageInformations.Add (new ViewReceiverMessageInformation("ShowBuyCompleteItemPanel","ShowBuyCompleteItemPanel"));
				messageInformations.Add (new ViewReceiverMessageInformation("HideBuyCompleteItemPanel","HideBuyCompleteItemPanel"));
				messageInformations.Add (new ViewReceiverMessageInformation("UpdateItemCount","UpdateItemCount"));
				// HideStageMenu closes this shop along with the other stage panels.
				messageInformations.Add (new ViewReceiverMessageInformation("HideStageMenu","HideStageItemShop"));
			}
			
			return messageInformations;
		}
	}
	
	public void ShowStageItemShop(Hashtable _parameter)
	{
		this.StopAllCoroutines();

		guiObjects["Panel - Animation"].SetActive(true);

		// Button availability is refreshed on every open, so gold spent since the last visit is
		// taken into account.
		UpdateItemCount(_parameter);
		
		guiObjects["Sprite - BG_Gray"].SetActive(true);

		StartCoroutine(ZZSoundManager.Instance.PlayEffectWithDelay("5_ui_menushow", 0.15f, true));
	}
	
	public void HideStageItemShop(Hashtable _parameter)
	{
		if( guiObjects["Panel - Animation"].activeSelf == false )
			return;
		
		// No hide animation is played here, and deactivation is deferred with a 0.2 s argument
		// instead of the 0.5 s used by the animated panels.
		StartCoroutine(guiObjects["Panel - Animation"].SetActive(false, 0.2f));
		guiObjects["Sprite - BG_Gray"].SetActive(false);

		ZZSoundManager.Instance.PlayEffect("6_ui_menugo",true);
	}

	public void ShowBuyItemPanel(Hashtable _parameter)
	{
		guiObjects["Panel - BuyItem"].SetActive(true);
		string itemName = (string)_parameter["itemName"];
		// The item name is used twice: as the icon suffix ("X" becomes "Icon_Item_X") and, below,
		// as the localization key for the displayed name.
		sprites["Sprite - ItemIcon"].SpriteName = "Icon_Item_" + itemName;
		// Every boost item shows the same price, GameDefine.BoostItemCost.
		labels["Label - PriceCount"].Text = GameDefine.BoostItemCost.ToString("#,##0");
		labels["Label - ItemName"].Text = ZZLocalizationManager.Instance.Get(itemName);
	}

	public void HideBuyItemPanel(Hashtable _parameter)
	{
		guiObjects["Panel - BuyItem"].SetActive(false);
	}

	public void ShowBuyCompleteItemPanel(Hashtable _parameter)
	{
		guiObjects["Panel - BuyCompleteItem"].SetActive(true);
		string itemName = (string)_parameter["itemName"];
		sprites["Sprite - Complete_ItemIcon"].SpriteName = "Icon_Item_" + itemName;
	}

	public void HideBuyCompleteItemPanel(Hashtable _parameter)
	{
		guiObjects["Panel - BuyCompleteItem"].SetActive(false);
	}

	public void UpdateItemCount(Hashtable _parameter)
	{
		// Gold equal to the cost counts as enough. When gold is short, disabling the colliders
		// keeps the masked buttons from receiving touches.
		if(ZZGlobalSingletonData<ZZDP_Game>.Instance.Gold < GameDefine.BoostItemCost)
		{
			//Mask 3개 보이고 
			guiObjects["Sprite - TimeBonusMask"].SetActive(true);
			guiObjects["Button - ItemTimeBonus"].GetComponent<BoxCollider>().enabled = false;

			guiObjects["Sprite - ComboBonusMask"].SetActive(true);
			guiObjects["Button - ItemComboBonus"].GetComponent<BoxCollider>().enabled = false;
			
			guiObjects["Sprite - EasyModeMask"].SetActive(true);
			guiObjects["Button - ItemEasyMode"].GetComponent<BoxCollider>().enabled = false;
		}
		else
		{
			guiObjects["Sprite - TimeBonusMask"].SetActive(false);
			guiObjects["Button - ItemTimeBonus"].GetComponent<BoxCollider>().enabled = true;
			
			guiObjects["Sprite - ComboBonusMask"].SetActive(false);
			guiObjects["Button - ItemComboBonus"].GetComponent<BoxCollider>().enabled = true;
			
			guiObjects["Sprite - EasyModeMask"].SetActive(false);
			guiObjects["Button - ItemEasyMode"].GetComponent<BoxCollider>().enabled = true;
		}
	}
	
	public void ShowStageStartButton(Hashtable _parameter)
	{
		// The collider is turned off at once, before the 1 s wait, so the button cannot be pressed
		// during the delay.
		guiObjects["Button - StageEnter"].collider.enabled = false;
		StartCoroutine(ShowStageStartButtonAnim());
	}
	
	private IEnumerator ShowStageStartButtonAnim()
	{
		yield return new WaitForSeconds(1f);
		guiObjects["Label - OK_Name"].SetActive(false);
		skelAnimators["Skel - ButtonBG"].Play("Activate", false);
	}
}
