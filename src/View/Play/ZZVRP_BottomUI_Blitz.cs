/*
 * Drives the Blitz bottom bar, forwarding pet-slot setup to its child panel and playing short
 * skill effects on broadcast messages. The instant fever skill shows the gold effect briefly. The
 * timed fever skill plays Appear, then a countdown timed so the panel hides five seconds after the
 * trigger.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using solvoLix.Definition;
using solvoLix.Definition.Type;
using solvoLix.Scene;
using solvoLix.View;

using Holoville.HOTween;

public class ZZVRP_BottomUI_Blitz : ZZViewReceiverPanel
{
    /// <summary>
    /// Exposed through PetIconObjects with a public setter, so other code can replace the whole
    /// list.
    /// </summary>
    private List<GameObject> petIconObjects = new List<GameObject>();
    
	public override List<ViewReceiverMessageInformation> MessageInformations
    {
        get
        {
            if(messageInformations.Count <= 0)
            {
                messageInformations.Add(new ViewReceiverMessageInformation("ShowDisableSkill", "ShowDisableSkill"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowUseFeverSkillInstant", "ShowUseFeverSkillInstant"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowUseFeverSkillTime", "ShowUseFeverSkillTime"));
            }
            
            return messageInformations;
        }
    }
		
	public List<GameObject> PetIconObjects
    {
        get { return petIconObjects; }
        set { petIconObjects = value; }
    }

	/// <summary>
	/// Passes the same Hashtable on to the pet-slot panel's InitPetSlots handler.
	/// </summary>
	public void InitBlitzGUI(Hashtable _parameter)
    {
        guiObjects["Panel - PetSlot"].SendMessage("InitPetSlots", _parameter);
    }

    public void ShowBlitzGameOver(Hashtable _parameter)
    {

    }

    public void ShowDisableSkill(Hashtable _param)
    {
        StartCoroutine(ShowDisableSkillFX(_param));
    }

    /// <summary>
    /// Shows the all-skills effect for exactly 1 s, then deactivates it.
    /// </summary>
    IEnumerator ShowDisableSkillFX(Hashtable _param)
    {
        guiObjects["Skel - SkillUseAll"].SetActive(true);
        skelAnimators["Skel - SkillUseAll"].Play("Appear", false, 1f);

        yield return new WaitForSeconds(1f);

        guiObjects["Skel - SkillUseAll"].SetActive(false);
    }
    
    public void ShowUseFeverSkillInstant(Hashtable _parameter)
    {
        guiObjects["Panel - FeverSkill"].SetActive(true);
        skelAnimators["Skel - SkillUseEffect_Gold"].Play("Appear", false, 1f);
        
        StartCoroutine(ZZExt_GameObject.SetActive(guiObjects["Panel - FeverSkill"], false, 0.8f));
    }
    
    /// <summary>
    /// With _delay 0.7 the countdown gets 1 / 4.3 ≈ 0.23 as its third argument and the panel is
    /// handed off to be hidden after 4.3 s, so the whole effect ends 5 s after
    /// ShowUseFeverSkillTime; a _delay of 5 would divide by zero.
    /// </summary>
    IEnumerator ShowFXFeverCountDown(float _delay)
    {
        yield return new WaitForSeconds(_delay);
        
        skelAnimators["Skel - SkillUseEffect_Gold"].Play("Countdown", false, 1f / (5 - _delay));
        
        StartCoroutine(ZZExt_GameObject.SetActive(guiObjects["Panel - FeverSkill"], false, 5 - _delay));
    }
    
    public void ShowUseFeverSkillTime(Hashtable _parameter)
    {
        guiObjects["Panel - FeverSkill"].SetActive(true);
        skelAnimators["Skel - SkillUseEffect_Gold"].Play("Appear", false, 1f);
        
        StartCoroutine(ShowFXFeverCountDown(0.7f));
    }
}
