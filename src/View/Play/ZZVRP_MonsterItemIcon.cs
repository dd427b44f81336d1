/*
 * Animates the item icon dropped by a defeated enemy: it flies along a curve to the time counter
 * and, when the item is time, adds the bonus time and tells the UI. The enemy tile arrives in the
 * Hashtable under enemyTile, and its item is processed only when the flight finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using solvoLix.Definition.Type;
using solvoLix.Definition;
using solvoLix.GUI;
using solvoLix.Scene;
using solvoLix.View;

public class ZZVRP_MonsterItemIcon : ZZViewReceiverPanel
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

	public void ShowMonsterItemIcon(Hashtable _parameter)
	{
		ZZDP_TileEnemy enemyTile = _parameter["enemyTile"] as ZZDP_TileEnemy;

		GameObject timeNumberPoint = GameObject.Find ("Point - TimeNumber");
		// Computes a curved path from this icon to the scene object Point - TimeNumber. If that
		// object is missing, Find returns null and this line throws.
		Vector3[] path = Utility.GetTwoPathFromSpline (transform.position, timeNumberPoint.transform.position, 0.3f);
		
		animation.Play ("Scale_ShowMonsterIcon");
		
		// The flight waits 0.7 s, then takes 0.5 s. The hide animation starts with the flight, and
		// the time bonus starts only when it ends.
		HOTween.To( transform , 0.5f, new TweenParms().Prop("position", 
		                                                    new PlugVector3Path(path,PathType.Curved)).Ease(EaseType.EaseOutCirc).
		           Delay(0.7f).OnComplete ( () => {
			if(enemyTile.ItemName == "time"){
				StartCoroutine(UpdateGameTimeUpAnim(enemyTile));
			}
		}).OnStart( () =>{
			animation.Play ("Scale_HideMonsterIcon");
		}));
		
		guiObjects[ "Sprite - Get" ].SetActive( true );
		HOTween.To( guiObjects[ "Sprite - Get" ].transform , 0.3f, new TweenParms().Prop("localScale",Vector3.one).Ease(EaseType.EaseInElastic).
		           Delay(0.1f));
		HOTween.To( guiObjects[ "Sprite - Get" ].transform , 0.3f, new TweenParms().Prop("localPosition",new Vector3(0,50f,0)).Ease(EaseType.EaseInOutQuad).
		           Delay(0.1f));
		HOTween.To( sprites[ "Sprite - Get" ] , 0.2f, new TweenParms().Prop("Alpha",0f).Ease(EaseType.EaseInOutQuad).
		           Delay(1f));
	}
	
	IEnumerator UpdateGameTimeUpAnim(ZZDP_TileEnemy _enemyTile)
	{
		// IsTimeStop stays true for the 0.5 s the +value label is shown. It is cleared before the
		// object is destroyed one second later.
		ZZGlobalSingletonData<ZZDP_Game>.Instance.IsTimeStop = true;

		guiObjects["Sprite - TimeUpRing_1"].SetActive(true);
		guiObjects["Sprite - TimeUpRing_1"].SetActive(true);

		StartCoroutine( ZZExt_GameObject.SetActive( guiObjects[ "Effect_Fragment" ], true, 0.05f ) );
		
		StartCoroutine( ZZExt_Animation.Play( guiObjects[ "Sprite - TimeUpRing_1" ].animation, "Scale_TimeUpWave", 0.1f ) );
		
		guiObjects["Label - TimeNumber"].SetActive(true);

		guiObjects[ "Sprite - WhiteSqaure" ].SetActive( true );
		sprites[ "Sprite - WhiteSqaure" ].Alpha = 1f;
		Holoville.HOTween.HOTween.To( sprites[ "Sprite - WhiteSqaure" ], 0.2f, new Holoville.HOTween.TweenParms().Prop( "Alpha", 0f ).Delay( 0.1f ) );
		
		labels[ "Label - TimeNumber" ].Text = "+"+_enemyTile.ItemValue.ToString();
		
		// Update Time Records
		Hashtable parameter = new Hashtable();
		// TimeRemaining is read before and after ProcessItem so the top UI can count up from the
		// old time to the new one. UpdateBlitzTimeUp unboxes both values with a float cast, which
		// only works while TimeRemaining is a float.
		parameter.Add( "prevTime", ZZGlobalSingletonData<ZZDP_Game>.Instance.TimeRemaining );
		_enemyTile.ProcessItem();
		parameter.Add( "currentTime", ZZGlobalSingletonData<ZZDP_Game>.Instance.TimeRemaining );
		ZZScene.Instance.BroadCastViewMessage( "UpdateBlitzTimeUp", parameter );
		ZZScene.Instance.SendMessage("UpdateBlitzTimeUp");
		
		yield return new WaitForSeconds(0.5f);
		
		guiObjects["Label - TimeNumber"].SetActive(false);
		
		ZZGlobalSingletonData<ZZDP_Game>.Instance.IsTimeStop = false;
		
		Destroy( gameObject, 1f );
	}

}
