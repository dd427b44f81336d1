/*
 * Drives the stage-start popup. It shows the chosen stage's number, its earned grade stars, its
 * objective and a leaderboard, then switches to an item shop before the stage is entered. Each
 * public method is invoked by name through the message table in MessageInformations and takes a
 * Hashtable of parameters. Stage and player state come from the global ZZDP_Game instance.
 * ShowStageSelect builds the view and starts looping coroutines that run while "Panel - Animation"
 * stays active, and HideStageSelect stops them with StopAllCoroutines. The Top-3 and personal rank
 * panels share the isRankButtonTop3 flag with ToggleRank, and the StageEnter button's target
 * method is rewritten as the view moves from preview to shop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using solvoLix.GUI;
using solvoLix.Manager;
using solvoLix.View;

public class ZZVRP_StageStartMenu : ZZViewReceiverPanel
{
    /// <summary>
    /// The list is filled lazily on the first read while it is empty, so repeated reads don't add
    /// duplicates. Each pair links an incoming message name to the method of this class that
    /// handles it. Most pairs use the same name for both, but "ShowStageEnter" is routed to
    /// ShowStageStartButton.
    /// </summary>
    public override List< solvoLix.Definition.Type.ViewReceiverMessageInformation > MessageInformations
    {
        get
        {
            if( messageInformations.Count <= 0 )
            {
                messageInformations.Add( new solvoLix.Definition.Type.ViewReceiverMessageInformation( "ShowStageSelect", "ShowStageSelect" ) );
                messageInformations.Add( new solvoLix.Definition.Type.ViewReceiverMessageInformation( "HideStageSelect", "HideStageSelect" ) );
                messageInformations.Add( new solvoLix.Definition.Type.ViewReceiverMessageInformation( "ShowStartPanel", "ShowStartPanel" ) );
                messageInformations.Add( new solvoLix.Definition.Type.ViewReceiverMessageInformation( "HideStartPanel", "HideStartPanel" ) );
                messageInformations.Add( new solvoLix.Definition.Type.ViewReceiverMessageInformation( "ShowItemsPanel", "ShowItemsPanel" ) );
                messageInformations.Add( new solvoLix.Definition.Type.ViewReceiverMessageInformation( "HideItemsPanel", "HideItemsPanel" ) );
                messageInformations.Add( new solvoLix.Definition.Type.ViewReceiverMessageInformation( "ShowBuyItemPanel", "ShowBuyItemPanel" ) );
                messageInformations.Add( new solvoLix.Definition.Type.ViewReceiverMessageInformation( "HideBuyItemPanel", "HideBuyItemPanel" ) );
                messageInformations.Add( new solvoLix.Definition.Type.ViewReceiverMessageInformation( "UpdateItemCount", "UpdateItemCount" ) );
                messageInformations.Add( new solvoLix.Definition.Type.ViewReceiverMessageInformation( "ShowBuyCompleteItemPanel", "ShowBuyCompleteItemPanel" ) );
                messageInformations.Add( new solvoLix.Definition.Type.ViewReceiverMessageInformation( "HideBuyCompleteItemPanel", "HideBuyCompleteItemPanel" ) );
                messageInformations.Add( new solvoLix.Definition.Type.ViewReceiverMessageInformation( "ToggleRank", "ToggleRank" ) );
                messageInformations.Add( new solvoLix.Definition.Type.ViewReceiverMessageInformation( "DeactiveStageSelect", "DeactiveStageSelect" ) );
                messageInformations.Add( new solvoLix.Definition.Type.ViewReceiverMessageInformation( "InitRankListMe", "InitRankListMe" ) );

                messageInformations.Add( new solvoLix.Definition.Type.ViewReceiverMessageInformation( "ShowStageItemShop", "ShowStageItemShop" ) );

                messageInformations.Add( new solvoLix.Definition.Type.ViewReceiverMessageInformation( "ShowStageEnter", "ShowStageStartButton" ) );
            }
            return messageInformations;
        }
    }

    /// <summary>
    /// Builds the stage preview for the current stage. _parameter is passed on unchanged to
    /// ShowGameObjective, InitRankList and the "Panel - Tiles" CreatePreviewTiles receiver. It must
    /// therefore carry the "rankList" and "leaderInfos" lists that InitRankList reads.
    /// </summary>
    public void ShowStageSelect( Hashtable _parameter )
    {
        ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
        ZZDP_Stage dpStage = dpGame.GetCurrentStage();

        // The animation and preview panels are shown and the shop hidden, which undoes
        // ShowStageItemShop from an earlier visit.
        guiObjects[ "Panel - Animation" ].SetActive( true );
        guiObjects[ "Panel - Preview" ].SetActive( true );
        guiObjects[ "Panel - Item_Shop" ].SetActive( false );

        // Trim removes any of the characters S, t, a, g, e from both ends rather than the word as
        // a prefix, e.g. "Stage12" becomes "12".
        string stageName = dpStage.Name.Trim( "Stage".ToCharArray() );
        labels[ "Label - StageNumber" ].Text = stageName.ToUpper();

        // All grade panels are hidden and all three white placeholder stars shown first, so the
        // switch below only turns on one panel and hides the stars it covers. Any grade outside
        // One to Three leaves three white stars.
        guiObjects[ "Panel - GoldStars" ].SetActive( false );
        guiObjects[ "Panel - SilverStars" ].SetActive( false );
        guiObjects[ "Panel - BronzeStars" ].SetActive( false );
        guiObjects[ "Sprite - WhiteStar1" ].SetActive( true );
        guiObjects[ "Sprite - WhiteStar2" ].SetActive( true );
        guiObjects[ "Sprite - WhiteStar3" ].SetActive( true );

        // Example: StageGrade.Two shows the silver panel and hides white stars 1 and 2, leaving
        // star 3 white.
        switch( dpStage.Grade )
        {
            case StageGrade.One:
                guiObjects[ "Panel - BronzeStars" ].SetActive( true );
                guiObjects[ "Sprite - WhiteStar1" ].SetActive( false );
                break;
            case StageGrade.Two:
                guiObjects[ "Panel - SilverStars" ].SetActive( true );
                guiObjects[ "Sprite - WhiteStar1" ].SetActive( false );
                guiObjects[ "Sprite - WhiteStar2" ].SetActive( false );
                break;
            case StageGrade.Three:
                guiObjects[ "Panel - GoldStars" ].SetActive( true );
                guiObjects[ "Sprite - WhiteStar1" ].SetActive( false );
                guiObjects[ "Sprite - WhiteStar2" ].SetActive( false );
                guiObjects[ "Sprite - WhiteStar3" ].SetActive( false );
                break;
            default:
                break;
        }

        ShowGameObjective( _parameter );
        InitRankList( _parameter );
        // CreatePreviewTiles is called by name on that panel's components with the same Hashtable.
        guiObjects[ "Panel - Tiles" ].SendMessage( "CreatePreviewTiles" , _parameter );

        // Both loops run while "Panel - Animation" is active. ShowWhiteStarAnimation spins only
        // the white stars still active after the grade switch above.
        StartCoroutine( ShowInfoGhostAnimation() );
        StartCoroutine( ShowWhiteStarAnimation() );

        guiObjects["Sprite - BG_Gray"].SetActive( true );
        // The sound is delayed by 0.15 seconds through a coroutine on this component, so a
        // StopAllCoroutines within that delay cancels it.
        StartCoroutine( ZZSoundManager.Instance.PlayEffectWithDelay( "5_ui_menushow" , 0.15f , true , false ) );
        
        // ShowStageItemShop later changes this target to OnClickStageStartOK. Resetting it here
        // returns the button to its first step whenever the preview is shown again.
        guiObjects["Button - StageEnter"].GetComponent<ZZViewSender>().functionName = "OnClickStageStartNext";
    }

    public void HideStageSelect( Hashtable _parameter )
    {
        // Stops every coroutine on this component before the animation panel is hidden, including
        // the objective and white-star loops and a pending menu sound. The hide coroutine is
        // started afterwards so it is not cancelled.
        StopAllCoroutines();
        StartCoroutine( guiObjects[ "Panel - Animation" ].SetActive( false ,0f) );
        guiObjects["Sprite - BG_Gray"].SetActive( false );

        ZZSoundManager.Instance.PlayEffect( "6_ui_menugo" , true , false );
    }

    /// <summary>
    /// Hides the animation panel immediately. It skips the sound, the gray backdrop change and the
    /// coroutine stop that HideStageSelect performs, so the objective and white-star loops only
    /// leave at their next loop check.
    /// </summary>
    public void DeactiveStageSelect( Hashtable _parameter )
    {
        guiObjects[ "Panel - Animation" ].SetActive( false );
    }

    /// <summary>
    /// Sets the clock or turn icon and the count label from the current stage. It shows the
    /// key-tile objective panel when the stage has any key tiles, otherwise the normal one.
    /// </summary>
    public void ShowGameObjective( Hashtable _parameter )
    {
        ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
        ZZDP_Stage dpStage = dpGame.GetCurrentStage();

        // The cast truncates toward zero, so 45.9 shows as "45".
        int stageTime = (int)dpStage.GetCurrentTime();
        StageRule stageRule = dpStage.Rule;
        // Enum values are compared by their declared order, so NormalTurn and every rule declared
        // after it show the turn icon.
        if( stageRule >= StageRule.NormalTurn )
        {
            guiObjects[ "Sprite - Clock" ].SetActive( false );
            guiObjects[ "Sprite - Turn" ].SetActive( true );
        }
        else
        {
            guiObjects[ "Sprite - Clock" ].SetActive( true );
            guiObjects[ "Sprite - Turn" ].SetActive( false );
        }

        labels[ "Label - Count"].Text = stageTime.ToString();
        guiObjects[ "Panel - ObjectiveNormal" ].SetActive( true );
        guiObjects[ "Panel - ObjectiveKey" ].SetActive( false );
        if( ZZGlobalSingletonData<ZZDP_Game>.Instance.GetCurrentStage().KeyTilesCount > 0 )
        {
            guiObjects[ "Panel - ObjectiveNormal" ].SetActive( false );
            guiObjects[ "Panel - ObjectiveKey" ].SetActive( true );
        }

        StartCoroutine( ShowObjectiveAnimation() );
    }

    /// <summary>
    /// Repeats the erase effect, then flashes "Clear" and "All" in turn. One cycle takes 0.5 + 1.2
    /// + 0.4 + 0.2 + 0.4 + 2.5 = 5.2 seconds. The panel check runs only at the top of a cycle, so a
    /// cycle already under way finishes unless the coroutine is stopped.
    /// </summary>
    IEnumerator ShowObjectiveAnimation()
    {
        guiObjects[ "Label - Clear" ].SetActive( false );
        guiObjects[ "Label - All" ].SetActive( false );
        while( guiObjects[ "Panel - Animation" ].activeSelf )
        {
            yield return new WaitForSeconds( 0.5f );
            skelAnimators[ "FX - Erase" ].Play( "Idle" , false ,1f );
            ZZSoundManager.Instance.PlayEffect( "48_ui_erase" , true , false );
            
            yield return new WaitForSeconds( 1.2f );

            guiObjects[ "Label - Clear" ].SetActive( true );

            yield return new WaitForSeconds( 0.4f );

            guiObjects[ "Label - Clear" ].SetActive( false );

            yield return new WaitForSeconds( 0.2f );

            guiObjects[ "Label - All" ].SetActive( true );

            yield return new WaitForSeconds( 0.4f );

            guiObjects[ "Label - All" ].SetActive( false );

            yield return new WaitForSeconds( 2.5f );
        }
    }


    /// <summary>
    /// Resets the visible white stars to zero rotation. Then, every 3 to 6 seconds, it spins each
    /// visible star one full turn in 0.5 seconds, with the stars 0.3 seconds apart. The closing
    /// 0.5-second wait lets the third spin finish before the next random delay starts.
    /// </summary>
    private IEnumerator ShowWhiteStarAnimation()
    {
        float spinDelay = 0.5f;
        float startDelay = 3f;
        float interval = 0.3f;

        if( guiObjects[ "Sprite - WhiteStar1" ].activeSelf )
        {
            guiObjects[ "Sprite - WhiteStar1" ].transform.localRotation = Quaternion.Euler( 0f ,0f , 0f );
        }
        if( guiObjects[ "Sprite - WhiteStar2" ].activeSelf )
        {
            guiObjects[ "Sprite - WhiteStar2" ].transform.localRotation = Quaternion.Euler( 0f ,0f , 0f );
        }
        if( guiObjects[ "Sprite - WhiteStar3" ].activeSelf )
        {
            guiObjects[ "Sprite - WhiteStar3" ].transform.localRotation = Quaternion.Euler( 0f ,0f , 0f );
        }

        while( guiObjects[ "Panel - Animation" ].activeSelf )
        {
            yield return new WaitForSeconds( UnityEngine.Random.Range( startDelay , startDelay * 2f ) );
            if( guiObjects[ "Sprite - WhiteStar1" ].activeSelf )
            {
                // The true argument makes the -360 degree rotation relative to the current angle,
                // so each spin ends where it began.
                HOTween.To( guiObjects[ "Sprite - WhiteStar1" ].transform , spinDelay , 
                        new TweenParms().Prop( "localRotation" , 
                        new Vector3( 0f , 0f ,-360f ) ,true ).Ease( EaseType.EaseInQuad ) );
            }
            yield return new WaitForSeconds( interval );
            if( guiObjects[ "Sprite - WhiteStar2" ].activeSelf )
            {
                HOTween.To( guiObjects[ "Sprite - WhiteStar2" ].transform , spinDelay , 
                        new TweenParms().Prop( "localRotation" , 
                        new Vector3( 0f , 0f ,-360f ) ,true ).Ease( EaseType.EaseInQuad ) );
            }
            yield return new WaitForSeconds( interval );
            if( guiObjects[ "Sprite - WhiteStar3" ].activeSelf )
            {
                HOTween.To( guiObjects[ "Sprite - WhiteStar3" ].transform , spinDelay , 
                        new TweenParms().Prop( "localRotation" , 
                        new Vector3( 0f , 0f ,-360f ) ,true ).Ease( EaseType.EaseInQuad ) );
            }
            yield return new WaitForSeconds( spinDelay );
        }
    }

    /// <summary>
    /// Rebuilds the Top-3 panel from "rankList" and "leaderInfos" in _parameter, both expected as
    /// these list types. A missing key or another type yields null, and the Count or Find call then
    /// throws. It also resets both panel pairs and the flag to the Top-3 view.
    /// </summary>
    public void InitRankList( Hashtable _parameter )
    {
        isRankButtonTop3 = true;

        GameObject userProfilePrefab = Resources.Load<GameObject>( "Panel - StageUserProfile" );

        List<Packet.Web.STAGE_RANKING_ELEMENT> rankListTop3 = _parameter["rankList"] as List<Packet.Web.STAGE_RANKING_ELEMENT>;
        List<Packet.Web.LEADER_INFO_ELEMENT> leaderInfos = _parameter["leaderInfos"] as List<Packet.Web.LEADER_INFO_ELEMENT>;

        guiObjects[ "Panel - RankMe" ].SetActive( false );
        guiObjects[ "Panel - RankTop3" ].SetActive( true );

        guiObjects[ "Panel - RankMeBG" ].SetActive( false );
        guiObjects[ "Panel - RankTop3BG" ].SetActive( true );

        // Destroy takes effect at the end of the frame, so the old profiles are still children
        // while the new ones are added in this frame.
        foreach( Transform trChild in guiObjects[ "Panel - RankTop3" ].transform )
        {
            Destroy( trChild.gameObject );
        }

        float startPos = -195f;
        float posInc = 160f;
        float posX = startPos;

        // 생성 시작
        posX = startPos;
        // At most three profiles are built; a shorter list builds fewer.
        int rankCount = Mathf.Min( rankListTop3.Count , 3 );
        for( int i=0; i<rankCount; ++i )
        {
            // Overwrites each ranking with its list position, 0 to 2. ZZVRP_StageUserProfile turns
            // these into the Rank1 to Rank3 sprites.
            rankListTop3[ i ].ranking = i;

            GameObject newProfileObj = Instantiate( userProfilePrefab ) as GameObject;
            newProfileObj.name += "_" + i.ToString( "0000" );

            Packet.Web.LEADER_INFO_ELEMENT leaderInfo
                        = leaderInfos.Find( item => item.uid == rankListTop3[ i ].uid );

            // An entry with no matching leader uid is dropped. posX is not advanced, so the
            // remaining profiles close up with no gap.
            if( leaderInfo == null )
            {
                Destroy( newProfileObj );
                continue;
            }

            ZZDP_Pet dpPet = new ZZDP_Pet( leaderInfo.leader.id );
            dpPet.Exp = leaderInfo.leader.exp;

            newProfileObj.GetComponent<ZZVRP_StageUserProfile>().UpdateUserProfile( 
                    rankListTop3[ i ] ,
                    leaderInfo ,
                    dpPet );

            newProfileObj.transform.parent = guiObjects[ "Panel - RankTop3" ].transform;
            // The slots sit at x = -195, -35 and 125, 160 apart.
            newProfileObj.transform.localPosition = new Vector3( posX , -25f , 0f );
            newProfileObj.transform.localScale = Vector3.one * 0.7f;

            posX += posInc;
        }

        guiObjects[ "Panel - RankMe" ].SetActive( false );
    }

    /// <summary>
    /// Fills the personal rank panel the same way as InitRankList, but keeps each entry's ranking
    /// as received, so places beyond the top three show as numbers. It sets the flag to true and
    /// then calls ToggleRank, which flips it to false and shows the RankMe panel and background.
    /// The personal view therefore ends up visible.
    /// </summary>
    public void InitRankListMe( Hashtable _parameter )
    {
        isRankButtonTop3 = true;

        GameObject userProfilePrefab = Resources.Load<GameObject>( "Panel - StageUserProfile" );

        List<Packet.Web.STAGE_RANKING_ELEMENT> rankListMe = _parameter["rankList"] as List<Packet.Web.STAGE_RANKING_ELEMENT>;
        List<Packet.Web.LEADER_INFO_ELEMENT> leaderInfos = _parameter["leaderInfos"] as List<Packet.Web.LEADER_INFO_ELEMENT>;

        guiObjects[ "Panel - RankMe" ].SetActive( true );

        foreach( Transform trChild in guiObjects[ "Panel - RankMe" ].transform )
        {
            Destroy( trChild.gameObject );
        }

        float startPos = -195f;
        float posInc = 160f;
        float posX = startPos;
        // 생성 시작
        posX = startPos;
    
        int rankCount = Mathf.Min( rankListMe.Count , 3 );
        for( int i=0; i<rankCount; ++i )
        {
            Packet.Web.LEADER_INFO_ELEMENT leaderInfo
                = leaderInfos.Find( item => item.uid == rankListMe[ i ].uid );

            // The leader is looked up before instantiating, so a missing leader creates no object
            // and leaves posX unchanged.
            if( leaderInfo == null )
            {
                continue;
            }

            GameObject newProfileObj = Instantiate( userProfilePrefab ) as GameObject;
            newProfileObj.name += "_" + i.ToString( "0000" );

            ZZDP_Pet dpPet = new ZZDP_Pet( leaderInfo.leader.id );
            dpPet.Exp = leaderInfo.leader.exp;

            newProfileObj.GetComponent<ZZVRP_StageUserProfile>().UpdateUserProfile( 
                    rankListMe[ i ] ,
                    leaderInfo ,
                    dpPet );

            newProfileObj.transform.parent = guiObjects[ "Panel - RankMe" ].transform;
            newProfileObj.transform.localPosition = new Vector3( posX , -25f , 0f );
            newProfileObj.transform.localScale = Vector3.one * 0.7f;

            posX += posInc;
        }

        guiObjects[ "Panel - RankTop3" ].SetActive( false );

        ToggleRank( null );
    }

    /// <summary>
    /// Holds true while the Top-3 view is showing. InitRankList and InitRankListMe set it, and
    /// ToggleRank reads and flips it.
    /// </summary>
    bool isRankButtonTop3 = true;
    /// <summary>
    /// Swaps between the two rank panels and their backgrounds, keeping exactly one pair active.
    /// The parameter is unused, so null is accepted.
    /// </summary>
    public void ToggleRank( Hashtable _paramter )
    {
        if( isRankButtonTop3 == false )
        {
            isRankButtonTop3 = true;
            guiObjects[ "Panel - RankMe" ].SetActive( false );
            guiObjects[ "Panel - RankTop3" ].SetActive( true );

            guiObjects[ "Panel - RankMeBG" ].SetActive( false );
            guiObjects[ "Panel - RankTop3BG" ].SetActive( true );
        }
        else
        {
            isRankButtonTop3 = false;
            guiObjects[ "Panel - RankMe" ].SetActive( true );
            guiObjects[ "Panel - RankTop3" ].SetActive( false );

            guiObjects[ "Panel - RankMeBG" ].SetActive( true );
            guiObjects[ "Panel - RankTop3BG" ].SetActive( false );
        }
    }

    /// <summary>
    /// Yields once and ends; ShowStageSelect starts it together with the other animations.
    /// </summary>
    private IEnumerator ShowInfoGhostAnimation()
    {
        yield return null;
    }

    /// <summary>
    /// Replaces the preview with the shop and points StageEnter at OnClickStageStartOK. It then
    /// refreshes the item buttons from the current gold and stock.
    /// </summary>
    public void ShowStageItemShop( Hashtable _parameter )
    {
        guiObjects[ "Panel - Preview" ].SetActive( false );
        guiObjects[ "Panel - Item_Shop" ].SetActive( true );

        guiObjects[ "Button - StageEnter" ].GetComponent<ZZViewSender>().functionName = "OnClickStageStartOK";

        UpdateItemCount( _parameter );
    }

    /// <summary>
    /// Expects "itemName" as a string and "itemCost" as a boxed int; any other type makes the cast
    /// throw. The name selects the icon "Icon_Item_" + name and serves as the localization key.
    /// </summary>
    public void ShowBuyItemPanel( Hashtable _parameter )
    {
        guiObjects[ "Panel - BuyItem" ].SetActive( true );

        string itemName = (string)_parameter[ "itemName" ];
        int itemCost = (int)_parameter[ "itemCost" ];

        sprites[ "Sprite - ItemIcon" ].SpriteName = "Icon_Item_" + itemName;
        // "#,##0" adds group separators, e.g. 12500 becomes "12,500".
        labels[ "Label - PriceCount" ].Text = itemCost.ToString( "#,##0" );
        labels[ "Label - ItemName" ].Text = ZZLocalizationManager.Instance.Get( itemName );
    }

    public void HideBuyItemPanel( Hashtable _parameter )
    {
        guiObjects[ "Panel - BuyItem" ].SetActive( false );
    }

    public void ShowBuyCompleteItemPanel( Hashtable _parameter )
    {
        guiObjects[ "Panel - BuyCompleteItem" ].SetActive( true );

        string itemName = (string)_parameter[ "itemName" ];
        sprites[ "Sprite - Complete_ItemIcon" ].SpriteName = "Icon_Item_" + itemName;
    }

    public void HideBuyCompleteItemPanel( Hashtable _parameter )
    {
        guiObjects[ "Panel - BuyCompleteItem" ].SetActive( false );
    }

    /// <summary>
    /// When gold is below BoostItemCost, all three items are masked and their colliders disabled,
    /// and their cost and equip labels keep whatever state they had. Otherwise each item is either
    /// masked with an equip label, if the player already holds one, or unmasked with its price
    /// shown.
    /// </summary>
    public void UpdateItemCount( Hashtable _parameter )
    {
        if( ZZGlobalSingletonData<ZZDP_Game>.Instance.Gold < GameDefine.BoostItemCost )
        {
            guiObjects[ "Sprite - TimeBonusMask" ].SetActive( true );
            guiObjects[ "Button - ItemTimeBonus" ].GetComponent<BoxCollider>().enabled = false;

            guiObjects[ "Sprite - ComboBonusMask" ].SetActive( true );
            guiObjects[ "Button - ItemComboBonus" ].GetComponent<BoxCollider>().enabled = false;

            guiObjects[ "Sprite - EasyModeMask" ].SetActive( true );
            guiObjects[ "Button - ItemEasyMode" ].GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            // The cost and equip labels are hidden first, so only the one chosen below becomes
            // visible.
            guiObjects[ "Label - TimeBonusEquip" ].SetActive( false );
            guiObjects[ "Label - TimeBonusCost" ].SetActive( false );
            guiObjects[ "Sprite - TimeBonusCost" ].SetActive( false );
            if( ZZGlobalSingletonData<ZZDP_Game>.Instance.ItemTimeBonusCount > 0 )
            {
                guiObjects[ "Sprite - TimeBonusMask" ].SetActive( true );
                guiObjects[ "Button - ItemTimeBonus" ].GetComponent<BoxCollider>().enabled = false;
                guiObjects[ "Label - TimeBonusEquip" ].SetActive( true );
            }
            else
            {
                guiObjects[ "Label - TimeBonusCost" ].SetActive( true );
                guiObjects[ "Sprite - TimeBonusCost" ].SetActive( true );
                guiObjects[ "Sprite - TimeBonusMask" ].SetActive( false );
                guiObjects[ "Button - ItemTimeBonus" ].GetComponent<BoxCollider>().enabled = true;
                labels[ "Label - TimeBonusCost" ].Text = GameDefine.StageItemTiemBonusCost.ToString( "#,##0" );
            }
            guiObjects[ "Label - ComboBonusEquip" ].SetActive( false );
            guiObjects[ "Label - ComboBonusCost" ].SetActive( false );
            guiObjects[ "Sprite - ComboBonusCost" ].SetActive( false );
            if( ZZGlobalSingletonData<ZZDP_Game>.Instance.ItemComboBonusCount > 0 )
            {
                guiObjects[ "Sprite - ComboBonusMask" ].SetActive( true );
                guiObjects[ "Button - ItemComboBonus" ].GetComponent<BoxCollider>().enabled = false;
                guiObjects[ "Label - ComboBonusEquip" ].SetActive( true );
            }
            else
            {
                guiObjects[ "Label - ComboBonusCost" ].SetActive( true );
                guiObjects[ "Sprite - ComboBonusCost" ].SetActive( true );
                guiObjects[ "Sprite - ComboBonusMask" ].SetActive( false );
                guiObjects[ "Button - ItemComboBonus" ].GetComponent<BoxCollider>().enabled = true;
                labels[ "Label - ComboBonusCost" ].Text = GameDefine.StageItemComboBonusCost.ToString( "#,##0" );
            }
            guiObjects[ "Label - EasyModeEquip" ].SetActive( false );
            guiObjects[ "Label - EasyModeCost" ].SetActive( false );
            guiObjects[ "Sprite - EasyModeCost" ].SetActive( false );
            guiObjects[ "Label - EasyModeNA" ].SetActive( false );
            // Availability is checked before stock, so on a stage without easy mode the "NA" label
            // shows even if the player holds easy-mode items.
            if( ZZGlobalSingletonData<ZZDP_Game>.Instance.GetCurrentStage().IsEasyModeAvailable() == false )
            {
                guiObjects[ "Sprite - EasyModeMask" ].SetActive( true );
                guiObjects[ "Button - ItemEasyMode" ].GetComponent<BoxCollider>().enabled = false;
                guiObjects[ "Label - EasyModeNA" ].SetActive( true );
            }
            else if( ZZGlobalSingletonData<ZZDP_Game>.Instance.ItemEasyModeCount > 0 )
            {
                guiObjects[ "Sprite - EasyModeMask" ].SetActive( true );
                guiObjects[ "Button - ItemEasyMode" ].GetComponent<BoxCollider>().enabled = false;
                guiObjects[ "Label - EasyModeEquip" ].SetActive( true );
            }
            else
            {
                guiObjects[ "Label - EasyModeCost" ].SetActive( true );
                guiObjects[ "Sprite - EasyModeCost" ].SetActive( true );
                guiObjects[ "Sprite - EasyModeMask" ].SetActive( false );
                guiObjects[ "Button - ItemEasyMode" ].GetComponent<BoxCollider>().enabled = true;
                labels[ "Label - EasyModeCost" ].Text = GameDefine.StageItemEasyModeBonusCost.ToString( "#,##0" );
            }
        }
    }

    /// <summary>
    /// Disables the StageEnter collider at once so the button can't be pressed again. After one
    /// second it hides the OK label and plays the "Activate" animation once.
    /// </summary>
    public void ShowStageStartButton( Hashtable _parameter )
    {
        guiObjects[ "Button - StageEnter" ].collider.enabled = false;
        StartCoroutine( ShowStageStartButtonAnim() );
    }

    IEnumerator ShowStageStartButtonAnim()
    {
        yield return new WaitForSeconds( 1f );
        guiObjects[ "Label - OK_Name" ].SetActive( false );
        skelAnimators[ "Skel - ButtonBG" ].Play( "Activate" , false , 1f );
    }
}
