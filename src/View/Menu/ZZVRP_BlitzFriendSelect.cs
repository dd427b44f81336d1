/*
 * Runs the Blitz friend-selection panel by answering view messages that show or hide panels, fill
 * a recycled scroll list of friends, show one chosen friend in a pop-up and animate the start
 * button. UpdateSelectFriendList copies the player's friends into friendList, creates only the
 * visible rows and registers FriendListOnScroll, which rebinds those same rows to the slice in
 * view. The scroll callback relies on UpdateSelectFriendList having run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using solvoLix.ExternalLibrary;
using solvoLix.GUI;
using solvoLix.View;
using solvoLix.Definition.Type;

public class ZZVRP_BlitzFriendSelect : ZZViewReceiverPanel
{
	ZZGUIModifierScrollList friendScrollList;
	ZZTk2dScrollListSort friendScrollListSort;

	List<ZZDP_Friend> friendList = new List<ZZDP_Friend>();
	/// <summary>
	/// Stays -1 until the first list update; afterwards FriendListOnScroll hides any pooled row
	/// whose data index reaches this count.
	/// </summary>
	int friendTotalCount = -1;

	//=============================================================================================

	#region ZZViewReceiverPanel Members
	public override List<ViewReceiverMessageInformation> MessageInformations
	{
		get
		{
			// Filled once on first read; each entry pairs an incoming message with the method to
			// call, and ShowBlitzEnter is routed to ShowBlitzStartButton.
			if (messageInformations.Count <= 0)
			{
				messageInformations.Add(new ViewReceiverMessageInformation("ShowSelectFriend", "ShowSelectFriend"));
				messageInformations.Add(new ViewReceiverMessageInformation("HideSelectFriend", "HideSelectFriend"));
				messageInformations.Add(new ViewReceiverMessageInformation("ShowSelectedFriendPopUp", "ShowSelectedFriendPopUp"));
				messageInformations.Add(new ViewReceiverMessageInformation("HideSelectedFriendPopUp", "HideSelectedFriendPopUp"));
				messageInformations.Add(new ViewReceiverMessageInformation("ShowBlitzEnter", "ShowBlitzStartButton"));
				messageInformations.Add(new ViewReceiverMessageInformation("UpdateSelectFriendList", "UpdateSelectFriendList"));
			}
			return messageInformations;
		}
	}

	#endregion

	//=============================================================================================

	public void ShowSelectFriend(Hashtable _parameter)
	{
		guiObjects["Panel - Animation"].SetActive(true);
		guiObjects["Sprite - BG_Gray"].SetActive(true);
		UpdateSelectFriendList(_parameter);
	}

	public void HideSelectFriend(Hashtable _parameter)
	{
		guiObjects["Panel - Animation"].SetActive(false);
	}

	public void UpdateSelectFriendList(Hashtable _parameter)
	{
		friendList.Clear();
		friendList.AddRange(ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.GameFriends.GetShowSelectFriendList());
		friendTotalCount = friendList.Count;

		friendScrollList = scrollLists["ScrollableArea"];
		// Scroll position returns to the top before the content is replaced.
		friendScrollList.Value = 0;
		friendScrollListSort = friendScrollList.GetComponentInChildren<ZZTk2dScrollListSort>();
		friendScrollListSort.RemoveAllItem();
		friendScrollListSort.SetContentCount(friendTotalCount);
		friendScrollListSort.Reposition();
		friendScrollListSort.updateScroll = new ZZTk2dScrollListSort.OnScroll(FriendListOnScroll);


		//create item for scroll
		GameObject prefabFriendItem = Resources.Load<GameObject>("Panel - FriendItem");
		int numRows = friendScrollListSort.GetVisibleItemCount();
		// Rows are capped by both screen space and friend count, e.g. 30 friends and 6 visible
		// rows give 6 rows, while 2 friends give 2.
		numRows = Mathf.Min(friendList.Count, numRows);
		for (int i=0; i<numRows; ++i)
		{
			GameObject itemFriend = Instantiate(prefabFriendItem) as GameObject;
			var itemFriendComp = itemFriend.GetComponent<ZZVRP_FriendItem>();

			// In the BlitzFriendEnter tutorial section, the first row's leader id and exp are
			// written onto the same friend object held in friendList.
			if (ZZGlobalSingletonData<ZZDP_Game>.Instance.CurrentTutorialSection.Equals("BlitzFriendEnter") && i == 0)
			{
				var tutorialFriend = friendList[i];
				tutorialFriend.FriendData.leader.id = 3005;
				tutorialFriend.FriendData.leader.exp = 0;
				itemFriendComp.UpdateFriendItem(tutorialFriend, i);
			}
			else
			{
				itemFriendComp.UpdateFriendItem(friendList[i], i);
			}

			// Appends a zero-padded row number, e.g. row 3 gets 0003.
			itemFriend.name = itemFriend.name + i.ToString("0000");
			friendScrollList.AddItem(itemFriend);
		}
	}

	public void FriendListOnScroll(int _beginIndex, int _endIndex)
	{
		// Rows are rebound in order from _beginIndex; with 20 friends, 5 rows and _beginIndex 17,
		// rows 0-2 show friends 17-19 and rows 3-4 are hidden.
		var index = _beginIndex;
		for (int i=0; i<friendScrollList.Length; i++)
		{
			var friend = friendScrollList.GetItem(i).GetComponent<ZZVRP_FriendItem>();
			// Re-enabled first so a row hidden on an earlier scroll returns once data is back in
			// range.
			friend.gameObject.SetActive(true);
			if (friendTotalCount <= index)
			{
				friend.gameObject.SetActive(false);
				continue;
			}
			friend.UpdateFriendItem(friendList[index], index);
			index++;
		}
	}

	public void ShowSelectedFriendPopUp(Hashtable _parameter)
	{
		// Removes the earlier copy so the pop-up holds one friend item; Destroy completes at the
		// end of the frame.
		if (guiObjects["Panel - SelectedFriendItem"].transform.childCount > 0)
		{
			Destroy(guiObjects["Panel - SelectedFriendItem"].transform.GetChild(0).gameObject);
		}
		guiObjects["Panel - SelectedFriend"].SetActive(true);
		// The as cast gives null when the entry is missing or of another type.
		ZZDP_Friend selectedFriend = _parameter["selectedFriend"] as ZZDP_Friend;

		var prefabFriendItem = Resources.Load<GameObject>("Panel - FriendItem");
		var itemFriend = Instantiate(prefabFriendItem) as GameObject;
		itemFriend.transform.parent = guiObjects["Panel - SelectedFriendItem"].transform;
		itemFriend.transform.localPosition = Vector3.zero;

		var itemFriendComp = itemFriend.GetComponent<ZZVRP_FriendItem>();
		itemFriendComp.UpdateFriendItem (selectedFriend, 0);
		itemFriendComp.UpdateFollowButton (false);
	}

	public void HideSelectedFriendPopUp(Hashtable _parameter)
	{
		guiObjects["Panel - SelectedFriend"].SetActive(false);
	}

	public void ShowBlitzStartButton(Hashtable _parameter)
	{
		// Clicks on the ready button are blocked at once, a second before the OK label hides and
		// the Activate animation plays.
		guiObjects["Button - BlitzReady"].collider.enabled = false;
		StartCoroutine(ShowBlitzStartButtonAnim());

	}
	IEnumerator ShowBlitzStartButtonAnim()
	{
		yield return new WaitForSeconds(1f);
		guiObjects["Label - OK_Name"].SetActive(false);
		skelAnimators["Skel - ButtonBG"].Play("Activate", false, 1.0f);
	}

	//=============================================================================================
}
