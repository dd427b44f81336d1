/*
 * Slides the stage quest menu in and out and fills its scroll list with one item per quest.
 * Showing stops running coroutines, plays the show animation, rebuilds the list, then starts the
 * button effects and a delayed sound. Hiding plays the hide animation and deactivates the panel
 * half a second later. HideStageMenu is also routed to HideStageQuest, so closing the stage menu
 * closes this panel too.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using solvoLix.View;
using solvoLix.GUI;
using solvoLix.Manager;
using solvoLix.Definition.Type;

public class ZZVRP_StageQuest : solvoLix.View.ZZViewReceiverPanel {
    public override List<ViewReceiverMessageInformation> MessageInformations
    {
        get {
            if( messageInformations.Count <= 0 ) {
                messageInformations.Add( new ViewReceiverMessageInformation( "ShowStageQuest",	   "ShowStageQuest" ) );
                messageInformations.Add( new ViewReceiverMessageInformation( "HideStageQuest",	   "HideStageQuest" ) );
                messageInformations.Add( new ViewReceiverMessageInformation( "HideStageMenu",	   "HideStageQuest" ) );
                messageInformations.Add( new ViewReceiverMessageInformation( "StageQuestBack",	   "HideBackButton" ) );
                messageInformations.Add( new ViewReceiverMessageInformation( "StageQuestClose",    "HideCloseButton" ) ); 
            }
            return messageInformations;
        }
    }

    ZZGUIModifierScrollList questScrollList;

    public void ShowStageQuest( Hashtable _parameter ) {
        // Stopping coroutines first cancels a pending delayed deactivation from an earlier hide
        // and any button effect still running. Without it, a quick reopen could be switched off
        // moments later.
        StopAllCoroutines();

        guiObjects[ "Panel - Animation" ].SetActive( true );
        guiObjects[ "Panel - Animation" ].animation.Play( "Move_ShowMenu" );

        UpdateQuestList( _parameter );
        ShowCloseBackButtons();

        guiObjects[ "Sprite - BG_Gray" ].SetActive( true );

        StartCoroutine( ZZSoundManager.Instance.PlayEffectWithDelay( "5_ui_menushow", 0.15f ) );
    }

    public void HideStageQuest( Hashtable _parameter ) {
        // Returning when already inactive avoids replaying the hide animation and scheduling a
        // second delayed deactivation.
        if( false == guiObjects[ "Panel - Animation" ].activeSelf )
            return;

        guiObjects[ "Panel - Animation" ].animation.Play( "Move_HideMenu" );

        // The panel stays active for 0.5 seconds so the hide animation can play before it is
        // turned off.
        StartCoroutine( guiObjects[ "Panel - Animation" ].SetActive( false, 0.5f ) );
    
        guiObjects[ "Sprite - BG_Gray"  ].SetActive( false );
    }

    /// <summary>
    /// Empties the list, then walks every category in order and every quest within it. Each quest
    /// gets its own item, filled through SendMessage before it is added to the scroll list.
    /// </summary>
    public void UpdateQuestList( Hashtable _parameter ) {
        ZZDP_Quests quests = ZZGlobalSingletonData<ZZDP_Game>.Instance.Quests;

        GameObject origin = Resources.Load< GameObject >( "Panel - QuestItem" );

        questScrollList = scrollLists[ "ScrollableArea" ];

        questScrollList.RemoveAll();

        for( int i = 0; i < quests.QuestCategory.Count; i++ ) {
            for( int j = 0; j < quests.QuestCategory[ i ].Count; j++ ) {
                GameObject questItem = Instantiate( origin ) as GameObject;
                questItem.SendMessage( "UpdateQuestItemWithQuest", quests.QuestCategory[ i ][ j ] );
                questScrollList.AddItem( questItem );
            }
        }
        
    }
    
    public void ShowCloseBackButtons() {
        StartCoroutine( ShowCloseBackButtonFX() );
    }

    /// <summary>
    /// The buttons appear 0.2 seconds after the call and switch to a looping Idle 1.6 seconds
    /// later, 1.8 seconds after the call in total.
    /// </summary>
    public IEnumerator ShowCloseBackButtonFX() {
        yield return new WaitForSeconds( 0.2f );
        skelAnimators[ "FX - ButtonClose" ].PlayWithoutReset( "Appear", false, 1.0f );
        skelAnimators[ "FX - ButtonBack" ].PlayWithoutReset( "Appear", false, 1.0f );
        yield return new WaitForSeconds( 1.6f );
        skelAnimators[ "FX - ButtonClose" ].PlayWithoutReset( "Idle", true, 1.0f );
        skelAnimators[ "FX - ButtonBack" ].PlayWithoutReset( "Idle", true, 1.0f );
    }

    public void HideCloseButton( Hashtable _param ) {
        skelAnimators[ "FX - ButtonClose" ].PlayWithoutReset( "Vanish", false, 1.0f );
    }

    public void HideBackButton( Hashtable _param ) {
        skelAnimators[   "FX - ButtonBack" ].PlayWithoutReset( "Vanish", false, 1.0f );
    }
}
