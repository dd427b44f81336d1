/*
 * Plays the result-screen monster portrait, loading the named pet's skeleton from the received
 * server data. ShowResultMonster shrinks the portrait, then bursts a faded copy outward before
 * both vanish. ShowResultMonsterAlive shrinks it and leaves it playing idle.
 */
using UnityEngine;
using System.Collections.Generic;

using Holoville.HOTween;
using solvoLix.Definition.Type;
using solvoLix.Scene;
using solvoLix.View;

public class ZZVRP_ResultMonster : ZZViewReceiverPanel
{
	public override List<ViewReceiverMessageInformation> MessageInformations
	{
		get
		{
			if( messageInformations.Count <= 0 )
			{
			}
			return messageInformations;
		}
	}

	public void ShowResultMonster(string _petName)
	{
		ZZDP_ReceivedServer dpReceiveServer = ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance;

		// Both animators get the same skeleton, so the fading copy matches the portrait exactly.
		skelAnimators["Skel - ResultMonster"].SetSkeletonAsset(dpReceiveServer.GetCharacterDataAsset(_petName));
		skelAnimators["Skel - ResultMonster_Fade"].SetSkeletonAsset(dpReceiveServer.GetCharacterDataAsset(_petName));

		skelAnimators["Skel - ResultMonster"].Play("idle", true, 1);
		skelAnimators["Skel - ResultMonster_Fade"].Play("idle", true, 1);

		// After the 0.3 s shrink to 0.6 scale, the copy grows to 1.5 while fading over 0.3 s. The
		// portrait starts fading 0.2 s later, so both are transparent 0.5 s after the shrink ends.
		HOTween.To( guiObjects[ "Skel - ResultMonster" ].transform, 0.3f,
		           new Holoville.HOTween.TweenParms().Prop( "localScale", Vector3.one*0.6f ).
		           OnComplete( () =>
		{
			// fade skeleton
			guiObjects[ "Skel - ResultMonster_Fade" ].SetActive( true );
			
			HOTween.To( guiObjects[ "Skel - ResultMonster_Fade" ].transform, 0.3f, new Holoville.HOTween.TweenParms().Prop( "localScale", Vector3.one*1.5f ) );
			HOTween.To( skelAnimators[ "Skel - ResultMonster_Fade"], 0.3f, new Holoville.HOTween.TweenParms().Prop("Alpha", 0f) );
			
			HOTween.To( skelAnimators[ "Skel - ResultMonster"], 0.3f, new Holoville.HOTween.TweenParms().Prop("Alpha", 0f).Delay(0.2f) );
			
		}
		               )
		           );

	}

	public void ShowResultMonsterAlive(string _petName)
	{
		skelAnimators["Skel - ResultMonster"].SetSkeletonAsset(ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.GetCharacterDataAsset(_petName));
		HOTween.To( guiObjects[ "Skel - ResultMonster" ].transform, 0.3f,
		           new Holoville.HOTween.TweenParms().Prop( "localScale", Vector3.one*0.6f ).
		           OnComplete( () =>
		{
			animation.Play( );
			skelAnimators["Skel - ResultMonster"].Play( "idle", true, 1 );
		}
		               )
		           );
	}
}
