/*
 * Shows up to three selected pets as portrait icons that cannot be clicked, for evolution, and
 * shows the evolution button only when three are selected. The icons are instantiated on the first
 * update. Each update maps the selectedPets parameter, a list of ZZDP_Pet objects, onto the icons
 * in order.
 */
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;
using solvoLix.Manager;
using solvoLix.Definition.Type;
using solvoLix.View;

public class ZZVRP_EvolutionSlots : ZZViewReceiverPanel
{
    private List<GameObject> petIconObjects = new List<GameObject>();

    public override List<ViewReceiverMessageInformation> MessageInformations
    {
        get
        {
            // Adds nothing, so the returned list stays as it is.
            if (messageInformations.Count <= 0)
            {
            }

            return messageInformations;
        }
    }

    public void UpdateEvolutionSlots(Hashtable _parameter)
    {
        if (petIconObjects.Count <= 0)
        {
            InitPetIcons();
        }

        ZZDP_Game gameData = ZZGlobalSingletonData<ZZDP_Game>.Instance;
        List<ZZDP_Pet> selectedPets = (List<ZZDP_Pet>)_parameter["selectedPets"];

        for (int i = 0; i < petIconObjects.Count; i++)
        {
            // Slots beyond the selection show an empty portrait; selections beyond the third are
            // never shown.
            if (i >= selectedPets.Count)
            {
                petIconObjects[i].SendMessage("ShowEmptyPortrait", null);
            }
            else
            {
                // The entry is passed to the icon as the pet itself, with no HasPets lookup.
                petIconObjects[i].SendMessage("UpdatePetPortraitIconInMenu", selectedPets[i]);
                petIconObjects[i].GetComponent<BoxCollider>().enabled = false;
            }
        }

        if (selectedPets.Count >= 3)
        {
            guiObjects["Button - Evolution"].SetActive(true);
        }
        else
        {
            guiObjects["Button - Evolution"].SetActive(false);
        }
    }

    private void InitPetIcons()
    {
        GameObject iconPrefab = Resources.Load<GameObject>("Panel - PetPortraitIcon");

        // Three slots placed 160 units apart, at x -262, -102 and 58.
        for (int i = 0; i < 3; i++)
        {
            GameObject iconObj = Instantiate(iconPrefab) as GameObject;

            iconObj.transform.parent = this.transform;
            iconObj.transform.localPosition = new Vector3(-262 + i * 160, 43, -5);
            iconObj.SendMessage("ShowEmptyPortrait", null);
            iconObj.GetComponent<BoxCollider>().enabled = false;

            petIconObjects.Add(iconObj);
        }
    }
}
