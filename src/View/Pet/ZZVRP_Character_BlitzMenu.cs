/*
 * Drives the pet detail panel and the pet list panel in the character menu, reacting to view
 * messages routed by name through MessageInformations. Every handler reads the pet to show from
 * ZZDP_Game.TargetMenuPet, not from its Hashtable argument. Showing the detail panel fills the
 * labels through UpdateInfo and UpdateExpPanel. A delayed coroutine then picks the magic circle
 * for the pet's element and records its name in magicCircleName, which the level-up sequence
 * replays later. The pet list is a prefab instantiated once, on demand, under Panel - Animation,
 * and level-up gold tags are tracked in goldComsumeObjects so a new show can stop coroutines and
 * destroy leftovers.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using solvoLix.Scene;
using UnityEngine;
using solvoLix.Manager;
using solvoLix.Definition.Type;
using solvoLix.View;

public class ZZVRP_Character_BlitzMenu : ZZViewReceiverPanel
{
    /// <summary>
    /// Name of the active magic circle, set by ShowMagicCircle; ShowLevelUpResultAnim looks it up
    /// again, so ShowMagicCircle must have reached its switch at least once before a level-up
    /// plays.
    /// </summary>
    private string magicCircleName;
    /// <summary>
    /// Pet list instance made by CreatePetList; null until the first show, create or evolution-list
    /// message.
    /// </summary>
    private GameObject petListObj;
    /// <summary>
    /// Gold tags spawned by ShowLevelUpButtonAnim that still exist; GoldConsumeObjectCleanUp
    /// destroys them when that coroutine is stopped before it removes its own tag.
    /// </summary>
    private List<GameObject> goldComsumeObjects = new List<GameObject>();

    public override List<ViewReceiverMessageInformation> MessageInformations
    {
        get
        {
            // Filled only on the first read while empty, so later reads return the same list. Each
            // entry pairs a message name with a handler method name; most match, but HideStageMenu
            // maps to DisablePetPanelInstant and ShowLevelUp maps to ShowLevelUpAnim.
            if (messageInformations.Count <= 0)
            {
                messageInformations.Add(new ViewReceiverMessageInformation("ShowPetPanel", "ShowPetPanel"));
                messageInformations.Add(new ViewReceiverMessageInformation("HidePetPanel", "HidePetPanel"));
                messageInformations.Add(new ViewReceiverMessageInformation("UpdatePetPanel", "UpdatePetPanel"));
                messageInformations.Add(new ViewReceiverMessageInformation("DisablePetPanel", "DisablePetPanel"));

                messageInformations.Add(new ViewReceiverMessageInformation("ShowPetListPanel", "ShowPetListPanel"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowPetListPanelWithoutScale", "ShowPetListPanelWithoutScale"));
                messageInformations.Add(new ViewReceiverMessageInformation("HidePetListPanel", "HidePetListPanel"));
                messageInformations.Add(new ViewReceiverMessageInformation("CreatePetListPanel", "CreatePetListPanel"));
                messageInformations.Add(new ViewReceiverMessageInformation("DisablePetListPanel", "DisablePetListPanel"));

                messageInformations.Add(new ViewReceiverMessageInformation("ShowPetTouch", "ShowPetTouch"));

                messageInformations.Add(new ViewReceiverMessageInformation("HideStageMenu", "DisablePetPanelInstant"));    

                messageInformations.Add(new ViewReceiverMessageInformation("ShowEvolutionPetListPanel", "ShowEvolutionPetListPanel"));

                messageInformations.Add(new ViewReceiverMessageInformation("ShowLevelUp", "ShowLevelUpAnim"));

                messageInformations.Add(new ViewReceiverMessageInformation("HideCharacterInfo", "HideCharacterInfo"));

                messageInformations.Add(new ViewReceiverMessageInformation("ShowPetPanelGacha", "ShowPetPanelGacha"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowPetPanelInfo", "ShowPetPanelInfo"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowPetPanelMultiGacha", "ShowPetPanelMultiGacha"));

            }

            return messageInformations;
        }
    }

    //펫 정보 업데이트
    public void UpdatePetPanel(Hashtable _parameter)
    {
        ZZDP_Pet targetPet = ZZGlobalSingletonData<ZZDP_Game>.Instance.TargetMenuPet;

        UpdateInfo();

        // The circle coroutine waits 0.4 seconds before switching circles, so the refreshed labels
        // appear first.
        StartCoroutine(ShowMagicCircle(targetPet));
    }

    //펫 정보 업데이트
    private void UpdateInfo()
    {
        // Reads TargetMenuPet again on each call, so it also serves as the full refresh after a
        // level-up through RestoreGoldButtonPostion.
        guiObjects["Panel - Pet"].SetActive(true);

        ZZDP_Pet targetPet = ZZGlobalSingletonData<ZZDP_Game>.Instance.TargetMenuPet;

        labels["Label - PetName"].Text = ZZLocalizationManager.Instance.Get(targetPet.Name);
        labels["Label - PetAttackValue"].Text = targetPet.Attack.ToString("#,##0");

        skelAnimators["Sprite - Pet"].SetSkeletonAsset(ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.GetCharacterDataAsset("CHR_" + targetPet.Name));

        labels["Label - LevelUpGold"].Text = targetPet.GetRestExp().ToString("#,##0");

        // Runs after the gold label is set and before the evolution and max-level branches below,
        // so those branches can override the bar value and the gold text it writes.
        UpdateExpPanel();

        // Star width scales with rarity at 26 units per star: Rare 3 gives a 78 by 26 sprite.
        sprites["Sprite - Star"].Dimensions = new Vector2(26f * targetPet.Rare, 26f);
        sprites["Sprite - AttrIcon"].SpriteName = "Icon_Attr_" + targetPet.Color.ToString();

        labels["Label - SpeechDesc"].Text = ZZLocalizationManager.Instance.Get(targetPet.Name + "_desc");

        guiObjects["Button - LevelUp"].transform.localScale = Vector3.one;
        guiObjects["Button - Evolution"].transform.localScale = Vector3.one;

        // 패시브 스킬
        if (targetPet.Passive != null)
        {
            labels["Label - PassiveSkillTitle"].Text = ZZLocalizationManager.Instance.Get(targetPet.Passive.SkillName);
            labels["Label - PassiveSkillDescription"].Text = ZZLocalizationManager.Instance.Get(targetPet.Passive.SkillName + "_desc");
        }
        else
        {
            // Without a passive skill, the title and the description both show the localized
            // SkillNone text.
            labels["Label - PassiveSkillTitle"].Text = ZZLocalizationManager.Instance.Get("SkillNone");
            labels["Label - PassiveSkillDescription"].Text = ZZLocalizationManager.Instance.Get("SkillNone");
        }

        // The idle loop plays only when the skeleton asset contains it; otherwise the current
        // animation is left as it is.
        if (skelAnimators["Sprite - Pet"].ContainAnimation("idle"))
        {
            skelAnimators["Sprite - Pet"].Play("idle", true, 1.0f);
        }

        if (targetPet.IsEvolutionAvailable())
        {
            guiObjects["Button - Evolution"].SetActive(true);
            guiObjects["Button - LevelUp"].SetActive(false);

            // Overrides the ratio UpdateExpPanel just computed, so the bar reads full while
            // evolution is offered.
            progressBars["ProgressBar - EXP"].Value = 1.0f;
        }
        else
        {
            guiObjects["Button - Evolution"].SetActive(false);
            guiObjects["Button - LevelUp"].SetActive(true);

            // At max level the level-up button stays visible but is covered by the mask, and its
            // gold cost shows a dash instead of the value set earlier.
            if (targetPet.Level >= targetPet.MaxLevel)
            {
                guiObjects["Sprite - LevelUpMask"].SetActive(true);
                labels["Label - LevelUpGold"].Text = "-";
            }
            else
            {
                guiObjects["Sprite - LevelUpMask"].SetActive(false);
            }
        }

        // Turns the navigation buttons back on; the gacha handlers hide them again after calling
        // UpdatePetPanel.
        guiObjects["Button - PetList"].SetActive(true);
        guiObjects["Button - PrevPet"].SetActive(true);
        guiObjects["Button - NextPet"].SetActive(true);
    }

    private void UpdateExpPanel()
    {
        ZZDP_Pet targetPet = ZZGlobalSingletonData<ZZDP_Game>.Instance.TargetMenuPet;

        labels["Label - LevelValue"].Text = targetPet.Level.ToString("#,##0") + "/" + targetPet.MaxLevel.ToString("#,##0");

        if (targetPet.Level >= targetPet.MaxLevel)
        {
            labels["Label - NextEXP_Value"].Text = "MAX";
        }
        else
        {
            labels["Label - NextEXP_Value"].Text = targetPet.GetRestExp().ToString("#,##0");
        }

        // Fills the bar by the share of the level already earned: 30 left of 120 needed gives 1 -
        // 0.25 = 0.75.
        progressBars["ProgressBar - EXP"].Value = 1.0f - (float)targetPet.GetRestExp() / (float)(targetPet.GetNextExp());

        labels["Label - LevelUpGold"].Text = targetPet.GetRestExp().ToString("#,##0");
    }

    /// <summary>
    /// Waits 0.4 seconds, picks one of five circle objects by the pet's element, plays its Start2
    /// intro once, then loops Idle when evolution is available or Rotate otherwise.
    /// </summary>
    private IEnumerator ShowMagicCircle(ZZDP_Pet _pet)
    {
        yield return new WaitForSeconds(0.4f);

        string baseName = "Skel - MagicCircle_";

        // Default particle tint, kept for Earth and any unlisted element; Air, Fire and Water
        // replace it.
        Color effectColor = new Color(1.0f, 1.0f, 0.87007874f);

        switch (_pet.Color)
        {
            case ElementType.Air:
                magicCircleName = baseName + "Green";
                effectColor = new Color(0.87007874f, 1.0f, 0.7677165f);
                break;
            case ElementType.Fire:
                magicCircleName = baseName + "Red";
                effectColor = new Color(1.0f, 0.8228347f, 0.8031496f);
                break;
            case ElementType.Earth:
                magicCircleName = baseName + "Yellow";
                break;
            case ElementType.Water:
                magicCircleName = baseName + "Blue";
                effectColor = new Color(0.7322835f, 0.78740156f, 0.984252f);
                break;
            default:
                magicCircleName = baseName + "Normal";
                break;
        }

        guiObjects["Effect - CharacterBG"].particleSystem.startColor = effectColor;

        // All five circles are hidden first, so only the one for this pet stays visible when
        // moving between pets.
        guiObjects[baseName + "Green"].SetActive(false);
        guiObjects[baseName + "Red"].SetActive(false);
        guiObjects[baseName + "Yellow"].SetActive(false);
        guiObjects[baseName + "Blue"].SetActive(false);
        guiObjects[baseName + "Normal"].SetActive(false);

        guiObjects[magicCircleName].SetActive(true);
        skelAnimators[magicCircleName].Play("Start2", false, 1.0f);

        // Polls once per frame until the one-shot intro ends before starting the loop.
        while (skelAnimators[magicCircleName].IsPlaying())
        {
            yield return new WaitForEndOfFrame();
        }

        if (_pet.IsEvolutionAvailable())
        {
            skelAnimators[magicCircleName].Play("Idle", true, 1.0f);
        }
        else
        {
            skelAnimators[magicCircleName].Play("Rotate", true, 1.0f);
        }
    }

    /// <summary>
    /// Plays evade once and queues a looping idle after it; pets without an evade animation do not
    /// react to a touch.
    /// </summary>
    public void ShowPetTouch(Hashtable _parameter)
    {
        if (skelAnimators["Sprite - Pet"].ContainAnimation("evade"))
        {
            skelAnimators["Sprite - Pet"].Play("evade", false, 1.0f);
            skelAnimators["Sprite - Pet"].PlayQueue("idle", true, 1.0f);
        }
    }

    // 펫 패널 숨기기
    public void HidePetPanel(Hashtable _parameter)
    {
        // Does nothing while the menu root is inactive, so a repeated hide neither restarts the
        // shrink nor notifies the scene twice.
        if(!guiObjects["Panel - Animation"].activeSelf)
        {
            return;
        }

        guiObjects["Panel - Pet"].transform.localPosition = new Vector3(0, 0, -200);

        // The shrink coroutine deactivates Panel - Pet when its tween completes, about 0.3 seconds
        // later.
        StartCoroutine(HideGameObjectWithScale(guiObjects["Panel - Pet"]));

        // The scene is notified right away, not after the shrink finishes.
        ZZScene.Instance.SendMessage("OnCompleteHideCharacterMenu");
    }

    public void HideCharacterInfo(Hashtable _parameter)
    {
        // Runs the two-argument SetActive of the menu root as a coroutine and hides the grey
        // backdrop at once; unlike DisablePetPanel it has no active check.
        StartCoroutine(guiObjects["Panel - Animation"].SetActive(false, 0.5f));

        guiObjects["Sprite - BG_Gray"].SetActive(false);
    }

    // 펫 패널 비활성화
    public void DisablePetPanel(Hashtable _parameter)
    {
        // Same steps as HideCharacterInfo, but skipped when the menu root is already inactive.
        if (!guiObjects["Panel - Animation"].activeSelf)
        {
            return;
        }

        StartCoroutine(guiObjects["Panel - Animation"].SetActive(false, 0.5f));

        guiObjects["Sprite - BG_Gray"].SetActive(false);
    }

    // 펫 패널 비활성화 : 스테이지 선택메뉴를 닫을 때 애니메이션으로 캐릭터메뉴 종료 와 듀레이션 동기를 맞추기 위해 사용
    public void DisablePetPanelInstant(Hashtable _parameter)
    {
        // Deactivates the root in the same frame with no delay, then notifies the scene as
        // HidePetPanel does.
        if (!guiObjects["Panel - Animation"].activeSelf) return;

        guiObjects["Panel - Animation"].SetActive(false);

        guiObjects["Sprite - BG_Gray"].SetActive(false);

        ZZScene.Instance.SendMessage("OnCompleteHideCharacterMenu");
    }

    // 가챠 결과 패널 보여주기
    public void ShowPetPanelGacha(Hashtable _parameter)
    {
        guiObjects["Panel - Animation"].SetActive(true);

        // UpdatePetPanel turns the list and arrow buttons on, so hiding them has to come after it.
        UpdatePetPanel(_parameter);

        guiObjects["Button - PrevPet"].SetActive(false);
        guiObjects["Button - NextPet"].SetActive(false);
        guiObjects["Button - PetList"].SetActive(false);
        // Points the close button at the gacha result handler; the name stays until
        // ShowPetPanelInfo sets it back, because ShowPetPanel does not touch it.
        guiObjects["Button - Close"].GetComponent<ZZViewSender>().functionName = "OnClickGachaResultClose";

        StartCoroutine(ShowGameObjectWithScale(guiObjects["Panel - Pet"]));
    }

    // 가챠 결과 패널 보여주기
    public void ShowPetPanelMultiGacha(Hashtable _parameter)
    {
        guiObjects["Panel - Animation"].SetActive(true);

        UpdatePetPanel(_parameter);

        guiObjects["Button - PrevPet"].SetActive(false);
        guiObjects["Button - NextPet"].SetActive(false);
        guiObjects["Button - PetList"].SetActive(false);
        guiObjects["Button - Close"].GetComponent<ZZViewSender>().functionName = "OnClickMultiGachaClose";

        // Sets full scale at once, without the pop-in used for a single gacha result.
        guiObjects["Panel - Pet"].transform.localScale = Vector3.one;
    }

    public void ShowPetPanelInfo(Hashtable _parameter)
    {
        // Only restores the normal close handler on the close button; it shows nothing by itself.
        guiObjects["Button - Close"].GetComponent<ZZViewSender>().functionName = "OnClickCharacterClose";
    }

    // 펫 패널 보여주기
    // params : startPosition
    public void ShowPetPanel(Hashtable _parameter)
    {
        if (petListObj == null)
        {
            CreatePetList();
        }

        // Stopping every coroutine cancels a pending circle switch or a running level-up sequence,
        // and the clean-up then destroys any gold tags that sequence would have removed.
        StopAllCoroutines();
        GoldConsumeObjectCleanUp();

        guiObjects["Panel - Animation"].SetActive(true);

        // Start position priority: an explicit startPosition, then the icon press position stored
        // in ZZDP_Game, then the centre. The panel then tweens from there to the centre while it
        // scales up.
        if (_parameter.ContainsKey("startPosition"))
        {
            Point2D startPosition = (Point2D)_parameter["startPosition"];

            guiObjects["Panel - Pet"].transform.localPosition = new Vector3(startPosition.x, startPosition.y, -200.0f);
        }
        else if (ZZGlobalSingletonData<ZZDP_Game>.Instance.PetIconPressedPosition != new Point2D(-1, -1))
        {
            // The press position is a world position, so it is applied to position first; the next
            // line keeps the resulting local x and y and forces z back to -200.
            guiObjects["Panel - Pet"].transform.position = new Vector3(ZZGlobalSingletonData<ZZDP_Game>.Instance.PetIconPressedPosition.x, ZZGlobalSingletonData<ZZDP_Game>.Instance.PetIconPressedPosition.y, 0.0f);
            guiObjects["Panel - Pet"].transform.localPosition = new Vector3(guiObjects["Panel - Pet"].transform.localPosition.x, guiObjects["Panel - Pet"].transform.localPosition.y, -200.0f);
            // Resets the stored position to the (-1, -1) marker, so one press places only one
            // show.
            ZZGlobalSingletonData<ZZDP_Game>.Instance.PetIconPressedPosition = new Point2D(-1, -1);
        }
        else
        {
            guiObjects["Panel - Pet"].transform.localPosition = new Vector3(0, 0, -200.0f);
        }

        UpdatePetPanel(_parameter);

        StartCoroutine(ShowGameObjectWithScale(guiObjects["Panel - Pet"]));

        // Runs alongside the 0.4-second scale pop: the move takes 0.3 seconds at a linear rate.
        HOTween.To(guiObjects["Panel - Pet"].transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0, 0, -200.0f)).Ease(EaseType.Linear));

        guiObjects["Sprite - BG_Gray"].SetActive(true);
    }

    // 펫리스트 보여주기
    public void ShowPetListPanel(Hashtable _parameter)
    {
        if (petListObj == null)
        {
            CreatePetList();
        }

        guiObjects["Panel - Animation"].SetActive(true);
        guiObjects["Sprite - BG_Gray"].SetActive(true);

        petListObj.SetActive(true);

        StartCoroutine(ShowGameObjectWithScale(petListObj));

        guiObjects["Panel - Pet"].SetActive(false);

        // Asks the list to build its icons, passing the handler name OnClickPetPortraitIcon; the
        // evolution list passes a different name.
        petListObj.SendMessage("CreatePetListIcon", "OnClickPetPortraitIcon");

        // Equipment slots are hidden through a scene-wide view broadcast, not by this panel
        // directly.
        ZZScene.Instance.BroadCastViewMessage("HidePetEquipmentSlots", new Hashtable());
    }

    public void CreatePetListPanel(Hashtable _parameter)
    {
        // Builds the list through the no-scale path, then deactivates it, leaving the root and the
        // grey backdrop active.
        ShowPetListPanelWithoutScale(_parameter);

        petListObj.SetActive(false);
    }

    public void ShowPetListPanelWithoutScale(Hashtable _parameter)
    {
        if (petListObj == null)
        {
            CreatePetList();
        }

        guiObjects["Panel - Animation"].SetActive(true);
        guiObjects["Sprite - BG_Gray"].SetActive(true);

        petListObj.SetActive(true);

        // Sets full scale directly, because HideGameObjectWithScale leaves the list at zero scale.
        petListObj.transform.localScale = Vector3.one;

        petListObj.SendMessage("CreatePetListIcon", "OnClickPetPortraitIcon");

        ZZScene.Instance.BroadCastViewMessage("HidePetEquipmentSlots", new Hashtable());
    }

    // 펫리스트 숨기기
    public void HidePetListPanel(Hashtable _parameter)
    {
        // Both coroutines end with the list inactive: one through the completion of the shrink
        // tween, the other through the two-argument SetActive.
        StartCoroutine(HideGameObjectWithScale(petListObj));
        StartCoroutine(petListObj.SetActive(false, 0.5f));
    }

    // 펫리스트 패널 비활성
    public void DisablePetListPanel(Hashtable _parameter)
    {
        // Handles a list that was never created.
        if (petListObj != null)
        {
            petListObj.SetActive(false);
        }
    }

    // GameObject 를 보여주는 몸집 키우기 애니메이션
    private IEnumerator ShowGameObjectWithScale(GameObject _obj)
    {
        // Starts from zero, grows to 1.2 over 0.3 seconds, then settles to 1 over 0.1 seconds,
        // about 0.4 seconds in all.
        _obj.transform.localScale = Vector3.zero;

        HOTween.To(_obj.transform, 0.3f, new TweenParms().Prop("localScale", new Vector3(1.2f, 1.2f, 1.2f)).Ease(EaseType.Linear));
        yield return new WaitForSeconds(0.3f);
        HOTween.To(_obj.transform, 0.1f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutQuart));
    }

    // GameObject 를 숨기는 몸집 줄이기 애니메이션
    private IEnumerator HideGameObjectWithScale(GameObject _obj)
    {
        // Swells to 1.2 over 0.1 seconds, then shrinks to zero over 0.2 seconds and deactivates
        // the object once that tween completes.
        HOTween.To(_obj.transform, 0.1f, new TweenParms().Prop("localScale", new Vector3(1.2f, 1.2f, 1.2f)).Ease(EaseType.EaseOutQuart));
        yield return new WaitForSeconds(0.1f);
        HOTween.To(_obj.transform, 0.2f, new TweenParms().Prop("localScale", Vector3.zero).Ease(EaseType.EaseOutQuart).OnComplete(() =>
        {
            _obj.SetActive(false);
        }));
    }

    public void ShowEvolutionPetListPanel(Hashtable _parameter)
    {
        if (petListObj == null)
        {
            CreatePetList();
        }

        // Same cancel-and-clean step as ShowPetPanel, run before the evolution list appears.
        StopAllCoroutines();

        GoldConsumeObjectCleanUp();
        StartCoroutine(ShowFXEvolutionPetListPanel());
    }

    // 진화 하기 전 펫리스트 나타나는 FX
    private IEnumerator ShowFXEvolutionPetListPanel()
    {
        // The coroutine has no wait, so all of its steps run during the StartCoroutine call
        // itself.
        guiObjects["Panel - Animation"].SetActive(true);
        guiObjects["Sprite - BG_Gray"].SetActive(true);

        petListObj.SetActive(true);

        petListObj.transform.localScale = Vector3.one;

        guiObjects["Panel - Pet"].SetActive(false);

        ZZScene.Instance.BroadCastViewMessage("HidePetEquipmentSlots", new Hashtable());
        ZZScene.Instance.BroadCastViewMessage("HideGachaResultPanel", new Hashtable());

        // The evolution variant builds its entries with OnClickEvolutionPetPortraitIcon as the
        // handler name.
        petListObj.SendMessage("CreateEvolutionPetList", "OnClickEvolutionPetPortraitIcon");

        yield break;
    }

    private void CreatePetList()
    {
        GameObject prefab = Resources.Load<GameObject>("Panel - PetList");     // 불러온 프리팹 변수

        GameObject obj = Instantiate(prefab) as GameObject;

        petListObj = obj;

        // Parented under Panel - Animation, the list goes inactive whenever the menu root does; z
        // -100 gives it a different depth from Panel - Pet at -200.
        obj.transform.parent = guiObjects["Panel - Animation"].transform;     // 계층구조에서 프리팹 생성 시 부모 지정
        obj.transform.localPosition = new Vector3(0, 0, -100.0f);

        // Created inactive; the show handlers activate it.
        petListObj.SetActive(false);
    }

    public void ShowLevelUpAnim()
    {
        // Order matters: the button sequence copies the gold label into its tag before its own
        // UpdateExpPanel call refreshes it, and the result sequence reads the attack label before
        // UpdateInfo rewrites it about 0.8 seconds later.
        StartCoroutine(ShowLevelUpButtonAnim());
        StartCoroutine(ShowLevelUpResultAnim());
    }
    private void GoldConsumeObjectCleanUp()
    {
        // Skips entries that were already destroyed, then empties the list.
        foreach (GameObject t in goldComsumeObjects)
            if (t != null)
            {
                Destroy(t);
            }

        goldComsumeObjects.Clear();
    }
    
    //레벨업 버튼 나타났다가 펫 스프라이트쪽으로 이동하여 사라지는 것 보여주기
    private IEnumerator ShowLevelUpButtonAnim()
    {
        float scaleFactor = 1.3f;

        GameObject goldConsumePrefab = Resources.Load<GameObject>("Panel - GoldConsume");

        // The tag is placed 16 units below the level-up button and 10 units nearer in z, at 1.3
        // scale, and shows the gold cost from before the refresh.
        GameObject goldConsume = Instantiate(goldConsumePrefab) as GameObject;

        goldConsume.transform.parent = guiObjects["Panel - LevelUp"].transform;
        Vector3 pos = guiObjects["Button - LevelUp"].transform.localPosition;
        goldConsume.transform.localPosition = new Vector3(pos.x, pos.y - 12f - 4f, pos.z - 10f);
        goldConsume.transform.localScale = new Vector3(scaleFactor, scaleFactor, 1);
        goldConsume.transform.FindChildWithName("Label - LevelUpGoldConsume").GetComponent<EasyFontTextMesh>().Text = labels["Label - LevelUpGold"].Text;
        // Tracked so that a cancelled run leaves no tag behind.
        goldComsumeObjects.Add(goldConsume);

        UpdateExpPanel();

        yield return new WaitForSeconds(0.1f);

        float animDelay = 0.6f;


        // The true flag makes the target relative, so the tag slides 50 units down from where it
        // is over 0.6 seconds.
        HOTween.To(goldConsume.transform, animDelay, new TweenParms().Prop("localPosition", new Vector3(0, -50f, 0), true).Ease(EaseType.EaseOutQuad));


        yield return new WaitForSeconds(animDelay);

        // Removed from the list before it is destroyed, so the clean-up never sees it.
        goldComsumeObjects.Remove(goldConsume);
        Destroy(goldConsume);

        yield return new WaitForSeconds(0.1f);

        // About 0.8 seconds after the start, this runs the full UpdateInfo, which also writes the
        // new attack value.
        RestoreGoldButtonPostion();
    }
    private IEnumerator ShowAttackLevelUpAnim()
    {
        guiObjects["Label - AttackLevelUp"].SetActive(true);

        // The label still holds the attack from before the level-up, with group separators, so
        // AllowThousands is needed: a label of 1,250 and a new attack of 1300 give +50.
        int prevAttackValue = int.Parse(labels["Label - PetAttackValue"].Text, NumberStyles.AllowThousands);

        labels["Label - AttackLevelUp"].Text = "+" + (ZZGlobalSingletonData<ZZDP_Game>.Instance.TargetMenuPet.Attack - prevAttackValue).ToString();

        // The label rises 40 units over 0.6 seconds and is hidden at 0.7 seconds.
        guiObjects["Label - AttackLevelUp"].transform.localPosition = new Vector3(142f, 242f, -6f);

        HOTween.To(guiObjects["Label - AttackLevelUp"].transform, 0.6f,
            new TweenParms().Prop("localPosition", new Vector3(142f, 282f, -6f)).Ease(EaseType.EaseOutQuad));

        yield return new WaitForSeconds(0.7f);

        guiObjects["Label - AttackLevelUp"].SetActive(false);
    }
    private IEnumerator ShowLevelUpTextAnim()
    {
        // Fades in over 0.1 seconds while rising 50 units over 0.4 seconds, then fades out from
        // 0.3 seconds, so the text is gone at about 0.4 seconds.
        guiObjects["Sprite - LevelUp"].transform.localPosition = new Vector3(0, 110f, -11f);

        HOTween.To(sprites["Sprite - LevelUp"], 0.1f, new TweenParms().Prop("Alpha", 1.0f, false).Ease(EaseType.Linear));

        HOTween.To(guiObjects["Sprite - LevelUp"].transform, 0.4f,
            new TweenParms().Prop("localPosition", new Vector3(0, 160f, -11f), false).Ease(EaseType.EaseOutQuad));
        yield return new WaitForSeconds(0.3f);

        HOTween.To(sprites["Sprite - LevelUp"], 0.1f, new TweenParms().Prop("Alpha", 0.0f, false).Ease(EaseType.Linear));
    }

    /// <summary>
    /// 레벨업 골드버튼 복구
    /// </summary>
    private void RestoreGoldButtonPostion()
    {
        // Puts the level-up label and the gold panel back at their rest positions; the UpdateInfo
        // call then refreshes every field for the new level.
        guiObjects["Label - LevelUpName"].transform.localPosition = new Vector3(0, 13, -1);
        guiObjects["Panel - Gold"].SetActive(true);
        guiObjects["Panel - Gold"].transform.localPosition = new Vector3(0, 0, 0);

        UpdateInfo();
    }

    /// <summary>
    /// 레벨업 결과를 보여준다. 펫 스프라이트에 효과를 주고, 레벨업 텍스트를 잠깐 보여준다.마법진 애니메이션을 재생한다.
    /// </summary>
    /// <returns></returns>
    private IEnumerator ShowLevelUpResultAnim()
    {   
        GameObject iconPrefab = Resources.Load<GameObject>("Effect - StarExplode");
        Vector3 targetPos = guiObjects["Sprite - Pet"].transform.position;

        // The star burst is spawned 2 units behind the pet sprite in world z and destroyed after
        // 0.4 seconds.
        GameObject iconObj = Instantiate(iconPrefab, new Vector3(targetPos.x, targetPos.y, targetPos.z + 2.0f), Quaternion.identity) as GameObject;
        Destroy(iconObj, 0.4f);

        StartCoroutine(ShowAttackLevelUpAnim());

        StartCoroutine(ShowLevelUpTextAnim());

        if (skelAnimators["Sprite - Pet"].ContainAnimation("evade"))
        {
            // Unlike ShowPetTouch, no idle is queued after the evade.
            skelAnimators["Sprite - Pet"].Play("evade", false, 1.0f);
        }

        // Relies on magicCircleName, which an earlier ShowMagicCircle chose from the pet's
        // element.
        skelAnimators[magicCircleName].PlayWithoutReset("Activate", false, 1.0f);

        yield return new WaitForSeconds(0.4f);

        guiObjects["Panel - LevelUp"].transform.localPosition = new Vector3(0, 0, 1.0f);

        while (skelAnimators[magicCircleName].IsPlaying())
        {
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(0.1f);

        // Checked again after the level-up, so a pet that just became able to evolve switches to
        // the Idle loop, as in ShowMagicCircle.
        if (ZZGlobalSingletonData<ZZDP_Game>.Instance.TargetMenuPet.IsEvolutionAvailable())
        {
            skelAnimators[magicCircleName].Play("Idle", true, 1.0f);
        }
        else
        {
            skelAnimators[magicCircleName].Play("Rotate", true, 1.0f);
        }
    }
}
