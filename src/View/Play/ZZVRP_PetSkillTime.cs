using solvoLix.Manager;
using solvoLix.View;
using System.Collections;
using UnityEngine;

public class ZZVRP_PetSkillTime : ZZViewReceiverPanel
{
	public void ShowSkillIcon( Hashtable _parameter )
	{
		// Ignores the parameter and plays the Rot_PetSkillTime clip.
		animation.Play( "Rot_PetSkillTime" );
	}
}
