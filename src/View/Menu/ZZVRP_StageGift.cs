/*
 * Shows and hides the stage gift panel, lists the received gifts, and opens a confirm popup that
 * previews a single gift. UpdateStageGiftList takes the gift array from received server data,
 * builds only enough item instances to fill the view, and registers GiftListOnScroll to rebind
 * those instances as the list scrolls. Both methods read the giftList, giftItemTotalCount and
 * giftScrollList fields, so the scroll callback depends on a list build having run first. Opening
 * and closing play menu sounds, and HideStageMenu is routed here as well.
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

public class ZZVRP_StageGift : ZZViewReceiverPanel
{
	private GIFT_INFO[] giftList = null;
	private ZZGUIModifierScrollList giftScrollList = null;
	private ZZTk2dScrollListSort giftScrollListSort = null;
	private int giftItemTotalCount = -1;

	public override List<ViewReceiverMessageInformation> MessageInformations
	{
		get
		{
			if(messageInformations.Count <= 0)
			{
				messageInformations.Add (new ViewReceiverMessageInformation("ShowStageGift","ShowStageGift"));
				messageInformations.Add (new ViewReceiverMessageInformation("HideStageGift","HideStageGift"));
				messageInformations.Add (new ViewReceiverMessageInformation("HideStageMenu","HideStageGift"));
				messageInformations.Add (new ViewReceiverMessageInformation("StageGiftBack","HideBackButton"));
				messageInformations.Add (new ViewReceiverMessageInformation("StageGiftClose","HideCloseButton"));

				messageInformations.Add (new ViewReceiverMessageInformation("ShowStageGiftConfirm","ShowStageGiftConfirm"));
				messageInformations.Add (new ViewReceiverMessageInformation("HideStageGiftConfirm","HideStageGiftConfirm"));

				messageInformations.Add (new ViewReceiverMessageInformation("UpdateStageGiftList","UpdateStageGiftList"));
			}
			
			return messageInformations;
		}
	}

	public void ShowStageGift(Hashtable _parameter)
	{
		// Cancels any deactivation still pending from HideStageGift and any running button effect
		// sequence, so a quick reopen is not undone.
		this.StopAllCoroutines();
		
		guiObjects["Panel - Animation"].SetActive(true);
		guiObjects["Panel - Animation"].animation.Play("Move_ShowMenu");
		
		ShowCloseBackButtons();
		
		guiObjects["Sprite - BG_Gray"].SetActive(true);

		// Started after StopAllCoroutines above, so this delayed open sound is not cancelled by
		// it. It plays 0.15 s after the panel appears.
		StartCoroutine(ZZSoundManager.Instance.PlayEffectWithDelay("5_ui_menushow", 0.15f, true));

		UpdateStageGiftList(_parameter);
	}

	public void UpdateStageGiftList(Hashtable _parameter)
	{
		giftList = ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.GiftAll.gifts;
		// Length is read with no null check, so gifts must be non-null. An empty array yields no
		// items.
		giftItemTotalCount = giftList.Length;
		
		giftScrollList = scrollLists["ScrollableArea"];
		giftScrollList.Value = 0;
		
		giftScrollListSort = giftScrollList.GetComponentInChildren<ZZTk2dScrollListSort>();
		giftScrollListSort.RemoveAllItem();
		giftScrollListSort.SetContentCount(giftItemTotalCount);
		giftScrollListSort.Reposition();
		giftScrollListSort.updateScroll = GiftListOnScroll;
		
		GameObject item = Resources.Load<GameObject>("Panel - GiftItem");
		int visibleItemCount = giftScrollListSort.GetVisibleItemCount();
		// Caps the instance count at the number of gifts.
		visibleItemCount = Mathf.Min(visibleItemCount, giftItemTotalCount);
		
		for( int i = 0 ; i < visibleItemCount ; ++i )
		{
			GameObject instance = Instantiate(item) as GameObject;
			instance.GetComponent<ZZVRP_GiftItem>().UpdateGiftItem(giftList[i], i);
			instance.name += i.ToString("0000");
			giftScrollList.AddItem(instance);
		}
	}
	
	public void GiftListOnScroll(int _beginIndex, int _endIndex)
	{
		// Uses the same recycling as the friend list: instance i gets gift _beginIndex + i. For
		// example, with 3 gifts, 4 instances and _beginIndex 0, the fourth instance is hidden.
		int newIndex = _beginIndex;
		
		for( int i = 0 ; i < giftScrollList.Length ; ++i )
		{
			ZZVRP_GiftItem item = giftScrollList.GetItem(i).GetComponent<ZZVRP_GiftItem>();
			// The item is reactivated before the bounds check, so previously hidden instances
			// return when rows exist for them.
			item.gameObject.SetActive(true);
			
			if( giftItemTotalCount <= newIndex )
			{
				item.gameObject.SetActive(false);
			}
			else
			{
				item.UpdateGiftItem(giftList[newIndex], newIndex);
			}
			
			newIndex++;
		}
	}
	
	public void HideStageGift(Hashtable _parameter)
	{
		// If the panel is already hidden, return at once so repeated hide messages do nothing.
		if( guiObjects["Panel - Animation"].activeSelf == false )
			return;
		
		guiObjects["Panel - Animation"].animation.Play("Move_HideMenu");
		StartCoroutine(guiObjects["Panel - Animation"].SetActive(false, 0.5f));
		
		guiObjects["Sprite - BG_Gray"].SetActive(false);

		// The close sound plays at once, unlike the delayed open sound.
		ZZSoundManager.Instance.PlayEffect("6_ui_menugo",true);
	}
	
	//close버튼 back버튼
	public void ShowCloseBackButtons()
	{
		StartCoroutine(ShowCloseBackButtonFX());
	}
	
	public IEnumerator ShowCloseBackButtonFX()
	{
		yield return new WaitForSeconds(.2f);
		skelAnimators["FX - ButtonClose"].PlayWithoutReset("Appear", false);
		skelAnimators["FX - ButtonBack"].PlayWithoutReset("Appear", false);
		
		yield return new WaitForSeconds(1.6f);
		skelAnimators["FX - ButtonClose"].PlayWithoutReset("Idle", true);
		skelAnimators["FX - ButtonBack"].PlayWithoutReset("Idle", true);
	}
	
	public void HideCloseButton(Hashtable _param)
	{
		skelAnimators["FX - ButtonClose"].PlayWithoutReset("Vanish", false);
	}
	
	public void HideBackButton(Hashtable _param)
	{
		skelAnimators["FX - ButtonBack"].PlayWithoutReset("Vanish", false);
	}

	public void ShowStageGiftConfirm(GIFT_INFO _giftInfo)
	{
		// The preview is rebuilt on each call: the old children of the anchor are destroyed and
		// one fresh gift item is made for this gift.
		guiObjects["Panel - GetGiftItemConfirm"].SetActive(true);

		foreach(Transform child in guiObjects["Panel - GiftItemAnchor"].transform)
		{
			// Destroy takes effect at the end of the frame, so the children being looped over stay
			// in place during the loop.
			Destroy(child.gameObject);
		}

		GameObject item = Resources.Load<GameObject>("Panel - GiftItem");
		GameObject instance = Instantiate(item) as GameObject;

		// Setting parent keeps the world position and scale, so the local position and scale are
		// reset to put the item at the anchor's origin at its own size.
		instance.transform.parent = guiObjects["Panel - GiftItemAnchor"].transform;
		instance.transform.localPosition = Vector3.zero;
		instance.transform.localScale = Vector3.one;
		
		instance.GetComponent<ZZVRP_GiftItem>().UpdateGiftItemPreview(_giftInfo);
	}

	public void HideStageGiftConfirm(Hashtable _parameter)
	{
		// Only the popup is hidden. The preview instance stays under the anchor until the next
		// ShowStageGiftConfirm replaces it.
		guiObjects["Panel - GetGiftItemConfirm"].SetActive(false);
	}
}
