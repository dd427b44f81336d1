using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using solvoLix.View;
using solvoLix.Manager;
using solvoLix.GUI;
using solvoLix.Definition.Type;

using NtUniSdk.Unity3d;

public class ZZVRP_StageOption : solvoLix.View.ZZViewReceiverPanel {
    public override List<ViewReceiverMessageInformation> MessageInformations
    {
        get {
            if( messageInformations.Count <= 0 ) {
                messageInformations.Add( new ViewReceiverMessageInformation( "ShowStageOption",	   "ShowStageOption" ) );
                messageInformations.Add( new ViewReceiverMessageInformation( "HideStageOption",	   "HideStageOption" ) );
                messageInformations.Add( new ViewReceiverMessageInformation( "HideStageMenu",	   "HideStageOption" ) );
                messageInformations.Add( new ViewReceiverMessageInformation( "StageOptionBack",	   "HideBackButton"  ) );
                messageInformations.Add( new ViewReceiverMessageInformation( "StageOptionClose",   "HideCloseButton" ) ); 
                messageInformations.Add( new ViewReceiverMessageInformation( "ShowNewMessageSDK",	   "ShowNewMessageSDK" ) );
            }
            return messageInformations;
        }
    }

    public void ShowNewMessageSDK(bool _isUpdated)
    {
#if UNITY_ANDROID
		string AppChannel = SdkU3d.getAppChannel();
        if (AppChannel.Equals("netease") || AppChannel.Equals("app_store"))
        {
            guiObjects["Sprite - NewMessage"].SetActive(ZZGlobalSingletonData<ZZDP_Game>.Instance.IsNewMassageUpdated);
        }
#endif
    }

    public void ShowStageOption( Hashtable _parameter ) {
        StopAllCoroutines();

        guiObjects[ "Panel - Animation" ].SetActive( true );
        guiObjects[ "Panel - Animation" ].animation.Play( "Move_ShowMenu" );

        ShowCloseBackButtons();

        guiObjects[ "Sprite - BG_Gray" ].SetActive( true );

        sliderBars[ "Slider - Sound" ].Value = ZZSoundManager.Instance.currentEffectVolume;
        sliderBars[ "Slider - BGM" ].Value = ZZSoundManager.Instance.currentBGMVolume;
        labels[    "Label - UserName" ].Text = ZZGlobalSingletonData<ZZDP_Game>.Instance.UserName;
        labels[      "Label - UserID" ].Text = GameDefine.GetAID();

        StartCoroutine( ZZSoundManager.Instance.PlayEffectWithDelay( "5_ui_menushow", 0.15f ) );


        labels[ "Label - BuildNumber" ].Text = "v1.1.0218";


#if UNITY_ANDROID
		string AppChannel = SdkU3d.getAppChannel();
        if (AppChannel.Equals("netease") || AppChannel.Equals("app_store"))
        {
            guiObjects["Button - UserCenter"].SetActive(true);
            guiObjects["Sprite - NewMessage"].SetActive(ZZGlobalSingletonData<ZZDP_Game>.Instance.IsNewMassageUpdated);
        }
#endif
    }


    public void HideStageOption( Hashtable _parameter ) {
        if( false == guiObjects[ "Panel - Animation" ].activeSelf )
            return;

        guiObjects[ "Panel - Animation" ].animation.Play( "Move_HideMenu" );

        StartCoroutine( guiObjects[ "Panel - Animation" ].SetActive( false, 0.5f ) );

        guiObjects[ "Sprite - BG_Gray" ].SetActive( false );
    }

    public void ShowCloseBackButtons() {
        StartCoroutine( ShowCloseBackButtonFX() );
    }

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
