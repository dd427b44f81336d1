/*
 * Routes play-screen view messages to child panels held in guiObjects. Each handler either toggles
 * a panel or forwards the same Hashtable with SendMessage to a named method on it. The
 * MessageInformations getter fills the inherited messageInformations list the first time it is
 * read, mapping six message names to the methods of the same name. Some handlers start coroutines
 * that show a text panel or flash sprite, shake the object named "Root" with iTween, wait, then
 * hide it again. UpdateScore plays a combo sound and spawns a floating combo popup from Resources
 * above the last tile of the path.
 */
using Holoville.HOTween;
using solvoLix.Definition.Type;
using solvoLix.Manager;
using solvoLix.Scene;
using solvoLix.View;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZZVRP_CenterUI : ZZViewReceiverPanel
{
	#region Public Functions

	public override List<ViewReceiverMessageInformation> MessageInformations
	{
		get
		{
			// The list is filled only while it is empty, so repeated reads add no duplicates. Only
			// these six names are added here; the other public handlers in this class are not
			// listed by this getter.
			if( messageInformations.Count <= 0 )
			{
				messageInformations.Add( new ViewReceiverMessageInformation( "UpdateScore", "UpdateScore" ) );
				messageInformations.Add( new ViewReceiverMessageInformation( "HideGameStart", "HideGameStart" ) );
				messageInformations.Add( new ViewReceiverMessageInformation( "ShowPauseMenu", "ShowPauseMenu" ) );
				messageInformations.Add( new ViewReceiverMessageInformation( "HidePauseMenu", "HidePauseMenu" ) );
				messageInformations.Add( new ViewReceiverMessageInformation( "ShowComboBreak", "ShowComboBreak" ) );

				messageInformations.Add( new ViewReceiverMessageInformation( "ShowFlash", "ShowFlash" ) );
			}

			return messageInformations;
		}
	}

	#endregion




	#region View Receiver Functions
	
	#region Start Game

	public void ShowGameStart(Hashtable _parameter)
	{
		guiObjects["Panel - GameStart"].SendMessage( "ShowStageStart", _parameter );
	}
	public void HideGameStart(Hashtable _parameter)
	{
		
	}
	#endregion




	#region Camera Shake
	/// <summary>
	/// Looks up "Root" by name on every call, then shakes it by up to 20 units on x and y for 0.2
	/// seconds.
	/// </summary>
	private void ShakeCamera()
	{
		GameObject obj = GameObject.Find("Root");
		iTween.ShakePosition(obj, new Vector3(20, 20, 0), 0.2f);
	}
	#endregion




	#region Input Block
	public void ShowInputBlock(Hashtable _parameter)
	{
		guiObjects["Panel - InputBlock"].SetActive(true);
	}
	public void HideInputBlock(Hashtable _parameter)
	{
		guiObjects["Panel - InputBlock"].SetActive(false);
	}
	#endregion




	#region Game Clear / Game Continue / Game Over

	public void ShowStageClear(Hashtable _parameter)
	{
		guiObjects["Panel - StageClearText"].SetActive(true);

		GameObject obj = GameObject.Find("Root");
		// The 40 unit shake starts after 0.4 seconds and lasts 0.2 seconds, so the clear text is
		// already on screen before the shake begins.
		iTween.ShakePosition(obj, iTween.Hash("amount", Vector3.one * 40, "time", 0.2f, "delay", 0.4f));
	}

	public void ShowGameContinue(Hashtable _parameter)
	{
		guiObjects["Panel - GameContinue"].SetActive(true);
		guiObjects["Panel - GameContinue"].SendMessage("ShowStageContinue", _parameter);
	}

	public void ShowGameShuffleContinue(Hashtable _parameter)
	{
		guiObjects["Panel - GameContinue"].SetActive(true);
		guiObjects["Panel - GameContinue"].SendMessage("ShowStageShuffleContinue", _parameter);
	}

	public void HideGameContinue(Hashtable _parameter)
	{
		guiObjects["Panel - GameContinue"].SetActive(true);
		guiObjects["Panel - GameContinue"].SendMessage("HideStageContinue", _parameter);
	}

	public void ShowGameOver(Hashtable _parameter)
	{
	}

	/// <summary>
	/// Shows the time-over text and shakes Root the same way as the stage clear, then hides the
	/// text again after one second.
	/// </summary>
	IEnumerator ShowGameOverAnimation()
	{
		guiObjects["Panel - TimeOverText"].SetActive(true);
		GameObject guiRoot = GameObject.Find("Root");
		iTween.ShakePosition(guiRoot, iTween.Hash("amount", Vector3.one * 40, "time", 0.2f, "delay", 0.4f));

		yield return new WaitForSeconds(1.0f);
		guiObjects["Panel - TimeOverText"].SetActive(false);
	}

	public void ShowStageModeClear(Hashtable _parameter)
	{
		StartCoroutine(ShowStageClearAnimation());
		
	}
	/// <summary>
	/// Runs the same sequence as ShowGameOverAnimation on the stage clear text. Unlike
	/// ShowStageClear, it hides the text again after one second.
	/// </summary>
	IEnumerator ShowStageClearAnimation()
	{
		guiObjects["Panel - StageClearText"].SetActive(true);
		GameObject guiRoot = GameObject.Find("Root");
		iTween.ShakePosition(guiRoot, iTween.Hash("amount", Vector3.one * 40, "time", 0.2f, "delay", 0.4f));
		yield return new WaitForSeconds(1.0f);
		
		guiObjects["Panel - StageClearText"].SetActive(false);
	}

	public void HideGameOver(Hashtable _parameter)
	{
		// Passes false twice to the extension helper to switch off this panel's children.
		ZZExt_GameObject.SetActiceChild( gameObject, false, false );
	}
	#endregion




	#region Retry Button
	public void ShowRetryButton(Hashtable _parameter)
	{
		guiObjects["Button - Retry"].SetActive( true );
	}
	#endregion




	#region Show Combo and Score
	public void UpdateScore( Hashtable _parameter )
	{
		// Expects "path" as a List<Point2D> and "combo" as a boxed int. If the value under "path"
		// is not a List<Point2D>, the as-cast gives null.
		List<Point2D> path = _parameter[ "path" ] as List<Point2D>;
		if( path.Count == 0 ) return;

		// The popup is anchored at the last tile of the path.
		Point2D tilePos = path[ path.Count - 1 ];
		Vector3 position = ZZVRP_Tiles.CalcTilePosition( tilePos.x, tilePos.y );

		int combo = (int)_parameter[ "combo" ];
		// A combo of 0 means it broke. Fever mode overrides the count. Counts below 10 pick a
		// numbered clip, e.g. combo 3 plays "21_ui_combo_03". Counts of 10 and up reuse the fever
		// sound.
		if( combo == 0 ) //combobreak
		{
			ZZSoundManager.Instance.PlayEffect( "22_ui_combo_10", true, false, 1 );
		}
		else if( ZZGlobalSingletonData< ZZDP_Game >.Instance.IsBlitzFeverMode == true )
		{
			ZZSoundManager.Instance.PlayEffect( "60_ui_cardgone", true, false, 1 );
		}
		else if( combo < 10 )
		{
			ZZSoundManager.Instance.PlayEffect( "21_ui_combo_" + combo.ToString( "00" ), true, false, 1 );
		}
		else
		{
			ZZSoundManager.Instance.PlayEffect( "60_ui_cardgone", true, false, 1 );
		}

		// Combos of 0 and 1 get a sound only, with no popup.
		if (combo <= 1) return;

		GameObject prefab = Resources.Load<GameObject>("Panel - Combo");
		GameObject obj = Instantiate( prefab ) as GameObject;
		obj.transform.parent = transform;
		// Raises the tile position by 50 units so the popup sits above the tile; the compound
		// assignment also changes the local position variable.
		obj.transform.localPosition = position += Vector3.up * 50;

		// ShowCombo on the spawned prefab takes the raw int, not a Hashtable.
		obj.SendMessage( "ShowCombo", combo );
	}
	#endregion




	#region Show Game Result
	/// <summary>
	/// Broadcasts ShowStageResult with the same Hashtable through the scene (ZZVRP_ResultRace
	/// declares a handler with that name), then ends at once.
	/// </summary>
	IEnumerator ShowGameResult(Hashtable _parameter)
	{
		ZZScene.Instance.BroadCastViewMessage( "ShowStageResult", _parameter );

		yield break;
	}
	#endregion
	#region Door Close
	public void ShowDoorClose(Hashtable _parameter)
	{
		guiObjects["Panel - GameStart"].animation.Play("Move_DoorClose");
	}
	#endregion




	#region Pause Menu

	public void ShowPauseMenu( Hashtable _parameter )
	{
		// A fresh empty Hashtable is sent, so the caller's parameters never reach the pause panel.
		guiObjects[ "Panel - PauseMenu" ].SendMessage( "ShowPauseMenu", new Hashtable() );
	}

	public void HidePauseMenu( Hashtable _parameter )
	{
		guiObjects[ "Panel - PauseMenu" ].SendMessage( "HidePauseMenu", new Hashtable() );
	}

	#endregion

	#region Combo Break Text
	public void ShowComboBreak( Hashtable _parameter )
	{
		guiObjects[ "Panel - ComboBreak" ].SetActive( true );
		// The panel is activated first so its animation can run.
		guiObjects[ "Panel - ComboBreak" ].animation.Play( "Scale_ComboBreakText" );
	}
	#endregion

	#region Fever Skill
	public void ShowFeverSkill( Hashtable _parameter )
	{
		guiObjects[ "Panel - FeverSkill" ].SendMessage( "ShowFeverSkillUse", _parameter );
	}

	/// <summary>
	/// Deactivates the whole fever skill panel, whereas ZZVRP_FeverSkill only hides its inner
	/// animation panel.
	/// </summary>
	public void CompleteAnimationFeverSkill()
	{
		guiObjects[ "Panel - FeverSkill" ].SetActive( false );
	}
	#endregion

	#region Flash Effect
	public void ShowFlash( Hashtable _parameter )
	{
		StartCoroutine( ShowFXFlash( _parameter ) );
	}
	/// <summary>
	/// Makes the flash sprite fully opaque and tweens its Alpha to 0 linearly over 0.3 seconds.
	/// After the same delay it deactivates the sprite.
	/// </summary>
	public System.Collections.IEnumerator ShowFXFlash( Hashtable _parameter )
	{
		guiObjects["Sprite - FlashEffect"].SetActive( true );
		alphas["Sprite - FlashEffect"].Alpha = 1.0f;

		float delay = 0.3f;
		HOTween.To(alphas["Sprite - FlashEffect"], delay,
			new TweenParms()
			.Prop("Alpha", 0.0f)
			.Ease(EaseType.Linear)
			);

		yield return new WaitForSeconds(delay);
		guiObjects[ "Sprite - FlashEffect" ].SetActive( false );
	}
	#endregion

	#endregion
}
