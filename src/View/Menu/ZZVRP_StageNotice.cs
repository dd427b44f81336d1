/*
 * Shows and hides the stage notice panel and fills it with notice text from downloaded resources
 * each time it opens. Show and hide follow the other stage panels: a show/hide animation, a gray
 * background, close and back button effects, and a HideStageMenu route that closes it along with
 * the stage menu.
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

public class ZZVRP_StageNotice : ZZViewReceiverPanel
{
	public override List<ViewReceiverMessageInformation> MessageInformations
	{
		get
		{
			if(messageInformations.Count <= 0)
			{
				messageInformations.Add (new ViewReceiverMessageInformation("ShowStageNotice","ShowStageNotice"));
				messageInformations.Add (new ViewReceiverMessageInformation("HideStageNotice","HideStageNotice"));
				messageInformations.Add (new ViewReceiverMessageInformation("HideStageMenu","HideStageNotice"));
				messageInformations.Add (new ViewReceiverMessageInformation("StageNoticeBack","HideBackButton"));
				messageInformations.Add (new ViewReceiverMessageInformation("StageNoticeClose","HideCloseButton"));
			}
			
			return messageInformations;
		}
	}
	
	public void ShowStageNotice(Hashtable _parameter)
	{
		// Cancels any deactivation still pending from HideStageNotice and any running button
		// effect sequence.
		this.StopAllCoroutines();
		
		guiObjects["Panel - Animation"].SetActive(true);
		guiObjects["Panel - Animation"].animation.Play("Move_ShowMenu");
		
		ShowCloseBackButtons();
		
		guiObjects["Sprite - BG_Gray"].SetActive(true);

		StartCoroutine(ZZSoundManager.Instance.PlayEffectWithDelay("5_ui_menushow", 0.15f, true));


		// The notice is loaded on every open, so a newly downloaded notice replaces the old one.
		// If the resource is not a TextAsset, the "as" cast gives null and reading .text below
		// throws.
		TextAsset noticeText = ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.DownloadedResource.Load("H19_Notice") as TextAsset;
		// The target is a UnityEngine.UI Text component, not a tk2d label from the labels table.
		guiObjects["Text - Notice"].GetComponent<Text>().text = noticeText.text;

	}

	public void HideStageNotice(Hashtable _parameter)
	{
		// If the panel is already hidden, return at once so repeated hide messages do nothing.
		if( guiObjects["Panel - Animation"].activeSelf == false )
			return;
		
		guiObjects["Panel - Animation"].animation.Play("Move_HideMenu");
		// Deactivation is deferred with a 0.5 s argument while Move_HideMenu plays. Unlike the
		// gift and menu panels, no close sound is played.
		StartCoroutine(guiObjects["Panel - Animation"].SetActive(false, 0.5f));
		
		guiObjects["Sprite - BG_Gray"].SetActive(false);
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
}
