/*
 * Shows and hides the stage menu panel, with close and back button effects and open and close
 * sounds. On show, three lock overlays are set together from the blitz-mode flag in game data, and
 * the new-message badge is refreshed. HideStageMenu is also registered by the friend, gift, item
 * shop and notice panels, so one hide message closes those panels together with this one.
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
using NtUniSdk.Unity3d;

public class ZZVRP_StageMenu : ZZViewReceiverPanel
{
	public override List<ViewReceiverMessageInformation> MessageInformations
	{
		get
		{
			if(messageInformations.Count <= 0)
			{
				messageInformations.Add (new ViewReceiverMessageInformation("ShowStageMenu","ShowStageMenu"));
				messageInformations.Add (new ViewReceiverMessageInformation("HideStageMenu","HideStageMenu"));
				messageInformations.Add (new ViewReceiverMessageInformation("StageMenuBack","HideBackButton"));
				messageInformations.Add (new ViewReceiverMessageInformation("StageMenuClose","HideCloseButton"));
				messageInformations.Add (new ViewReceiverMessageInformation("ShowNewMessageSDK","ShowNewMessageSDK"));
			}
			
			return messageInformations;
		}
	}
	
	public void ShowStageMenu(Hashtable _parameter)
	{
		// Cancels any deactivation still pending from HideStageMenu, so a quick reopen is not
		// switched off again.
		this.StopAllCoroutines();
		
		guiObjects["Panel - Animation"].SetActive(true);
		guiObjects["Panel - Animation"].animation.Play("Move_ShowMenu");
		
		//블리츠모드 켜 진 우편함 / 캐릭터도감 / 친구우편함 활성화됨
		ZZDP_Game gameData = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		// Until blitz mode is opened, all three lock overlays are shown. Once it is, all three are
		// cleared.
		if(gameData.IsBlitzModeOpened == false)
		{
			guiObjects["Panel - GatchaLock"].SetActive(true);
			guiObjects["Panel - CharacterLock"].SetActive(true);
			guiObjects["Panel - FriendLock"].SetActive(true);
		}
		else
		{
			guiObjects["Panel - GatchaLock"].SetActive(false);
			guiObjects["Panel - CharacterLock"].SetActive(false);
			guiObjects["Panel - FriendLock"].SetActive(false);
		}

		ShowCloseBackButtons();
		
		guiObjects["Sprite - BG_Gray"].SetActive(true);

		StartCoroutine(ZZSoundManager.Instance.PlayEffectWithDelay("5_ui_menushow", 0.15f, true));

		//new 뉴스 SDK 버전
		this.ShowNewMessageSDK(false);
	}

	public void HideStageMenu(Hashtable _parameter)
	{
		// If the panel is already hidden, return at once so repeated hide messages do not replay
		// the animation or the sound.
		if( guiObjects["Panel - Animation"].activeSelf == false )
			return;
		
		guiObjects["Panel - Animation"].animation.Play("Move_HideMenu");
		// Deactivation is deferred with a 0.5 s argument, so the panel stays active while
		// Move_HideMenu plays.
		StartCoroutine(guiObjects["Panel - Animation"].SetActive(false, 0.5f));
		
		guiObjects["Sprite - BG_Gray"].SetActive(false);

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

	public void ShowNewMessageSDK(bool _isUpdated)
	{
		// The badge is set only on the "netease" and "app_store" channels, from
		// IsNewMassageUpdated in game data. On any other channel it keeps its current state.
		if(SdkU3d.getAppChannel() == "netease" || SdkU3d.getAppChannel() == "app_store")
		{
			guiObjects["Sprite - NewMessage"].SetActive(ZZGlobalSingletonData<ZZDP_Game>.Instance.IsNewMassageUpdated);
		}
	}
}
