/*
 * Shows and hides the stage friend panel and fills its friend list from a small, reused set of
 * item instances. UpdateGameFriendList reads the follow-friend list from game data and creates
 * only as many items as fit in view. It then registers FriendListOnScroll, which rebinds those
 * same instances to whatever rows have scrolled into view. The fields friendList, friendTotalCount
 * and friendScrollList are set by UpdateGameFriendList and read by the scroll callback, so a list
 * must have been built before scrolling. A toggle message switches between a cash tab and a gold
 * tab, and the close and back buttons get a timed appear animation.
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

public class ZZVRP_StageFriend : ZZViewReceiverPanel
{
	/// <summary>
	/// Starts on the gold (game) tab. ShowStageFriend does not reset it, so the last chosen tab is
	/// kept when the panel is reopened.
	/// </summary>
	private bool isCashTabOn = false;

	private List<ZZDP_Friend> friendList = null;
	private ZZGUIModifierScrollList friendScrollList = null;
	private ZZTk2dScrollListSort friendScrollListSort = null;
	/// <summary>
	/// Stays -1 until the first list build.
	/// </summary>
	private int friendTotalCount = -1;

	public override List<ViewReceiverMessageInformation> MessageInformations
	{
		get
		{
			// Filled only while empty, so repeated reads add no duplicate entries. The second
			// string of each pair names the method here that handles the message. Because
			// HideStageMenu is routed here too, closing the stage menu also closes this panel.
			if(messageInformations.Count <= 0)
			{
				messageInformations.Add (new ViewReceiverMessageInformation("ShowStageFriend","ShowStageFriend"));
				messageInformations.Add (new ViewReceiverMessageInformation("HideStageFriend","HideStageFriend"));
				messageInformations.Add (new ViewReceiverMessageInformation("HideStageMenu","HideStageFriend"));
				messageInformations.Add (new ViewReceiverMessageInformation("StageFriendBack","HideBackButton"));
				messageInformations.Add (new ViewReceiverMessageInformation("StageFriendClose","HideCloseButton"));
				messageInformations.Add (new ViewReceiverMessageInformation("ToggleStageFriendTab","ToggleStageFriendTab"));
				messageInformations.Add (new ViewReceiverMessageInformation("UpdateGameFriendList","UpdateGameFriendList"));
			}
			
			return messageInformations;
		}
	}

	public void ShowStageFriend(Hashtable _parameter)
	{
		// Stops any deactivation coroutine still pending from HideStageFriend, which could
		// otherwise switch the panel off right after it is shown. This also stops any button
		// effect sequence that is still running.
		this.StopAllCoroutines();
		
		guiObjects["Panel - Animation"].SetActive(true);
		guiObjects["Panel - Animation"].animation.Play("Move_ShowMenu");
		
		ShowCloseBackButtons();
		
		guiObjects["Sprite - BG_Gray"].SetActive(true);

		UpdateGameFriendList(_parameter);
	}
	
	public void HideStageFriend(Hashtable _parameter)
	{
		// If the panel is already hidden, return at once. This keeps repeated hide messages, such
		// as HideStageMenu, from replaying the hide animation.
		if( guiObjects["Panel - Animation"].activeSelf == false )
			return;
		
		guiObjects["Panel - Animation"].animation.Play("Move_HideMenu");
		// Deactivation runs as a coroutine with a 0.5 s argument instead of at once, so the panel
		// stays active while Move_HideMenu plays.
		StartCoroutine(guiObjects["Panel - Animation"].SetActive(false, 0.5f));
		
		guiObjects["Sprite - BG_Gray"].SetActive(false);
	}

	public void UpdateGameFriendList(Hashtable _parameter)
	{
        friendList = ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.GameFriends.GetShowFollowFriendList();
		// The count is cached before the scroll callback is assigned, because FriendListOnScroll
		// checks row indexes against it.
		friendTotalCount = friendList.Count;
		
		friendScrollList = scrollLists["ScrollableArea"];
		// Resets the scroll position to the start before the old items are removed and the new
		// content count is set.
		friendScrollList.Value = 0;
		
		friendScrollListSort = friendScrollList.GetComponentInChildren<ZZTk2dScrollListSort>();
		friendScrollListSort.RemoveAllItem();
		friendScrollListSort.SetContentCount(friendTotalCount);
		friendScrollListSort.Reposition();
		friendScrollListSort.updateScroll = FriendListOnScroll;
		
		GameObject item = Resources.Load<GameObject>("Panel - FriendItem");
		int visibleItemCount = friendScrollListSort.GetVisibleItemCount();
		// Never creates more instances than there are friends. With an empty list, no items are
		// made.
		visibleItemCount = Mathf.Min(visibleItemCount, friendTotalCount);
		
		for( int i = 0 ; i < visibleItemCount ; ++i )
		{
			GameObject instance = Instantiate(item) as GameObject;
			instance.GetComponent<ZZVRP_FriendItem>().UpdateFriendItem(friendList[i], i);
			// A suffix such as "0003" keeps instance names distinct and in list order.
			instance.name += i.ToString("0000");
			friendScrollList.AddItem(instance);
		}
	}
	
	public void FriendListOnScroll(int _beginIndex, int _endIndex)
	{
		// Pooled instance i shows data row _beginIndex + i, and instances past the end are hidden.
		// For example, with 12 friends, 5 instances and _beginIndex 9, rows 9, 10 and 11 are shown
		// and the last two instances are hidden.
		int newIndex = _beginIndex;
		
		for( int i = 0 ; i < friendScrollList.Length ; ++i )
		{
			ZZVRP_FriendItem item = friendScrollList.GetItem(i).GetComponent<ZZVRP_FriendItem>();
			// The item is reactivated first, so an instance hidden at the end of an earlier scroll
			// comes back once a row exists for it again.
			item.gameObject.SetActive(true);
			
			if( friendTotalCount <= newIndex )
			{
				item.gameObject.SetActive(false);
			}
			else
			{
				item.UpdateFriendItem(friendList[newIndex], newIndex);
			}
			
			newIndex++;
		}
	}
	
	//close버튼 back버튼
	public void ShowCloseBackButtons()
	{
		StartCoroutine(ShowCloseBackButtonFX());
	}
	
	public IEnumerator ShowCloseBackButtonFX()
	{
		// Appear starts 0.2 s after the call and Idle 1.6 s after that, 1.8 s in total.
		// StopAllCoroutines in ShowStageFriend cancels a sequence that is still running.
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
	
	public void ToggleStageFriendTab(Hashtable _parameter)
	{
		// Toggle messages are ignored while the panel is hidden.
		if( guiObjects["Panel - Animation"].activeSelf == false )
			return;
		
		if(isCashTabOn == false)
		{
			ShowRealPanel(_parameter);
		}
		else
		{
			ShowGamePanel(_parameter);
		}
	}
	
	public void ShowRealPanel(Hashtable _param)
	{
		// Each _P/_N sprite and label pair is set opposite to each other, as are the Real and Game
		// scroll groups, so one of each pair is visible. ShowGamePanel reverses every line.
		isCashTabOn = true;
		
		guiObjects["Sprite - CashTab_P"].SetActive(true);
		guiObjects["Sprite - CashTab_N"].SetActive(false);
		guiObjects["Sprite - GoldTab_P"].SetActive(false);
		guiObjects["Sprite - GoldTab_N"].SetActive(true);
		
		guiObjects["Label - CashTab_P"].SetActive(true);
		guiObjects["Label - CashTab_N"].SetActive(false);
		guiObjects["Label - GoldTab_P"].SetActive(false);
		guiObjects["Label - GoldTab_N"].SetActive(true);
		
		guiObjects["Sprite - CashIcon"].SetActive(true);
		guiObjects["Sprite - GoldIcon"].SetActive(false);
		
		guiObjects["Group - Game Scroll List"].SetActive(false);
		guiObjects["Group - Real Scroll List"].SetActive(true);
	}
	
	public void ShowGamePanel(Hashtable _param)
	{
		isCashTabOn = false;
		
		guiObjects["Sprite - CashTab_P"].SetActive(false);
		guiObjects["Sprite - CashTab_N"].SetActive(true);
		guiObjects["Sprite - GoldTab_P"].SetActive(true);
		guiObjects["Sprite - GoldTab_N"].SetActive(false);
		
		guiObjects["Label - CashTab_P"].SetActive(false);
		guiObjects["Label - CashTab_N"].SetActive(true);
		guiObjects["Label - GoldTab_P"].SetActive(true);
		guiObjects["Label - GoldTab_N"].SetActive(false);
		
		guiObjects["Sprite - CashIcon"].SetActive(false);
		guiObjects["Sprite - GoldIcon"].SetActive(true);
		
		guiObjects["Group - Game Scroll List"].SetActive(true);
		guiObjects["Group - Real Scroll List"].SetActive(false);	
	}
}
