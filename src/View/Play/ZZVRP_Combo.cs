/*
 * Drives a single combo popup. ShowCombo chooses between a max-combo sprite with a numeric label
 * and a skeleton animation named for the count. It then starts a coroutine that turns on a removal
 * effect and destroys the popup's GameObject 1.5 seconds after the call.
 */
using Holoville.HOTween;
using solvoLix.Manager;
using solvoLix.View;
using System.Collections;
using UnityEngine;

public class ZZVRP_Combo : ZZViewReceiverPanel
{
	public void ShowCombo(int _combo)
	{		
		// Counts at or above the game's MaxCombo use the static max sprite and label, so no
		// skeleton asset is needed for those counts.
		if( _combo >= ZZGlobalSingletonData< ZZDP_Game >.Instance.MaxCombo )
		{
			guiObjects[ "Sprite - Combo" ].SetActive( false );
			guiObjects[ "Sprite - ComboMax" ].SetActive( true );
			guiObjects[ "Label - Combo" ].SetActive( true );
			labels[ "Label - Combo" ].Text = _combo.ToString();

			StartCoroutine( HideComboMax() );
		}
		else
		{
			// The asset name is built from the count, e.g. combo 4 loads "UI_Animation_Combo_4".
			// Idle is queued to loop after the one-shot Start.
			skelAnimators["Sprite - Combo"].SetSkeletonAsset( "UI_Animation_Combo_" + _combo );
			skelAnimators["Sprite - Combo"].Play( "Start", false, 1 );
			skelAnimators["Sprite - Combo"].PlayQueue( "Idle", true, 1 );

			StartCoroutine( HideCombo() );
		}
	}

	IEnumerator HideCombo()
	{
		yield return new WaitForSeconds( 1.0f );

		skelAnimators["Sprite - Combo"].Play( "Vanish", false, 1 );

		// 이펙트 복귀
		guiObjects["Effect - Remove"].SetActive( true );

		yield return new WaitForSeconds( 0.5f );

		UnityEngine.Object.Destroy(this.gameObject);
	}

	IEnumerator HideComboMax()
	{
		yield return new WaitForSeconds( 1.0f );
                
		guiObjects[ "Sprite - ComboMax" ].SetActive( false );
		guiObjects[ "Label - Combo" ].SetActive( false );

		// 이펙트 복귀
		guiObjects["Effect - Remove"].SetActive( true );

		// Shrinks the popup to zero over 0.4 seconds, which fits inside the 0.5 second wait before
		// destruction.
		HOTween.To( gameObject.transform, 0.4f, "localScale", Vector3.zero );

		yield return new WaitForSeconds( 0.5f );

		UnityEngine.Object.Destroy( this.gameObject );
	}
}
