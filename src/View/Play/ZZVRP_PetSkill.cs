/*
 * Plays the pet skill cutscene. It shows the animation panel, sets the pet and shadow sprites from
 * "petName", and runs nine rounds of ten speed lines with random alpha, height and y scale.
 * Afterwards it hides the pet sprites and the skill name label, squashes the panel to zero width,
 * and deactivates it after 0.1 seconds.
 */
using Holoville.HOTween;
using solvoLix.View;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZZVRP_PetSkill : ZZViewReceiverPanel
{
	public void ShowPetSkillUse( Hashtable _parameter )
	{
		StartCoroutine( ShowPetSkillUseAnimation( _parameter ) );
	}

	IEnumerator ShowPetSkillUseAnimation( Hashtable _parameter )
	{
		GameObject panelAnimation = guiObjects["Panel - Animation"];
		panelAnimation.SetActive( true );

		// For a petName of X, both sprites use "Pet_X".
		sprites[ "Sprite - Pet" ].SpriteName = "Pet_" + (string)_parameter[ "petName" ];
		sprites[ "Sprite - Pet_Shadow" ].SpriteName = "Pet_" + (string)_parameter[ "petName" ];

		ZZTweener.ScaleTo( panelAnimation.transform, 0.2f, Vector3.one, 0, false, EaseType.EaseOutQuad, 0, LoopType.Yoyo );
		StartCoroutine( ZZExt_Animation.Play( panelAnimation.animation, "Move_PetSkill_Pet", 0.1f, null ) );

		int loop = 0;
		// Nine passes 0.15 seconds apart run for about 1.35 seconds, using SpeedLine_01 to _10.
		while( loop < 9 )
		{
			int speedLineCount = 10;
			for( int i = 0; i < speedLineCount; i++ )
			{
				string objName = "Sprite - SpeedLine_" + ( i + 1 ).ToString( "00" );
				GameObject speedLineObj = guiObjects[ objName ];
				speedLineObj.SetActive( true );

				// 좌표에 랜덤값 넣어주기
				Vector3 position = speedLineObj.transform.localPosition;
				alphas[ objName ].Alpha = Random.Range( 0.3f, 1.0f );
				position.y = Random.Range( 20f, -130f );
				speedLineObj.transform.localPosition = position;
				ZZTweener.ScaleTo(  speedLineObj.transform, 0.2f, new Vector3( 1, Random.Range( 0.1f, 2.0f ), 1 ), 0, false, EaseType.EaseOutQuad, 0, LoopType.Yoyo );
			}

			yield return new WaitForSeconds( 0.15f );

			++loop;
		}

		// UI 꺼주기
		sprites[ "Sprite - Pet" ].gameObject.SetActive( false );
		sprites[ "Sprite - Pet_Shadow" ].gameObject.SetActive( false );
		labels[ "Label - SkillName" ].gameObject.SetActive( false );

		// 스크린 가리기
		ZZTweener.ScaleTo( panelAnimation.transform, 0.1f, new Vector3( 0, 1, 1 ), 0, false, EaseType.Linear, 0, LoopType.Yoyo );

		// 마지막 이펙트가 연출될때까지 대기
		yield return new WaitForSeconds( 0.1f );

		panelAnimation.SetActive( false );
	}
}
