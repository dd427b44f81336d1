/*
 * Flies an attack icon to a target world position over 0.15 s and, on arrival, tells the target
 * tile to show the hit.
 */
using solvoLix.Scene;
using solvoLix.View;
using UnityEngine;
using Holoville.HOTween;

public class ZZVRP_AttackIcon : ZZViewReceiverPanel
{
	public void ShowAttackIcon(ZZVRP_Tile _vrpTile, int _hp, int _hitDamage, Vector3 _targetPosition, bool _isCritical)
	{
		HOTween.To(transform, 0.15f, new TweenParms().Prop("position", _targetPosition)
		                           .OnComplete(() =>
		{
			// The icon destroys itself even when the tile is null. The last flag is true only
			// while AttackModifier exceeds 1.0.
			if(_vrpTile != null)
			{
				if(ZZGlobalSingletonData<ZZDP_Game>.Instance.AttackModifier > 1.0f)
                    _vrpTile.ShowDamagedMonsterTile(_hitDamage, _hp, _isCritical, true);
				else
                    _vrpTile.ShowDamagedMonsterTile(_hitDamage, _hp, _isCritical, false);
			}
			Destroy(gameObject);
		}));
	}
}
