/*
 * Drives the mode select menu panel; each message name in MessageInformations is paired with the
 * callback of the same name below, which receives the message's parameters. Stamina messages are
 * forwarded to child panels. UpdatePlayerData fills in the player name, portrait pet, level,
 * rarity stars and tier icon, and preloads up to four banner textures. UpdateNoticeBanner then
 * picks which of those banners is visible. The background callbacks drive one skeleton animator
 * with steady day or night states or a transition into them, and ShowBlitzLock turns off entry to
 * blitz mode.
 */
using System.Collections.Generic;
using System.Collections;
using solvoLix.View;
using solvoLix.Definition.Type;
using solvoLix.Definition.Delegate;
using solvoLix.Tools.Extensions;

public class ZZVRP_ModeSelect : ZZViewReceiverPanel
{
    //--------------------------------------------------------------
    // 메세지 정보
    //--------------------------------------------------------------
    #region MessageInformations
    public override List<ViewReceiverMessageInformation> MessageInformations
    {
        get
        {
            // The list is filled only on the first read while it is empty, so repeated reads
            // return the same nine pairs without adding duplicates.
            if(messageInformations.Count <= 0)
            {
                messageInformations.Add(new ViewReceiverMessageInformation("UpdateModeSelectStamina", "UpdateModeSelectStamina"));
                messageInformations.Add(new ViewReceiverMessageInformation("UpdateModeSelectBlitzStamina", "UpdateModeSelectBlitzStamina"));
                messageInformations.Add(new ViewReceiverMessageInformation("UpdatePlayerData", "UpdatePlayerData"));
                messageInformations.Add(new ViewReceiverMessageInformation("UpdateNoticeBanner", "UpdateNoticeBanner"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowDayBG", "ShowDayBG"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowNightBG", "ShowNightBG"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowDayTransition", "ShowDayTransition"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowNightTransition", "ShowNightTransition"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowBlitzLock", "ShowBlitzLock"));
            }
            return messageInformations;
        }
    }
    #endregion // MessageInformations

    //--------------------------------------------------------------
    // RecieverCallback
    //--------------------------------------------------------------
    #region RecieverCallback
    public void UpdateModeSelectStamina(Hashtable _parameter)
    {
        // Each forwarder checks for its target first and does nothing when the panel is absent
        // from guiObjects, then passes the whole Hashtable on under the child's own method name.
        if(guiObjects.ContainsKey("Panel - StageStamina") == false) return;
        guiObjects["Panel - StageStamina"].SendMessage("UpdateStamina", _parameter);
    }

    public void UpdateModeSelectBlitzStamina(Hashtable _parameter)
    {
        if(guiObjects.ContainsKey("Panel - BlitzStamina") == false) return;
        guiObjects["Panel - BlitzStamina"].SendMessage("UpdateBlitzStamina", _parameter);
    }

    public void UpdatePlayerData(Hashtable _parameter)
    {
        // Only the name label's presence is checked; the portrait panel, level label, star, tier
        // and banner sprites below are indexed without their own checks.
        if(guiObjects.ContainsKey("Label - PlayerName") == false) return;

        ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.Player;

        labels["Label - PlayerName"].Text = ZZGlobalSingletonData<ZZDP_Game>.Instance.UserName;
        
        // 튜토리얼 진행 여부에 따라 팻 레벨과 포트레이트 결정
        ZZDP_Pet playerPortraitPet;
        // Before the blitz tutorial has been seen, the portrait shows a fixed pet at zero
        // experience; afterward it copies the first equipped pet's name and experience. In both
        // cases ProcessExpLevelUp runs after Exp is set, so Level comes from that experience
        // before it is displayed.
        if(ZZGlobalSingletonData<ZZDP_Game>.Instance.SawTutorialBlitz == false)
        {
            playerPortraitPet = new ZZDP_Pet("Lingling_R3");
            playerPortraitPet.Exp = 0;
            playerPortraitPet.ProcessExpLevelUp();

        }
        else 
        {
            playerPortraitPet = new ZZDP_Pet(player.EquipPets[0].Name);
        playerPortraitPet.Exp = player.EquipPets[0].Exp;
            playerPortraitPet.ProcessExpLevelUp();
        }

        // 대표 펫 설정
        
        guiObjects["Panel - PetPortraitIcon"].SendMessage("UpdatePetPortraitIcon", playerPortraitPet, UnityEngine.SendMessageOptions.DontRequireReceiver);

        labels["Label - Level"].Text = playerPortraitPet.Level.ToString();
        
        // Star strip width grows by 26 per rarity point at a fixed height of 26, so a pet with
        // Rare 3 gets a 78 x 26 strip.
        sprites["Sprite - Stars"].Dimensions = new UnityEngine.Vector2(26 * playerPortraitPet.Rare, 26);


        // Looks up the reward row whose tierID equals the player's tier; the icon name pads that
        // id to two digits, so tier 7 becomes Icon_Tier07.
        ZZData_TierRankingReward tierRewardData = ZZDataContainer_163.Instance.tierrankingreward.Find(item => item.tierID == player.Tier);
        
        sprites["Sprite - Tier"].SpriteName = "Icon_Tier" + tierRewardData.tierID.ToString("00");

        //Downlaod Banner Loading!!
        for(int i = 0; i < 4; i++)
        {
            // Banner names are numbered from 1, so i = 0..3 loads UI_BannerSample_1 through _4 and
            // targets Sprite - Info1 through Info4; a banner whose texture is not found is skipped
            // and keeps its previous sprite.
            UnityEngine.Texture tex = ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.DownloadedResource.Load("UI_BannerSample_" + (i + 1)) as UnityEngine.Texture;

            if (tex == null) continue;

            // The object is switched on while its sprite is rebuilt from the texture and switched
            // off again, leaving each rebuilt banner hidden until UpdateNoticeBanner shows one.
            guiObjects["Sprite - Info" + (i + 1)].SetActive(true);
            tk2dSpriteFromTexture sprite = sprites["Sprite - Info" + (i + 1)].GetComponent<tk2dSpriteFromTexture>();
            sprite.Create(sprite.spriteCollectionSize, tex, sprite.anchor);
            guiObjects["Sprite - Info" + (i + 1)].SetActive(false);
        }
    }

    public void UpdateNoticeBanner(int _index)
    {
        // _index is expected to be 1 to 4, matching the numbered object names; all four pages and
        // banners are hidden first so exactly one of each ends up visible, e.g. 3 shows Sprite -
        // Page3 and Sprite - Info3.
        if(guiObjects.ContainsKey("Sprite - Page1") == false) return;
        guiObjects["Sprite - Page1"].SetActive(false);
        guiObjects["Sprite - Page2"].SetActive(false);
        guiObjects["Sprite - Page3"].SetActive(false);
        guiObjects["Sprite - Page4"].SetActive(false);
        guiObjects["Sprite - Page" + _index].SetActive(true);

        guiObjects["Sprite - Info1"].SetActive(false);
        guiObjects["Sprite - Info2"].SetActive(false);
        guiObjects["Sprite - Info3"].SetActive(false);
        guiObjects["Sprite - Info4"].SetActive(false);
        guiObjects["Sprite - Info" + _index].SetActive(true);
    }

    public void ShowDayBG(Hashtable _parameter)
    {
        if(guiObjects.ContainsKey("Skel - BG") == false) return;
        // Day and Night are played with the flag set to true, the same flag the transitions pass
        // for the state they queue.
        skelAnimators["Skel - BG"].Play("Day", true, 1);
    }

    public void ShowNightBG(Hashtable _parameter)
    {
        if(guiObjects.ContainsKey("Skel - BG") == false) return;
        skelAnimators["Skel - BG"].Play("Night", true, 1);
    }

    public void ShowDayTransition(Hashtable _parameter)
    {
        // Dawn is played with the flag false and Day is queued after it with true, so the
        // transition ends in the state ShowDayBG sets; skelAnimators is indexed here without the
        // guiObjects check used above.
        skelAnimators["Skel - BG"].Play("Dawn", false, 1);
        skelAnimators["Skel - BG"].PlayQueue("Day", true, 1);
    }

    public void ShowNightTransition(Hashtable _parameter)
    {
        // Mirrors ShowDayTransition: Evening plays first, then Night is queued.
        skelAnimators["Skel - BG"].Play("Evening", false, 1);
        skelAnimators["Skel - BG"].PlayQueue("Night", true, 1);
    }

    public void ShowBlitzLock(Hashtable _parameter)
    {
        // Each of the three steps checks its own key, so whichever parts exist are updated:
        // stamina hidden, lock shown, and the enter button's collider disabled so it no longer
        // receives touches.
        if(guiObjects.ContainsKey("Panel - BlitzStamina"))
            guiObjects["Panel - BlitzStamina"].SetActive(false);

        if(guiObjects.ContainsKey("Panel - BlitzLock"))
            guiObjects["Panel - BlitzLock"].SetActive(true);

        if(guiObjects.ContainsKey("Button - BlitzEnter"))
            guiObjects["Button - BlitzEnter"].GetComponent<UnityEngine.BoxCollider>().enabled = false;
    }

    #endregion // RecieverCallback
}
