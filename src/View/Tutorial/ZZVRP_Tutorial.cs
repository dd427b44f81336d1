/*
 * Runs a tutorial overlay that answers three named view messages: show the mask only, rebuild the
 * panel for the current tutorial step, or animate out and tear down. The rebuild finds the step
 * record for the game's current section and section count, fills the dialog, spawns up to two
 * highlight prefabs under named GUI objects, and routes the advance action to a highlight or to
 * the Next button. It then starts an appear or idle coroutine. highlight1 and highlight2 are
 * shared by the rebuild, the coroutines and RemoveHighlights, and each rebuild destroys the
 * previous pair first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using solvoLix.Definition.Type;
using solvoLix.View;
using solvoLix.Manager;

public class ZZVRP_Tutorial : ZZViewReceiverPanel
{
	/// <summary>
	/// Hold the highlights made by the last update so the next update or the cleanup can destroy
	/// them; a slot with no section holds an empty placeholder GameObject.
	/// </summary>
	GameObject highlight1;
	GameObject highlight2;
	
	#region MessageInformations
	public override List<ViewReceiverMessageInformation> MessageInformations
    {
        get
        {
            // Filled once on first access; each entry repeats a name that matches one of the
            // receiver methods below.
            if (messageInformations.Count <= 0)
            {
                messageInformations.Add(new ViewReceiverMessageInformation("UpdateTutorialPanel", "UpdateTutorialPanel"));
                messageInformations.Add(new ViewReceiverMessageInformation("TutorialCleanUp", "TutorialCleanUp"));
                messageInformations.Add(new ViewReceiverMessageInformation("EnableTutorialMask", "EnableTutorialMask"));
            }
            return messageInformations;
        }
    }
	#endregion
	
	#region Receiver
	public void EnableTutorialMask(Hashtable _parameter)
	{
		// Turns on the mask layer but keeps the visible dialog and highlight layer hidden.
		guiObjects["Panel - Animation"].SetActive(true);
		guiObjects["Panel - Visible"].SetActive(false);
	}
	
	public void UpdateTutorialPanel(Hashtable _parameter)
	{
		bool isAppear = true;
		// Only the key's presence matters; its value is ignored, and it selects the idle animation
		// instead of the appear one.
		if(_parameter.ContainsKey("ShowNoAnimation")) isAppear = false;
		
		guiObjects["Panel - Animation"].SetActive(true);
		guiObjects["Panel - Visible"].SetActive(true);
		
		// Clears the previous step's highlights, including empty placeholders, before new ones are
		// made.
		RemoveHighlights();
		
		ZZDP_Game gameDP = ZZGlobalSingletonData<ZZDP_Game>.Instance;
        // Picks the first tutorial record whose section and sectionCount both equal the game's
        // current values.
        ZZData_Tutorial tutorialData = ZZDataContainer_163.Instance.tutorialstage.Find(item => item.section == gameDP.CurrentTutorialSection && item.sectionCount == gameDP.CurrentTutorialSectionCount);
		
		if(!string.IsNullOrEmpty(tutorialData.dialogTitle))
		{
			guiObjects["Panel - Dialog"].SetActive(true);
			
			// Any ghostType other than exactly "female" shows the male skeleton.
			if(tutorialData.ghostType.Equals("female"))
			{
				guiObjects["Skel - GhostM"].SetActive(false);
				guiObjects["Skel - GhostF"].SetActive(true);
			}
			else
			{
				guiObjects["Skel - GhostM"].SetActive(true);
				guiObjects["Skel - GhostF"].SetActive(false);
			}
			
			labels["Label - Title"].Text = ZZLocalizationManager.Instance.Get(tutorialData.dialogTitle);
			labels["Label - Desc"].Text = ZZLocalizationManager.Instance.Get(tutorialData.dialogDesc);
			Point2D pos = tutorialData.GetDialogPosition();
			guiObjects["Panel - Dialog"].transform.localPosition = new Vector3(pos.x, pos.y, 0f);
		}
		else
		{
			guiObjects["Panel - Dialog"].SetActive(false);
		}
		
		GameObject highlightPrefab = Resources.Load<GameObject>("Panel - TutorialHighlight");
		
		// A slot without a section gets an empty GameObject, so later SendMessage and Destroy
		// calls have an object and the field no longer refers to the destroyed highlight; a slot
		// with a section is filled below.
		highlight1 = string.IsNullOrEmpty(tutorialData.highlight1Section) ? new GameObject() : null;
		highlight2 = string.IsNullOrEmpty(tutorialData.highlight2Section) ? new GameObject() : null;
		if(!string.IsNullOrEmpty(tutorialData.highlight1Section))
		{
			highlight1 = Instantiate(highlightPrefab) as GameObject;
			highlight1.transform.parent = guiObjects[tutorialData.GetHighlight1Section()].transform; 
			Point2D pos = tutorialData.GetHighlight1Position();
			highlight1.transform.localPosition = new Vector3(pos.x, pos.y, 0f);
			highlight1.SendMessage("InitHighlight", 1);
			// The pointer shows only on the highlight whose number equals buttonType and only if
			// pointerType is non-empty; with buttonType "1", highlight1 enables it and highlight2
			// disables it.
			if(!string.IsNullOrEmpty(tutorialData.pointerType) && tutorialData.buttonType.Equals("1"))
				highlight1.SendMessage("EnablePointer");
			else
				highlight1.SendMessage("DisablePointer");
		}
		
		if(!string.IsNullOrEmpty(tutorialData.highlight2Section))
		{
			highlight2 = Instantiate(highlightPrefab) as GameObject;
			highlight2.transform.parent = guiObjects[tutorialData.GetHighlight2Section()].transform; 
			Point2D pos = tutorialData.GetHighlight2Position();
			highlight2.transform.localPosition = new Vector3(pos.x, pos.y, 0f);
			highlight2.SendMessage("InitHighlight", 2);
			if(!string.IsNullOrEmpty(tutorialData.pointerType) && tutorialData.buttonType.Equals("2"))
				highlight2.SendMessage("EnablePointer");
			else
				highlight2.SendMessage("DisablePointer");
		}
		
		// A non-empty buttonType hides Next and moves the advance action onto a highlight: "2"
		// targets highlight2, any other value targets highlight1. The handler name defaults to
		// OnClickTutorialNext unless buttonFunc is set.
		if(!string.IsNullOrEmpty(tutorialData.buttonType))
		{
			guiObjects["Button - Next"].SetActive(false);
			
			string buttonFuncName = "OnClickTutorialNext";
			
			if(!string.IsNullOrEmpty(tutorialData.buttonFunc))
				buttonFuncName = tutorialData.buttonFunc;
			
			if(tutorialData.buttonType.Equals("2"))
				highlight2.SendMessage("EnableButton", buttonFuncName);
			else
				highlight1.SendMessage("EnableButton", buttonFuncName);
		}
		else
		{
			// With no buttonType, the Next button carries the action through its ZZViewSender
			// functionName.
			guiObjects["Button - Next"].SetActive(true);
			
			if(!string.IsNullOrEmpty(tutorialData.buttonFunc))
				guiObjects["Button - Next"].GetComponent<ZZViewSender>().functionName = tutorialData.buttonFunc;
			else
				guiObjects["Button - Next"].GetComponent<ZZViewSender>().functionName = "OnClickTutorialNext";
		}
		
		// Appear grows elements from zero scale; idle starts them at full scale and only pulses
		// them.
		if(isAppear)
			StartCoroutine(PlayAppearAnimation());
		else
			StartCoroutine(PlayIdleAnimation());
	}
	
	void RemoveHighlights()
	{
		Destroy(highlight1);
		Destroy(highlight2);
	}
	
	public void TutorialCleanUp(Hashtable _parameter)
	{
		StartCoroutine(PlayDisappearAnimation());
	}
	#endregion
	
	#region Animation
	IEnumerator PlayAppearAnimation()
	{
		if(guiObjects["Panel - Dialog"].activeSelf)
		{
			// Stops tweens still running from an earlier step so they don't overwrite the scale
			// reset.
			HOTween.Kill(guiObjects["Panel - Dialog"].transform);
			guiObjects["Panel - Dialog"].transform.localScale = Vector3.zero;
		}
		
		if(highlight1!=null && highlight1.activeSelf)
		{
			HOTween.Kill(highlight1.transform);
			highlight1.transform.localScale = Vector3.zero;
		}
		
		if(highlight2!=null && highlight2.activeSelf)
		{
			HOTween.Kill(highlight2.transform);
			highlight2.transform.localScale = Vector3.zero;
		}
		
		if(guiObjects["Panel - Dialog"].activeSelf)
			ShowFXAppear(guiObjects["Panel - Dialog"]);
		
		// The highlights pop in 0.15 s after the dialog.
		yield return new WaitForSeconds(0.15f);
		if(highlight1!=null && highlight1.activeSelf)
			ShowFXAppear(highlight1);
		
		if(highlight2!=null && highlight2.activeSelf)
			ShowFXAppear(highlight2);
	}
	
	IEnumerator PlayIdleAnimation()
	{
		if(guiObjects["Panel - Dialog"].activeSelf)
		{
			HOTween.Kill(guiObjects["Panel - Dialog"].transform);
			guiObjects["Panel - Dialog"].transform.localScale = Vector3.one;
		}
			
		if(highlight1!=null && highlight1.activeSelf)
		{
			HOTween.Kill(highlight1.transform);
			highlight1.transform.localScale = Vector3.one;
		}
		
		if(highlight2!=null && highlight2.activeSelf)
		{
			HOTween.Kill(highlight2.transform);
			highlight2.transform.localScale = Vector3.one;
		}
			
		if(guiObjects["Panel - Dialog"].activeSelf)
			ShowFXIdle(guiObjects["Panel - Dialog"]);
		
		// The idle pulse of the highlights lags the dialog by 0.1 s.
		yield return new WaitForSeconds(0.1f);
		if(highlight1!=null && highlight1.activeSelf)
			ShowFXIdle(highlight1);
		
		if(highlight2!=null && highlight2.activeSelf)
			ShowFXIdle(highlight2);
	}
	
	IEnumerator PlayDisappearAnimation()
	{
		if(guiObjects["Panel - Dialog"].activeSelf)
			ShowFXDisappear(guiObjects["Panel - Dialog"]);
		
		if(highlight1!=null && highlight1.activeSelf)
			ShowFXDisappear(highlight1);
		
		if(highlight2!=null && highlight2.activeSelf)
			ShowFXDisappear(highlight2);
		
		yield return new WaitForSeconds(0.15f);
		
		// Runs after the 0.15 s wait, which matches the shrink tween's length, so the highlights
		// vanish only once they are fully shrunk.
		RemoveHighlights();
		guiObjects["Panel - Animation"].SetActive(false);
	}
	
	void ShowFXAppear(GameObject obj)
	{
		// Three scheduled scale tweens: to 1.2 from 0 to 0.15 s, to 0.8 from 0.15 to 0.30 s, and
		// to 1.0 from 0.23 to 0.30 s, so the last two both drive localScale from 0.23 s on.
		HOTween.To(obj.transform, 0.15f, new TweenParms().Prop("localScale", Vector3.one*1.2f)
							.Ease(EaseType.EaseInOutQuad));
		HOTween.To(obj.transform, 0.15f, new TweenParms().Prop("localScale", Vector3.one*0.8f)
							.Ease(EaseType.EaseInOutQuad)
							.Delay(0.15f));
		HOTween.To(obj.transform, 0.07f, new TweenParms().Prop("localScale", Vector3.one)
							.Ease(EaseType.EaseInOutQuad)
							.Delay(0.23f));
	}
	
	void ShowFXDisappear(GameObject obj)
	{
		// Shrinks to zero in 0.15 s, the same span PlayDisappearAnimation waits before destroying.
		HOTween.To(obj.transform, 0.15f, new TweenParms().Prop("localScale", Vector3.zero)
							.Ease(EaseType.EaseInOutQuad));
	}
	
	void ShowFXIdle(GameObject obj)
	{
		// Milder pulse: to 1.1 from 0 to 0.1 s, a hold until 0.15 s, to 0.9 from 0.15 to 0.25 s,
		// and to 1.0 from 0.23 to 0.28 s.
		HOTween.To(obj.transform, 0.1f, new TweenParms().Prop("localScale", Vector3.one*1.1f)
							.Ease(EaseType.EaseInOutQuad));
		HOTween.To(obj.transform, 0.1f, new TweenParms().Prop("localScale", Vector3.one*0.9f)
							.Ease(EaseType.EaseInOutQuad)
							.Delay(0.15f));
		HOTween.To(obj.transform, 0.05f, new TweenParms().Prop("localScale", Vector3.one)
							.Ease(EaseType.EaseInOutQuad)
							.Delay(0.23f));
	}
	#endregion
}
