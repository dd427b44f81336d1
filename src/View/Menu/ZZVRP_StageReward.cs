/*
 * Shows the reward menu panel: the player's blitz total score and a scrolling list of the rewards
 * in ZZDataContainer_163. Rewards numbered below the current reward index are marked as checked.
 * As in the ranking panel, only the rows that fit on screen are created, and they are rebound to
 * other reward numbers as the list scrolls. Registered messages show and hide the panel with the
 * same slide clips and button effects.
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

public class ZZVRP_StageReward : ZZViewReceiverPanel
{
	#region private field
	private ZZGUIModifierScrollList scrollList = null;
	private ZZTk2dScrollListSort scrollListSort = null;

	private List<ZZData_Reward> rewardList = null;

	private int	rewardTotalCount = -1;
	#endregion

	#region public method
	#region Information Methods

	public override List<ViewReceiverMessageInformation> MessageInformations
	{
		get
		{
			if(messageInformations.Count <= 0)
			{
				messageInformations.Add(new ViewReceiverMessageInformation("ShowStageReward", "ShowStageReward"));
				messageInformations.Add(new ViewReceiverMessageInformation("HideStageReward", "HideStageReward"));
				// The ranking panel registers HideStageMenu too, so this message closes both
				// panels.
				messageInformations.Add(new ViewReceiverMessageInformation("HideStageMenu", "HideStageReward"));
				
				messageInformations.Add(new ViewReceiverMessageInformation("StageRewardBack", "HideBackButton"));
				messageInformations.Add(new ViewReceiverMessageInformation("StageRewardClose", "HideCloseButton"));
			}

			return messageInformations;
		}
	}

	#endregion
	
	#region Functional Methods

	public void ShowStageReward(Hashtable _parameter)
	{
		// Stops coroutines this panel started, such as the pending SetActive from HideStageReward,
		// before the panel is reopened.
		StopAllCoroutines();
		
		guiObjects["Panel - Animation"].SetActive(true);
		guiObjects["Panel - Animation"].animation.Play("Move_ShowMenu");

		UpdateRewardList(_parameter);

		ShowCloseBackButtons();

		guiObjects["Sprite - BG_Gray"].SetActive(true);
		
		StartCoroutine(ZZSoundManager.Instance.PlayEffectWithDelay("5_ui_menushow", 0.15f, true));
	}

	public void HideStageReward(Hashtable _parameter)
	{
		if(guiObjects["Panel - Animation"].activeSelf == false) return;
		
		guiObjects["Panel - Animation"].animation.Play("Move_HideMenu");
		StartCoroutine(ZZExt_GameObject.SetActive(guiObjects["Panel - Animation"], false, 0.5f));
		
		guiObjects["Sprite - BG_Gray"].SetActive(false);
	}

	public void UpdateRewardList( Hashtable _parameter )
	{
		// "#,##0" adds group separators and always prints at least one digit, so 1234567 becomes
		// "1,234,567" and 0 becomes "0".
		labels["Label - TotalScore"].Text = ZZGlobalSingletonData<ZZDP_Game>.Instance.BlitzTotalScore.ToString("#,##0");

		GameObject obj = Resources.Load<GameObject>("Panel - Reward");

		rewardList = ZZDataContainer_163.Instance.reward;

		rewardTotalCount = rewardList.Count;

		scrollList = scrollLists["ScrollableArea"];
		scrollList.Value = 0.0f;

		scrollListSort = scrollList.GetComponentInChildren<ZZTk2dScrollListSort>();
		scrollListSort.RemoveAllItem();
		scrollListSort.SetContentCount(rewardTotalCount);
		scrollListSort.Reposition();
		scrollListSort.updateScroll = OnScroll;

		int visibleItemCount = scrollListSort.GetVisibleItemCount();

		// The row count comes from GetVisibleItemCount alone. Each row receives a 1-based reward
		// number, itemIndex + 1.
		for(int itemIndex = 0; itemIndex < visibleItemCount; ++itemIndex)
		{
			GameObject newObj = Instantiate(obj) as GameObject;
			newObj.SendMessage("UpdateReward", itemIndex + 1);
			newObj.name += itemIndex.ToString("0000");
			scrollLists["ScrollableArea"].AddItem(newObj);

			// Rewards numbered below CurrentRewardIndex are marked. With CurrentRewardIndex 4,
			// rewards 1 to 3 are checked and reward 4 is not.
			if(itemIndex + 1 < ZZGlobalSingletonData<ZZDP_Game>.Instance.CurrentRewardIndex)
			{
				newObj.SendMessage("MarkRewardChecked", new Hashtable(), SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/// <summary>
	/// Row i shows reward number _beginIndex + i + 1, rows past rewardTotalCount are hidden, and
	/// _endIndex is unused. For example, with 20 rewards and _beginIndex 18, rows 0 and 1 show
	/// rewards 19 and 20, and later rows are hidden.
	/// </summary>
	public void OnScroll(int _beginIndex, int _endIndex)
	{
		int rewardIndex = _beginIndex;

		for(int itemIndex = 0; itemIndex < scrollList.Length; ++itemIndex, ++rewardIndex)
		{
			ZZVRP_Reward rewardPanel = scrollList.GetItem(itemIndex).GetComponent<ZZVRP_Reward>();

			rewardPanel.gameObject.SetActive(true);
			
			if( rewardTotalCount <= rewardIndex )
			{
				rewardPanel.gameObject.SetActive(false);
			}
			else
			{
				rewardPanel.UpdateReward(rewardIndex + 1);
				
				if(rewardIndex + 1 < ZZGlobalSingletonData<ZZDP_Game>.Instance.CurrentRewardIndex)
				{
					rewardPanel.SendMessage("MarkRewardChecked", new Hashtable(), SendMessageOptions.DontRequireReceiver);
				}
				else
				{
					// Rows are reused, so a check mark left from an earlier reward must be cleared
					// when the row now shows one not yet reached.
					rewardPanel.SendMessage("UnmarkRewardChecked", new Hashtable(), SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}

	public void ShowCloseBackButtons()
	{
		StartCoroutine(ShowCloseBackButtonFX());
	}
	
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
