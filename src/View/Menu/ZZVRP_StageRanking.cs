/*
 * Shows a menu panel with one scrolling ranking: either the story-stage ranking or a blitz
 * ranking, both read from server data held in a global singleton. Messages registered in
 * MessageInformations drive it. Showing the panel plays the slide-in clip, fills the list for the
 * current mode and starts the close/back button effects, while the blitz season and tire messages
 * refill the same list from another data set. Only as many row panels as fit on screen are
 * created, and the scroll callback rebinds those rows to the ranks now in view. The row whose uid
 * equals GameDefine.GetAID() is flashed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Packet.Web;
using solvoLix.Definition;
using solvoLix.Definition.Type;
using solvoLix.Manager;
using solvoLix.View;
using solvoLix.ExternalLibrary;
using solvoLix.GUI;
using UnityEngine;

public class ZZVRP_StageRanking : ZZViewReceiverPanel
{
	#region private field
	/// <summary>
	/// Rows from whichever blitz data set was loaded last. UpdateBlitzRankingList and
	/// BlitzRankingOnScroll both index into it, so it must be set before either runs.
	/// </summary>
	private INFINITE_INFO[] blitzRankList = null;
	private ZZGUIModifierScrollList blitzRankingScrollList = null;
	private ZZTk2dScrollListSort blitzRankingScrollListSort = null;
	
	private PROGRESS_INFO[] stageRankList = null;
	private ZZGUIModifierScrollList stageRankingScrollList = null;
	private ZZTk2dScrollListSort stageRankingScrollListSort = null;

	/// <summary>
	/// Row counts of the loaded lists, -1 until a list is first built. The scroll callbacks hide
	/// any reused row whose rank index reaches this count.
	/// </summary>
	private int blitzRankingTotalCount = -1;
	private int stageRankingTotalCount = -1;
	#endregion

	#region public method
	#region Information Methods

	public override List<ViewReceiverMessageInformation> MessageInformations
	{
		get
		{
			// The list is filled only on the first read, so later reads return the same entries
			// without duplicating them. Each second name matches a method of this class.
			if(messageInformations.Count <= 0)
			{
				messageInformations.Add(new ViewReceiverMessageInformation("ShowStageRanking", "ShowStageRanking"));
				messageInformations.Add(new ViewReceiverMessageInformation("HideStageRanking", "HideStageRanking"));
				// ZZVRP_StageReward registers HideStageMenu as well, so this one message closes
				// both panels.
				messageInformations.Add(new ViewReceiverMessageInformation("HideStageMenu", "HideStageRanking"));
				
				messageInformations.Add(new ViewReceiverMessageInformation("StageRankingBack", "HideBackButton"));
				messageInformations.Add(new ViewReceiverMessageInformation("StageRankingClose", "HideCloseButton"));
				
				messageInformations.Add(new ViewReceiverMessageInformation("UpdateBlitzTireRankingList", "UpdateBlitzTireRankingList"));
				messageInformations.Add(new ViewReceiverMessageInformation("UpdateBlitzSeasonRankingList", "UpdateBlitzSeasonRankingList"));
				
				messageInformations.Add(new ViewReceiverMessageInformation("UpdateBlitzRankingList", "UpdateBlitzRankingList"));
				messageInformations.Add(new ViewReceiverMessageInformation("UpdateRankingList", "UpdateRankingList"));
			}

			return messageInformations;
		}
	}

	#endregion
	
	#region Functional Methods

	public void ShowStageRanking(Hashtable _parameter)
	{
		// Stops every coroutine this panel started, such as the ZZExt_GameObject.SetActive
		// coroutine from HideStageRanking or an unfinished button effect, so none of them acts on
		// the panel being reopened.
		StopAllCoroutines();
		
		guiObjects["Panel - Animation"].SetActive(true);
		guiObjects["Panel - Animation"].animation.Play("Move_ShowMenu");

		UpdateRankingList(_parameter);

		ShowCloseBackButtons();

		guiObjects["Sprite - BG_Gray"].SetActive(true);
		
		StartCoroutine(ZZSoundManager.Instance.PlayEffectWithDelay("5_ui_menushow", 0.15f, true));
	}

	public void HideStageRanking(Hashtable _parameter)
	{
		// Returns early when the panel is already inactive, because HideStageMenu can arrive while
		// this panel is not open.
		if(guiObjects["Panel - Animation"].activeSelf == false) return;
		
		guiObjects["Panel - Animation"].animation.Play("Move_HideMenu");
		// Deactivating the object at once would cut off the Move_HideMenu clip just started, so it
		// is handed to a coroutine with a 0.5 second argument.
		StartCoroutine(ZZExt_GameObject.SetActive(guiObjects["Panel - Animation"], false, 0.5f));
		
		guiObjects["Sprite - BG_Gray"].SetActive(false);
	}

	public void UpdateRankingList( Hashtable _parameter )
	{
		// Stage mode shows the story ranking, and any other mode falls back to the blitz season
		// ranking. A plain show therefore never opens the tire ranking.
		if(ZZGlobalSingletonData<ZZDP_Game>.Instance.IsStageMode)
			UpdateStageRankingList();
		else
			UpdateBlitzSeasonRankingList();
	}

	public void UpdateBlitzSeasonRankingList()
	{
		labels["Label - Subtitle"].Text = ZZLocalizationManager.Instance.Get("BlitzAllRanking");

		blitzRankList = ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.InfinityRanking.rankings;

		UpdateBlitzRankingList(false);
	}
	
	public void UpdateBlitzTireRankingList()
	{
		labels["Label - Subtitle"].Text = ZZLocalizationManager.Instance.Get("BlitzTireRanking");

		blitzRankList = ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.InfinityTireRanking.rankings;

		UpdateBlitzRankingList(true);
	}
	
	/// <summary>
	/// Rebuilds the shared "ScrollableArea" list from blitzRankList, which the caller must set
	/// first. _isTire reaches only the rows created here; rows rebound on scroll receive the
	/// INFINITE_INFO entry itself.
	/// </summary>
	public void UpdateBlitzRankingList(bool _isTire = false)
	{
		GameObject mainMenuRankObj = Resources.Load<GameObject>("Panel - MainMenuRank");

		blitzRankingTotalCount = blitzRankList.Length;
		
		blitzRankingScrollList = scrollLists["ScrollableArea"];
		// The stage and blitz lists share this scroll area, so the scroll returns to the top and
		// rows left from the other ranking are removed before the new count is set.
		blitzRankingScrollList.Value = 0.0f;
		
		blitzRankingScrollListSort = blitzRankingScrollList.GetComponentInChildren<ZZTk2dScrollListSort>();
		blitzRankingScrollListSort.RemoveAllItem();
		blitzRankingScrollListSort.SetContentCount(blitzRankingTotalCount);
		blitzRankingScrollListSort.Reposition();
		// Replaces the callback set by UpdateStageRankingList, so only the list built last is
		// rebound while scrolling.
		blitzRankingScrollListSort.updateScroll = BlitzRankingOnScroll;

		int visibleItemCount = blitzRankingScrollListSort.GetVisibleItemCount();

		// Rows are capped by the list length. For example, 8 visible slots and 5 entries create 5
		// rows.
		visibleItemCount = Mathf.Min(visibleItemCount, blitzRankList.Length);

		for(int itemIndex = 0; itemIndex < visibleItemCount; ++itemIndex)
		{
			GameObject obj = Instantiate(mainMenuRankObj) as GameObject;
			obj.GetComponent<ZZVRP_MainMenuRank>().UpdateMainMenuRank(itemIndex, _isTire);
			obj.name += itemIndex.ToString("0000");
			blitzRankingScrollList.AddItem(obj);
			
			if(blitzRankList[itemIndex].uid == GameDefine.GetAID())
			{
				obj.SendMessage("FlashPanel", new Hashtable(), SendMessageOptions.DontRequireReceiver);
			}
		}
		
		guiObjects["Panel - BlitzRanking"].SetActive(true);
	}
	
	/// <summary>
	/// Row i shows rank _beginIndex + i; _endIndex is not used. For example, with 10 entries, 6
	/// rows and _beginIndex 7, rows 0 to 2 show ranks 7 to 9, and rows 3 to 5 (ranks 10 to 12) are
	/// hidden.
	/// </summary>
	public void BlitzRankingOnScroll(int _beginIndex, int _endIndex)
	{
		int rankIndex = _beginIndex;
		
		for(int itemIndex = 0; itemIndex < blitzRankingScrollList.Length; ++itemIndex, ++rankIndex)
		{
			ZZVRP_MainMenuRank mainMenuRank = blitzRankingScrollList.GetItem(itemIndex).GetComponent<ZZVRP_MainMenuRank>();
			
			// The row is reactivated first, so a row hidden near the end of an earlier scroll
			// comes back once it maps to a real rank again.
			mainMenuRank.gameObject.SetActive(true);
			
			if( blitzRankingTotalCount <= rankIndex )
			{
				mainMenuRank.gameObject.SetActive(false);
			}
			else
			{
				mainMenuRank.UpdateMainMenuRank(blitzRankList[rankIndex], rankIndex);
				
				if(blitzRankList[rankIndex].uid == GameDefine.GetAID())
				{
					mainMenuRank.SendMessage("FlashPanel", new Hashtable(), SendMessageOptions.DontRequireReceiver);
				}
				else
				{
					// Rows are reused for other ranks, so a row that flashed for the player must
					// be cleared when it now shows someone else.
					mainMenuRank.SendMessage("UnflashPanel", new Hashtable(), SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}

	/// <summary>
	/// Follows the same steps as UpdateBlitzRankingList, but for StoryModeRanking. Rows receive
	/// only their index, and no separate ranking panel is activated.
	/// </summary>
	private void UpdateStageRankingList()
	{
		labels["Label - Subtitle"].Text = ZZLocalizationManager.Instance.Get("StageRanking");
		
		GameObject mainMenuRankObj = Resources.Load<GameObject>("Panel - MainMenuRank");
		
		stageRankList = ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.StoryModeRanking;

		stageRankingTotalCount = stageRankList.Length;
		
		stageRankingScrollList = scrollLists["ScrollableArea"];
		stageRankingScrollList.Value = 0.0f;
		
		stageRankingScrollListSort = stageRankingScrollList.GetComponentInChildren<ZZTk2dScrollListSort>();
		stageRankingScrollListSort.RemoveAllItem();
		stageRankingScrollListSort.SetContentCount(stageRankingTotalCount);
		stageRankingScrollListSort.Reposition();
		stageRankingScrollListSort.updateScroll = StageRankingOnScroll;
		
		int visibleItemCount = stageRankingScrollListSort.GetVisibleItemCount();
		
		visibleItemCount = Mathf.Min(stageRankList.Length, visibleItemCount);
		
		for(int itemIndex = 0; itemIndex < visibleItemCount; ++itemIndex)
		{
			GameObject obj = Instantiate(mainMenuRankObj) as GameObject;
			obj.GetComponent<ZZVRP_MainMenuRank>().UpdateStageRank(itemIndex);
			obj.name += itemIndex.ToString("0000");
			stageRankingScrollList.AddItem(obj);
			
			if(stageRankList[itemIndex].uid == GameDefine.GetAID())
				obj.SendMessage("FlashPanel", new Hashtable(), SendMessageOptions.DontRequireReceiver);
		}
	}

	public void StageRankingOnScroll(int _beginIndex, int _endIndex)
	{
		int rankIndex = _beginIndex;
		
		for(int itemIndex = 0; itemIndex < stageRankingScrollList.Length; ++itemIndex, ++rankIndex)
		{
			ZZVRP_MainMenuRank mainMenuRank = stageRankingScrollList.GetItem(itemIndex).GetComponent<ZZVRP_MainMenuRank>();
			
			mainMenuRank.gameObject.SetActive(true);
			
			if( stageRankingTotalCount <= rankIndex )
			{
				mainMenuRank.gameObject.SetActive(false);
			}
			else
			{
				mainMenuRank.UpdateStageRank(rankIndex);
				
				if( stageRankList[rankIndex].uid == GameDefine.GetAID() )
					mainMenuRank.SendMessage("FlashPanel", new Hashtable(), SendMessageOptions.DontRequireReceiver);
				else
					mainMenuRank.SendMessage("UnflashPanel", new Hashtable(), SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public void ShowCloseBackButtons()
	{
		StartCoroutine(ShowCloseBackButtonFX());
	}
	
	/// <summary>
	/// Both buttons play Appear 0.2 seconds after the call and switch to Idle 1.8 seconds after it.
	/// </summary>
	public IEnumerator ShowCloseBackButtonFX()
	{
		yield return new WaitForSeconds(0.2f);
		
		skelAnimators["FX - ButtonClose"].PlayWithoutReset("Appear", false, 1.0f);
		skelAnimators["FX - ButtonBack"].PlayWithoutReset("Appear", false, 1.0f);

		yield return new WaitForSeconds(1.6f);
		
		skelAnimators["FX - ButtonClose"].PlayWithoutReset("Idle", true, 1.0f);
		skelAnimators["FX - ButtonBack"].PlayWithoutReset("Idle", true, 1.0f);
	}
	
	public void HideCloseButton( Hashtable _param )
    {
        skelAnimators["FX - ButtonClose"].PlayWithoutReset("Vanish", false, 1.0f);
    }

    public void HideBackButton( Hashtable _param )
    {
        skelAnimators["FX - ButtonBack"].PlayWithoutReset("Vanish", false, 1.0f);
    }

	#endregion
	#endregion
}
