/*
 * Runs the Blitz top bar, which shows remaining time, score and wave. InitBlitzGUI fills the
 * labels, and ShowGameStart flashes the timer and starts a per-frame refresh from ZZDP_Game. The
 * update handlers animate score and time-bonus changes from the old and new values passed in the
 * Hashtable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Holoville.HOTween;
using solvoLix.Definition;
using solvoLix.Definition.Type;
using solvoLix.GUI;
using solvoLix.Scene;
using solvoLix.View;

public class ZZVRP_TopUI_Blitz : ZZViewReceiverPanel {
    
	public override List<ViewReceiverMessageInformation> MessageInformations
	{
		get
		{
			if( messageInformations.Count <= 0 )
			{
				messageInformations.Add( new ViewReceiverMessageInformation( "UpdateBlitzWave", "UpdateBlitzWave" ) );
				messageInformations.Add( new ViewReceiverMessageInformation( "UpdateBlitzScore", "UpdateBlitzScore" ) );
				messageInformations.Add( new ViewReceiverMessageInformation( "UpdateBlitzTimeUp", "UpdateBlitzTimeUp" ) );

				messageInformations.Add( new ViewReceiverMessageInformation( "UpdateScore", "UpdateBlitzScore" ) );
				messageInformations.Add( new ViewReceiverMessageInformation( "UpdateBlitzWave", "UpdateBlitzScore" ) );
			}
			return messageInformations;
		}
	}

	public void InitBlitzGUI(Hashtable _parameter)
	{
		// initialize timer
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		// The 00.0 format pads to two integer digits with one decimal, so 7.3 shows as 07.3.
		labels[ "Label - TimeNumber" ].Text = dpGame.TimeRemaining.ToString( "00.0" );

		// initialize score
		labels[ "Label - ScoreValue" ].Text = "0";

		// initialize level
		labels[ "Label - LevelValue" ].Text = dpGame.BlitzStage.CurrentWave.ToString();
	}
	
	public void ShowGameStart(Hashtable _parameter)
	{
		// show time highlight
		ShowTimeHighlight();
		
		// start timer
		StartCoroutine( ElapseTime() );
	}

	void ShowTimeHighlight()
	{
		// Both tweens use absolute values (isRelative false). The sequence stretches the label to
		// 2.5 height in 0.15 s and returns it to 1 in the next 0.15 s.
		Tweener effect1 = HOTween.To( guiObjects[ "Label - TimeNumber" ].transform, 0.15f, new TweenParms().Prop("localScale", new Vector3( 1.0f, 2.5f, 1f ), false).Ease( EaseType.Linear ) );
		Tweener effect2 = HOTween.To( guiObjects[ "Label - TimeNumber" ].transform, 0.15f, new TweenParms().Prop("localScale", new Vector3( 1.0f, 1f, 1f ), false).Ease( EaseType.Linear ) );
	
		Sequence effectSequence = new Sequence();
		effectSequence.Append(effect1);
		effectSequence.Append(effect2);
		effectSequence.Play();
	}

	public void UpdateBlitzWave(Hashtable _parameter)
	{
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		
		// changes wave number
		labels[ "Label - LevelValue" ].Text = dpGame.BlitzStage.CurrentWave.ToString();
	}

	public void UpdateBlitzScore(Hashtable _parameter)
	{
		int preScore = (int)_parameter[ "preTotalScore" ];
		int currentScore = (int)_parameter[ "totalScore" ];
	
		// Counts from preTotalScore to totalScore over 0.2 s by handing the range to
		// ZZTweener.ValueTo, with UpdateBlitzScoreValue named as the receiver. Both keys must hold
		// boxed ints.
		ZZTweener.ValueTo( gameObject, preScore, currentScore, 0.2f, "UpdateBlitzScoreValue", 0.0f );
	}
	
	void UpdateBlitzScoreValue(float _value)
	{
		// Truncates the tweened float, so 12345.7 shows as 12,345 under comma grouping.
		labels[ "Label - ScoreValue" ].Text = ((int)_value).ToString( "#,##0" );
	}

	IEnumerator ElapseTime()
	{
		ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		// The loop only reads TimeRemaining, so it ends only once that value reaches zero or
		// below. The label is not redrawn on that last check.
		while( dpGame.TimeRemaining > 0 )
		{
			labels[ "Label - TimeNumber" ].Text = dpGame.TimeRemaining.ToString( "00.0" );
			
			// The bar fill is the remaining fraction: 15 left of a MaxTime of 60 gives 0.25.
			float progressValue = dpGame.TimeRemaining / dpGame.MaxTime;
			progressBars[ "ProgressBar - Time" ].Value = progressValue;
			
			yield return new WaitForEndOfFrame();
		}
	}
	
	public void UpdateBlitzTimeUp(Hashtable _parameter)
	{
		float preTime = (float)_parameter[ "prevTime" ];
		float currentTime = (float)_parameter[ "currentTime" ];
		ZZTweener.ValueTo( gameObject, preTime, currentTime, 0.5f, "UpdateBlitzTimeUpValue", 0.0f );

		// flash effect
		progressBars[ "ProgressBar - TimeFlash" ].Value = progressBars[ "ProgressBar - Time" ].Value;
		// The flash bar has just copied the time bar's fill as it stood before the 0.5 s count-up.
		// It stays visible for the 0.1 s delay plus the 0.2 s fade and is hidden when the fade
		// completes.
		guiObjects[ "ProgressBar - TimeFlash" ].SetActive( true );
		sprites[ "Sprite - ProgressBarHighlight_Flash" ].Alpha = 1f;
		HOTween.To( sprites[ "Sprite - ProgressBarHighlight_Flash" ], 0.2f, new TweenParms().Prop( "Alpha", 0f ).Delay( 0.1f ).OnComplete( () => 
		                                                                 {guiObjects[ "ProgressBar - TimeFlash" ].SetActive( false );} ) );
		return;
	}
	
	void UpdateBlitzTimeUpValue(float _value)
	{
		labels[ "Label - TimeNumber" ].Text = _value.ToString( "00.0" );
		
		float progressValue = _value / ZZGlobalSingletonData<ZZDP_Game>.Instance.MaxTime;
		progressBars[ "ProgressBar - Time" ].Value = progressValue;
	}
}
