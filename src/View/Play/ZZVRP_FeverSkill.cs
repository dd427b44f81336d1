using Holoville.HOTween;
using solvoLix.Manager;
using solvoLix.View;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZZVRP_FeverSkill : ZZViewReceiverPanel
{
	public void ShowFeverSkillUse( Hashtable _parameter )
	{
		StartCoroutine( ShowFeverSkillUseAnimation( _parameter ) );
	}

	IEnumerator ShowFeverSkillUseAnimation( Hashtable _parameter )
	{
		GameObject panelAnimation = guiObjects["Panel - Animation"];
		panelAnimation.SetActive( true );
		// The collider stays enabled for the whole cutscene and is switched off only at the end of
		// this coroutine.
		collider.enabled = true;

		string characterName = (string)_parameter[ "characterName" ];
		// For a name X, both character sprites use "CHT_X" and the skill name sprite uses
		// "FX_Message_Skill_X".
		sprites[ "Sprite - FeverCharacter" ].SpriteName = "CHT_" + characterName;
		sprites[ "Sprite - FeverCharacter_Shadow" ].SpriteName = "CHT_" + characterName;
		sprites[ "Sprite - SkillName" ].SpriteName = "FX_Message_Skill_" + characterName;

		ZZTweener.ScaleTo( panelAnimation.transform, 0.1f, Vector3.one, 0, false, EaseType.EaseOutQuad, 0, LoopType.Yoyo );
		StartCoroutine( ZZExt_Animation.Play( animation, "Move_FeverSkill_Cutscene", 0.1f, null ) );

		int loop = 0;
		// Eight passes of 0.15 seconds give about 1.2 seconds of speed lines. Each pass uses the
		// entries "Sprite - SpeedLine_01" to "_15", so all of them must exist in guiObjects and
		// alphas.
		while( loop < 8 )
		{
			int speedLineCount = 15;
			for( int i = 0; i < speedLineCount; i++ )
			{
				string objName = "Sprite - SpeedLine_" + ( i + 1 ).ToString( "00" );
				GameObject speedLineObj = guiObjects[ objName ];
				speedLineObj.SetActive( true );

				// Each line gets a random alpha from 0.3 to 1 and a random y scale from 0.1 to 2,
				// tweened over 0.2 seconds.
				alphas[ objName ].Alpha = Random.Range( 0.3f, 1.0f );
				ZZTweener.ScaleTo(  speedLineObj.transform, 0.2f, new Vector3( 1, Random.Range( 0.1f, 2.0f ), 1 ), 0, false, EaseType.EaseOutQuad, 0, LoopType.Yoyo );
			}

			yield return new WaitForSeconds( 0.15f );

			++loop;
		}

		// UI 꺼주기
		sprites[ "Sprite - FeverCharacter" ].gameObject.SetActive( false );
		sprites[ "Sprite - FeverCharacter_Shadow" ].gameObject.SetActive( false );
		sprites[ "Sprite - SkillName" ].gameObject.SetActive( false );

		// 스크린 가리기
		ZZTweener.ScaleTo( panelAnimation.transform, 0.1f, new Vector3( 0, 1, 1 ), 0, false, EaseType.Linear, 0, LoopType.Yoyo );

		// 마지막 이펙트가 연출될때까지 대기
		yield return new WaitForSeconds( 0.1f );

		panelAnimation.SetActive( false );
		collider.enabled = false;
	}
}
