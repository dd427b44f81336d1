/*
 * Shows a floating damage number over an enemy: it sets the text, plays the scale animation and,
 * for sizes 1 to 4, rises, fades and destroys itself after one second. The color methods switch
 * both gradient ends of the label between red for skills and white for normal hits.
 */
using UnityEngine;
using System.Collections.Generic;

using Holoville.HOTween;
using solvoLix.Definition;
using solvoLix.Definition.Type;
using solvoLix.Scene;
using solvoLix.View;
using solvoLix.GUI;

public class ZZVRP_EnemyDamageLabel : ZZViewReceiverPanel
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
	
	public void ShowEnemyDamageLabel(int _damage, int _size)
	{
		labels[ "Label - Damage" ].Text = _damage.ToString();

		animation.Play ("Scale_DamageLabel");

		// Size picks the scale and rise: 1 keeps the scale and rises 30; 2 is 1.5x and rises 90; 3
		// is 2x and rises 150; 4 is 1.5x and rises 150. Any other size only sets the text and
		// plays the animation, and the label is not destroyed here.
		if(_size == 1){
			Vector3 targetPosition = transform.position + Vector3.up*30;
			HOTween.To( transform , 1f, "position", targetPosition );
			// The fade starts after 0.4 s and lasts 0.5 s, so the text is gone at 0.9 s, just
			// before the object is destroyed at 1 s.
			HOTween.To( labels[ "Label - Damage" ] , 0.5f,"Alpha", 0f, false, EaseType.Linear, 0.4f );
			Destroy(gameObject, 1f);
			
		}else if(_size == 2){
			transform.localScale = Vector3.one*1.5f;
			Vector3 targetPosition = transform.position + Vector3.up*90;
			HOTween.To( transform , 1f, "position", targetPosition );
			HOTween.To( labels[ "Label - Damage" ] , 0.5f,"Alpha", 0f, false, EaseType.Linear, 0.4f );
			Destroy(gameObject, 1f);
			
		}else if(_size == 3){
			transform.localScale = Vector3.one*2f;
			Vector3 targetPosition = transform.position + Vector3.up*150;
			HOTween.To( transform , 1f, "position", targetPosition );
			HOTween.To( labels[ "Label - Damage" ] , 0.5f,"Alpha", 0f, false, EaseType.Linear, 0.4f );
			Destroy(gameObject, 1f);
			
		}else if(_size == 4){
			transform.localScale = Vector3.one*1.5f;
			Vector3 targetPosition = transform.position + Vector3.up*150;
			HOTween.To( transform , 1f, "position", targetPosition );
			HOTween.To( labels[ "Label - Damage" ] , 0.5f,"Alpha", 0f, false, EaseType.Linear, 0.4f );
			Destroy(gameObject, 1f);
			
		}
	}
	
	public void ShowSkillFontColor()
	{
		labels["Label - Damage"].GetComponent<EasyFontTextMesh>().FontColorBottom = Color.red;
		labels["Label - Damage"].GetComponent<EasyFontTextMesh>().FontColorTop = Color.red;
	}
	
	public void ShowNormalFontColor()
	{
		labels["Label - Damage"].GetComponent<EasyFontTextMesh>().FontColorBottom = Color.white;
		labels["Label - Damage"].GetComponent<EasyFontTextMesh>().FontColorTop = Color.white;
	}
	
}
