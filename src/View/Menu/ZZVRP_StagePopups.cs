/*
 * Drives the stage screen's popup panels: stamina purchase and no-stamina confirmation, purchase
 * complete, go-to-gold-shop and go-to-cash-shop prompts, a three-page tutorial, a follow/unfollow
 * friend popup, a season tier change, a season reward and a full-inventory popup. The message
 * table routes each incoming message to the handler of the same name. Most handlers only toggle a
 * panel in guiObjects. The richer ones rebuild their content from the ZZDP_Game and
 * ZZDP_ReceivedServer singletons. Popups that host a spawned item remove the first child left from
 * an earlier open before instantiating a fresh prefab from Resources.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using solvoLix.View;
using solvoLix.GUI;
using solvoLix.Manager;
using solvoLix.Definition.Type;

using Packet;
using Packet.Web;
using Packet.Inventory.ItemChange;

public class ZZVRP_StagePopups : solvoLix.View.ZZViewReceiverPanel {
    /// <summary>
    /// The table is filled lazily, only while it is empty, so the first read builds it and every
    /// later read returns the same list. Each entry pairs an incoming message name with the method
    /// invoked for it, and in this class every pair uses identical names.
    /// </summary>
    public override List<ViewReceiverMessageInformation> MessageInformations
    {
        get {
            if( messageInformations.Count <= 0 ) {
                messageInformations.Add( new ViewReceiverMessageInformation( "ShowStaminaBuy",	         "ShowStaminaBuy" ) );
                messageInformations.Add( new ViewReceiverMessageInformation( "HideStaminaBuy",	         "HideStaminaBuy" ) );
                messageInformations.Add( new ViewReceiverMessageInformation( "ShowStaminaBuyComplete",   "ShowStaminaBuyComplete" ) );
                messageInformations.Add( new ViewReceiverMessageInformation( "HideStaminaBuyComplete",   "HideStaminaBuyComplete" ) );
                messageInformations.Add( new ViewReceiverMessageInformation( "ShowNoStamina",	         "ShowNoStamina" ) );
                messageInformations.Add( new ViewReceiverMessageInformation( "HideNoStamina",	         "HideNoStamina" ) );
                messageInformations.Add( new ViewReceiverMessageInformation( "ShowTutorial1",			 "ShowTutorial1" ) );
                messageInformations.Add( new ViewReceiverMessageInformation( "ShowTutorial2",			 "ShowTutorial2" ) );
                messageInformations.Add( new ViewReceiverMessageInformation( "ShowTutorial3",			 "ShowTutorial3" ) );
                messageInformations.Add( new ViewReceiverMessageInformation( "HideTutorial",			 "HideTutorial" ) );
                messageInformations.Add( new ViewReceiverMessageInformation( "ShowFollowFriendPopUp",	 "ShowFollowFriendPopUp" ) );
                messageInformations.Add( new ViewReceiverMessageInformation( "HideFollowFriendPopUp",	 "HideFollowFriendPopUp" ) );
                messageInformations.Add( new ViewReceiverMessageInformation( "ShowSeasonTierChange",     "ShowSeasonTierChange" ) );
                messageInformations.Add( new ViewReceiverMessageInformation( "HideSeasonTierChange",     "HideSeasonTierChange" ) );
                messageInformations.Add( new ViewReceiverMessageInformation( "ShowSeaonReward",          "ShowSeaonReward" ) );
                messageInformations.Add( new ViewReceiverMessageInformation( "HideSeaonReward",          "HideSeaonReward" ) );
                messageInformations.Add( new ViewReceiverMessageInformation( "ShowExpendInventory",      "ShowExpendInventory" ) );
                messageInformations.Add( new ViewReceiverMessageInformation( "HideExpendInventory",      "HideExpendInventory" ) );
                messageInformations.Add( new ViewReceiverMessageInformation( "ShowGotoGoldShop",         "ShowGotoGoldShop" ) );
                messageInformations.Add( new ViewReceiverMessageInformation( "HideGotoGoldShop",         "HideGotoGoldShop" ) );
                messageInformations.Add( new ViewReceiverMessageInformation( "ShowGotoCashShop",         "ShowGotoCashShop" ) );
                messageInformations.Add( new ViewReceiverMessageInformation( "HideGotoCashShop",         "HideGotoCashShop" ) );
            }
            return messageInformations;
        }
    }

    /// <summary>
    /// Opens the shared confirm panel with the purchase label showing. ShowNoStamina opens the same
    /// panel with the no-stamina label instead, so the two differ only in which label is active,
    /// and either Hide handler closes it.
    /// </summary>
    public void ShowStaminaBuy( Hashtable _param ) {
        guiObjects[ "Panel - StaminaBuyConfirm"				].SetActive( true );
        guiObjects[ "Label - ItemConfirm"					].SetActive( true );
        guiObjects[ "Label - ItemConfirmNoStamina"			].SetActive( false );

        // Exactly one stamina icon ends up active: the stage icon in stage mode, the blitz icon
        // otherwise.
        if( false == ZZGlobalSingletonData<ZZDP_Game>.Instance.IsStageMode ) {
            guiObjects[ "Sprite - StaminaStage" ].SetActive( false );
            guiObjects[ "Sprite - StaminaBlitz" ].SetActive( true  );
        } else {
            guiObjects[ "Sprite - StaminaStage" ].SetActive( true  );
            guiObjects[ "Sprite - StaminaBlitz" ].SetActive( false );
        }

        // The Buy button is re-evaluated on every open, so it always reflects the cash held at
        // that moment rather than at an earlier open.
        CheckStamina();

        StartCoroutine( ZZSoundManager.Instance.PlayEffectWithDelay( "9_ui_stonepanel", 0.15f ) );
    }

    public void HideStaminaBuy( Hashtable _param ) {
        guiObjects[ "Panel - StaminaBuyConfirm"				].SetActive( false );
    }

    public void ShowStaminaBuyComplete( Hashtable _param ) {
        guiObjects[ "Panel - StaminaBuyComplete"			].SetActive( true );
    }

    public void HideStaminaBuyComplete( Hashtable _param ) {
        guiObjects[ "Panel - StaminaBuyComplete"			].SetActive( false );
    }

    // ------------------------------------------------------------------
    //
    // 상점으로 가동 팝업 : 골드 부족
    //
    // ------------------------------------------------------------------
    public void ShowGotoGoldShop( Hashtable _param ) {
        guiObjects[ "Panel - GotoGoldShop" ].SetActive( true );
    }

    public void HideGotoGoldShop( Hashtable _param ) {
        guiObjects[ "Panel - GotoGoldShop" ].SetActive( false );
    }

    // ------------------------------------------------------------------
    //
    // 상점으로 가동 팝업 : 캐쉬 부족
    //
    // ------------------------------------------------------------------
    public void ShowGotoCashShop( Hashtable _param ) {
        guiObjects[ "Panel - GotoCashShop" ].SetActive( true );
    }

    public void HideGotoCashShop( Hashtable _param ) {
        guiObjects[ "Panel - GotoCashShop" ].SetActive( false );
    }

    /// <summary>
    /// Same setup as ShowStaminaBuy, including the mode icon and the cash check, but with the
    /// purchase label hidden and the no-stamina label shown.
    /// </summary>
    public void ShowNoStamina( Hashtable _param ) {
        guiObjects[ "Panel - StaminaBuyConfirm"				].SetActive( true );
        guiObjects[ "Label - ItemConfirm"					].SetActive( false );
        guiObjects[ "Label - ItemConfirmNoStamina"			].SetActive( true );

        if( false == ZZGlobalSingletonData<ZZDP_Game>.Instance.IsStageMode ) {
            guiObjects[ "Sprite - StaminaStage" ].SetActive( false );
            guiObjects[ "Sprite - StaminaBlitz" ].SetActive( true  );
        } else {
            guiObjects[ "Sprite - StaminaStage" ].SetActive( true  );
            guiObjects[ "Sprite - StaminaBlitz" ].SetActive( false );
        }

        CheckStamina();

        StartCoroutine( ZZSoundManager.Instance.PlayEffectWithDelay( "9_ui_stonepanel", 0.15f ) );
    }

    public void HideNoStamina( Hashtable _param ) {
        guiObjects[ "Panel - StaminaBuyConfirm"				].SetActive( false );
    }

    /// <summary>
    /// Locks purchasing when Cash is below GameDefine.StaminaCosumeCash. The mask sprite is shown
    /// and the Buy button's BoxCollider is disabled, so the button stops receiving touches through
    /// it. Because the comparison is strictly less-than, with a cost of 10, cash 9 locks the button
    /// and cash 10 unlocks it.
    /// </summary>
    void CheckStamina() {
        if( ZZGlobalSingletonData<ZZDP_Game>.Instance.Cash < GameDefine.StaminaCosumeCash ) {
            guiObjects[ "Sprite - NoStaminaMask" ].SetActive( true );
            guiObjects[ "Button - Buy" ].GetComponent< BoxCollider >().enabled = false;
        } else {
            guiObjects[ "Sprite - NoStaminaMask" ].SetActive( false );
            guiObjects[ "Button - Buy" ].GetComponent< BoxCollider >().enabled = true;            
        }     	
    }

    /// <summary>
    /// The tutorial advances by swapping page sprites. ShowTutorial2 hides page 1 and shows page 2,
    /// and ShowTutorial3 hides page 2 and shows page 3. This handler only activates the panel and
    /// leaves the page sprites in whatever state they were last set to.
    /// </summary>
    public void ShowTutorial1( Hashtable _param ) {
        guiObjects[ "Panel - Tutorial"				].SetActive( true  );    	
    }

    public void ShowTutorial2( Hashtable _param ) {
        guiObjects[ "Sprite - Tutorial1"			].SetActive( false );
        guiObjects[ "Sprite - Tutorial2"			].SetActive( true  );    	
    }

    public void ShowTutorial3( Hashtable _param ) {
        guiObjects[ "Sprite - Tutorial2"			].SetActive( false );
        guiObjects[ "Sprite - Tutorial3"			].SetActive( true  );    	
    }

    public void HideTutorial( Hashtable _param ) {
        guiObjects[ "Panel - Tutorial"				].SetActive( false );    	
    }

    /// <summary>
    /// Requires _parameter["followFriend"] to hold a ZZDP_Friend. The value is cast with as and
    /// then read directly, so the key must be present with that type.
    /// </summary>
    public void ShowFollowFriendPopUp( Hashtable _parameter ) {
        guiObjects[ "Panel - FollowFriend" ].SetActive( true );

        // Destroy takes effect at the end of the frame, so the old item and the new one briefly
        // share the holder until then.
        if( guiObjects[ "Panel - FollowFriendItem" ].transform.childCount > 0 ) {
            Destroy( guiObjects[ "Panel - FollowFriendItem" ].transform.GetChild( 0 ).gameObject );
        }
        
        // The FriendItem prefab is loaded from Resources and placed at the holder's origin through
        // a zero localPosition.
        GameObject origin = Resources.Load< GameObject >( "Panel - FriendItem" );
        GameObject friendItem = Instantiate( origin ) as GameObject;
        friendItem.transform.parent = guiObjects[ "Panel - FollowFriendItem" ].transform;
        friendItem.transform.localPosition = Vector3.zero;
        
        ZZDP_Friend followFriend = _parameter[ "followFriend" ] as ZZDP_Friend;
        ZZVRP_FriendItem viewFriendItem = friendItem.GetComponent< ZZVRP_FriendItem >();
        
        viewFriendItem.UpdateFriendItem( followFriend, 0 );
        viewFriendItem.UpdateFollowButton( false );

        // The popup label names the action to offer: Follow when the friend is not followed yet,
        // Unfollow otherwise. Unfollow is drawn at 80% horizontal scale. The Follow branch resets
        // the scale to one, so an earlier squeeze does not carry over.
        if( false == followFriend.IsFollow ) {
            labels[ "Label - FollowPop" ].Text = ZZLocalizationManager.Instance.Get( "Follow" );
            labels[ "Label - FollowPop" ].transform.localScale = Vector3.one;
        } else {
            labels[ "Label - FollowPop" ].Text = ZZLocalizationManager.Instance.Get( "Unfollow" );
            labels[ "Label - FollowPop" ].transform.localScale = new Vector3( 0.8f, 1.0f, 1.0f );
        }
    }
    
    public void HideFollowFriendPopUp( Hashtable _parameter ) {
        guiObjects[ "Panel - FollowFriend" ].SetActive( false );
    }

    /// <summary>
    /// Builds two FRIEND_INFO records for the local player that differ only in tier. lastPlayer
    /// carries the season tier from SeasonRewardInfo, and currentPlayer carries the player's
    /// present Tier. Leader id and exp come from EquipPets[0], so at least one equipped pet is
    /// required.
    /// </summary>
    public void ShowSeasonTierChange( Hashtable _parameter ) {
        guiObjects[ "Panel - SeasonChange" ].SetActive( true );

        FRIEND_INFO lastPlayer = new FRIEND_INFO();
        lastPlayer.infinite = new INFINITE_INFO();
        lastPlayer.infinite.tier = ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.SeasonRewardInfo.tier;
        lastPlayer.leader = new LEADER_INFO();
        lastPlayer.leader.id = ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.EquipPets[ 0 ].IDNumber;
        lastPlayer.leader.exp = ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.EquipPets[ 0 ].Exp;
        lastPlayer.personal = new PERSONAL_INFO();
        lastPlayer.personal.nickname = ZZGlobalSingletonData<ZZDP_Game>.Instance.UserName;
        // Current Unix time in seconds since the epoch, truncated to whole seconds by the long
        // cast.
        lastPlayer.lastLoginTime = ( long )( System.DateTime.UtcNow.Subtract( new System.DateTime( 1970, 1, 1 ) ).TotalSeconds );
        
        FRIEND_INFO currentPlayer = new FRIEND_INFO();
        currentPlayer.infinite = new INFINITE_INFO();
        currentPlayer.infinite.tier = ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.Tier;
        currentPlayer.leader = new LEADER_INFO();
        currentPlayer.leader.id = ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.EquipPets[ 0 ].IDNumber;
        currentPlayer.leader.exp = ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.EquipPets[ 0 ].Exp;
        currentPlayer.personal = new PERSONAL_INFO();
        currentPlayer.personal.nickname = ZZGlobalSingletonData<ZZDP_Game>.Instance.UserName;
        currentPlayer.lastLoginTime = ( long )( System.DateTime.UtcNow.Subtract( new System.DateTime( 1970, 1, 1 ) ).TotalSeconds );                
    
        
        // Clears the first child left in each tier slot by an earlier open before new items are
        // spawned into them.
        if( guiObjects[ "Panel - TierUp" ].transform.childCount > 0 ) {
            Destroy( guiObjects[ "Panel - TierUp" ].transform.GetChild( 0 ).gameObject );
        }
        if( guiObjects[ "Panel - TierCurrent" ].transform.childCount > 0 ) {
            Destroy( guiObjects[ "Panel - TierCurrent" ].transform.GetChild( 0 ).gameObject );
        }

        GameObject origin = Resources.Load< GameObject >( "Panel - FriendItem" );
        GameObject currentPlayerItem = Instantiate( origin ) as GameObject;
        GameObject lastPlayerItem = Instantiate( origin ) as GameObject;
        // The current-tier item goes under Panel - TierUp and the season-tier item under Panel -
        // TierCurrent. SendMessage calls UpdateFriendItem on every component of the item that
        // defines it, passing the record.
        currentPlayerItem.transform.parent  = guiObjects[ "Panel - TierUp" ].transform;
        currentPlayerItem.transform.localPosition = Vector3.zero;
        currentPlayerItem.SendMessage( "UpdateFriendItem", currentPlayer );
        lastPlayerItem.transform.parent  = guiObjects[ "Panel - TierCurrent" ].transform;
        lastPlayerItem.transform.localPosition = Vector3.zero;
        lastPlayerItem.SendMessage( "UpdateFriendItem", lastPlayer );

        // Only when the present Tier is numerically below the season tier is the arrow's rotation
        // reset to identity. Otherwise the arrow keeps whatever rotation it already had.
        if( ZZGlobalSingletonData<ZZDP_Game>.Instance.Player.Tier < ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.SeasonRewardInfo.tier ) {
            guiObjects[ "Sprite - TireArrow" ].transform.rotation = Quaternion.identity;
        }

    }
    
    public void HideSeasonTierChange( Hashtable _parameter ) {
        guiObjects[ "Panel - SeasonChange" ].SetActive( false );
    }

    /// <summary>
    /// Picks the reward row whose tierID equals the season tier and whose rewardID equals
    /// tierRewardID. That row must exist, because reward is used straight after the lookup.
    /// </summary>
    public void ShowSeaonReward( Hashtable _parameter ) {
        guiObjects[ "Panel - SeasonReward" ].SetActive( true );
        
        List< ZZData_TierRankingReward > rewardSet = ZZDataContainer_163.Instance.tierrankingreward.FindAll( item => { return item.tierID == ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.SeasonRewardInfo.tier; } );
        ZZData_TierRankingReward reward = rewardSet.Find( item => { return item.rewardID == ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.SeasonRewardInfo.tierRewardID; } );

        int count = 0;

        // Fills at most four slots, Panel - RewardIcons_01 to _04. Slot i reads GetRewardData(i +
        // 1), so slots 1 to 4 show reward data 2 to 5. The loop stops at the first entry with an
        // empty rwd01_name, so count is the number of leading filled slots.
        for(int i = 1; i< 5; i++){
            ZZData_Reward rewardDataSet = reward.GetRewardData(i+1);
            if(string.IsNullOrEmpty(rewardDataSet.rwd01_name)){
                break;
            } else {
                guiObjects[ "Panel - RewardIcons_" + i.ToString( "00" ) ].SetActive( true );
                guiObjects[ "Panel - RewardIcons_" + i.ToString( "00" ) ].SendMessage( "UpdateReward", rewardDataSet );
                count++;
            }
        }

        // Centers the shown icons 90 units apart around x = 0, starting at startLocX = -(count -
        // 1) * 45. For example, count 3 gives -90, 0 and 90, while count 1 gives 0. Only x is
        // changed, and y and z are kept.
        float startLocX = ( count - 1 ) * -90f * 0.5f;
        for( int i = 0; i < count; i++ ) {
            Vector3 temp = guiObjects[ "Panel - RewardIcons_" + ( i + 1 ).ToString( "00" ) ].transform.localPosition;
            temp.x = startLocX + 90f * i;
            guiObjects[ "Panel - RewardIcons_" + ( i + 1 ).ToString( "00" ) ].transform.localPosition = temp;
        }
    } 

    public void HideSeaonReward( Hashtable _parameter ) {
        guiObjects[ "Panel - SeasonReward" ].SetActive( false );
    }

    public void ShowExpendInventory( Hashtable _parameter ) {
        guiObjects[ "Panel - FullInventoryPopup" ].SetActive( true );
    }

    public void HideExpendInventory( Hashtable _parameter ) {
        guiObjects[ "Panel - FullInventoryPopup" ].SetActive( false );
    }
}
