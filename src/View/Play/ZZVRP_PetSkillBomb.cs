using System.Collections;
using UnityEngine;
using solvoLix.Manager;
using solvoLix.View;

public class ZZVRP_PetSkillBomb : ZZViewReceiverPanel
{
    public void ShowSkillIcon( Hashtable _parameter )
    {
        // Ignores the parameter and plays the Move_PetSkillBomb clip.
        animation.Play( "Move_PetSkillBomb" );
    }
}
