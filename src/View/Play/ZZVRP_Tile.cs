/*
 * Animates one board tile through its whole life: creation, selection and deselection, hints,
 * shuffles, removal and destruction. It also covers the blitz variant, where the tile holds an
 * enemy with an HP bar, target rings and a timed item. Public Show/Hide methods, many taking a
 * Hashtable of parameters, start HOTween and iTween tweens, Unity animations and coroutines. These
 * act on child objects looked up by name in the inherited guiObjects, sprites, spriteAnimators and
 * skelAnimators maps. The collider's enabled flag doubles as the tile's live state: removal paths
 * switch it off, and deselect, hint, near-tile and idle paths return early when it is off. Enemy
 * damage, ring and skill methods expect ShowEenemyTile or ShowEenemyTileOverKill to have run
 * first, because those set dpTile, tileType and currentHp.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using solvoLix.Definition;
using solvoLix.Definition.Type;
using solvoLix.GUI;
using solvoLix.Manager;
using solvoLix.Scene;
using solvoLix.View;
using UnityEngine;

public class ZZVRP_Tile : ZZViewReceiverPanel
{
	/// <summary>
	/// Tile type used to build animation clip names; it is -1 until ShowCreateTile,
	/// ShowCreateTileBlitz or an enemy setup assigns it.
	/// </summary>
	private int tileType = -1;

	/// <summary>
	/// Maximum HP captured when an enemy is set up; the damage methods divide the reported HP by it
	/// to fill the HP bar, so 30 of 120 gives 0.25.
	/// </summary>
	private int currentHp = -1;

	/// <summary>
	/// Set only by the two enemy setup methods. ShowNormalTile treats a non-null value as an enemy
	/// tile and skips its plain-tile reset, and enemy effects cast it to ZZDP_TileEnemy.
	/// </summary>
	private ZZDP_Tile dpTile;

	/// <summary>
	/// Holds the sprite found inside each instantiated target-ring prefab. The ring's root object
	/// is that sprite's parent, and the root is what gets moved, flung and destroyed.
	/// </summary>
	private List<ZZGUIModifierSprite> targetRingObjects = new List<ZZGUIModifierSprite>();

	/// <summary>
	/// True whenever no monster item countdown is running. UpdateMonsterItemDuration clears it for
	/// the 10-second window, and ShowMonsterItemUse only spawns the item icon while it is false.
	/// </summary>
	private bool isMonsterItemRemoved = true;

	/// <summary>
	/// Pending fade-out of the selection sprite. It is killed on reselect so that its OnComplete
	/// cannot switch the selection sprite off after the tile has been selected again.
	/// </summary>
	private Tweener tileDeselectTwn;

	private Point2D tilePoint;

	/// <summary>
	/// Set by select and cleared by deselect; while it is true the idle animation loop stops
	/// rescheduling itself.
	/// </summary>
	private bool isSelected;

	/// <summary>
	/// Assigns the tile type and plays its idle clip: type 3 plays "Tile03_Idle", and because the
	/// "00" format only pads to two digits, 1002 gives "Tile1002_Idle". A type with no such clip
	/// keeps whatever clip was already playing. Any running iTween on the background is stopped and
	/// the background is recentred, so a shake in progress cannot leave it offset.
	/// </summary>
	public void ShowCreateTile(int _tileType)
	{
		if (spriteAnimators["Sprite - BG"].ContainAnimation("Tile" + _tileType.ToString("00") + "_Idle"))
		{
			spriteAnimators["Sprite - BG"].Play("Tile" + _tileType.ToString("00") + "_Idle");
		}
		tileType = _tileType;
		iTween.Stop(guiObjects["Sprite - BG"]);
		spriteAnimators["Sprite - BG"].transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Marks the tile selected. It cancels a pending deselect fade, plays the type's select clip if
	/// one exists, shows the selection sprite at full alpha, nudges the background and runs a short
	/// white flash.
	/// </summary>
	public void ShowSelectTile(Hashtable _parameter)
	{
		if (tileDeselectTwn != null)
			tileDeselectTwn.Kill();

		if (spriteAnimators["Sprite - BG"].ContainAnimation("Tile" + tileType.ToString("00") + "_Select"))
		{
			spriteAnimators["Sprite - BG"].Play("Tile" + tileType.ToString("00") + "_Select");
		}
		guiObjects["Sprite - Select"].SetActive(true);
		sprites["Sprite - Select"].Alpha = 1f;
		isSelected = true;
		StartCoroutine(ShowSelectTileAnim());

		// The flash sprite is reparented under the background and placed 0.3 in front of it, so it
		// moves with the background. It holds alpha 0.5 for 0.1s and fades to 0 over 0.3s. The
		// callback then returns it to the tile root, restores white and hides it.
		guiObjects["Sprite - FlashTile"].SetActive(true);
		sprites["Sprite - FlashTile"].Color = Color.white;
		sprites["Sprite - FlashTile"].Color = new Color(1f, 1f, 1f, 0.5f);
		sprites["Sprite - FlashTile"].transform.parent = guiObjects["Sprite - BG"].transform;
		sprites["Sprite - FlashTile"].transform.localPosition = new Vector3(0f, 0f, -0.3f);

		Tweener twn01 = HOTween.To(sprites["Sprite - FlashTile"], 0.1f, new TweenParms().Prop("Alpha", 0.5f));
		Tweener twn02 = HOTween.To(sprites["Sprite - FlashTile"], 0.3f, new TweenParms().Prop("Alpha", 0f));
		Sequence seq = new Sequence();
		seq.Append(twn01);
		seq.Append(twn02);
		seq.AppendCallback(delegate
		{
			sprites["Sprite - FlashTile"].transform.parent = transform;
			sprites["Sprite - FlashTile"].Color = Color.white;
			guiObjects["Sprite - FlashTile"].SetActive(false);
		});
		seq.Play();
	}

	/// <summary>
	/// Offsets the background by (3, -3) for 0.05 seconds as a press effect, then recentres it.
	/// </summary>
	private IEnumerator ShowSelectTileAnim()
	{
		spriteAnimators["Sprite - BG"].transform.localPosition = new Vector3(3f, -3f);
		yield return new WaitForSeconds(0.05f);
		spriteAnimators["Sprite - BG"].transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Ignored once the collider is off, so tiles that are being removed or are disabled keep their
	/// removal visuals.
	/// </summary>
	public void ShowDeselectTile(Hashtable _parameter)
	{
		if (!collider.enabled)
			return;

		isSelected = false;
		animation.Stop();

		// Stopping the animation can leave the tile mid-scale from a near-tile or hint clip, so
		// the scale is reset to one.
		gameObject.transform.localScale = Vector3.one;

		// The selection sprite fades to 0 over 0.2s and is only deactivated when that fade
		// completes. The tween is stored so that a reselect can cancel it.
		if (tileDeselectTwn != null)
			tileDeselectTwn.Kill();
		tileDeselectTwn = HOTween.To(sprites["Sprite - Select"], 0.2f, new TweenParms().Prop("Alpha", 0f).OnComplete(() =>
		{
			guiObjects["Sprite - Select"].SetActive(false);
		}));

		spriteAnimators["Sprite - BG"].Play("Tile" + tileType.ToString("00") + "_Idle");
		guiObjects["Sprite - FlashTile"].SetActive(false);
	}

	/// <summary>
	/// Starts the removal of a matched tile. It turns the collider off, so later select, deselect
	/// and hint calls are ignored, and hides every overlay that could still be showing.
	/// </summary>
	public void ShowRemoveTile(Hashtable _parameter)
	{
		collider.enabled = false;
		animation.Stop();
		guiObjects["Sprite - Here"].SetActive(false);
		guiObjects["Effect_Hint"].SetActive(false);
		guiObjects["Sprite - Hint"].SetActive(false);
		guiObjects["Sprite - Select"].SetActive(false);
		guiObjects["Panel - PetFX"].SetActive(false);
		guiObjects["Sprite - AttackUp"].SetActive(false);
		guiObjects["Sprite - FlashTile"].SetActive(false);
		guiObjects["Effect_WrongSelect"].SetActive(false);

		// Key tiles play their own destroy clip and hide the background only when that clip
		// finishes. Every other type plays the shared explosion, and its background object is
		// switched off straight away.
		if (tileType == ZZDP_Stage.Key_Pink_tile)
		{
			StartCoroutine(ShowRemoveTileKeyAnim());
		}
		else
		{
			StartCoroutine(ShowRemoveTileGhostAnim());
			spriteAnimators["Sprite - BG"].gameObject.SetActive(false);
		}

		// An attack modifier above 1 adds the falling-star burst on top of the removal.
		if (ZZGlobalSingletonData<ZZDP_Game>.Instance.AttackModifier > 1f)
		{
			StartCoroutine(ShowFXBurst());
		}

		// The background shake runs alongside the coroutines above. So do the two
		// ZZExt_GameObject.SetActive calls, which get false with 0.4s for the removal effect and
		// 0.5s for the whole tile.
		iTween.ShakePosition(guiObjects["Sprite - BG"], new Vector3(20f, 20f, 0f), 0.2f);
		StartCoroutine(ZZExt_GameObject.SetActive(guiObjects["Effect_TileRemove"], false, 0.4f));
		StartCoroutine(ZZExt_GameObject.SetActive(gameObject, false, 0.5f));
	}

	/// <summary>
	/// Shows the burst skeleton for one second while its FallingStar clip plays once.
	/// </summary>
	private IEnumerator ShowFXBurst()
	{
		guiObjects["Skel - FX_Burst"].SetActive(true);
		skelAnimators["Skel - FX_Burst"].Play("FallingStar", false, 1f);
		yield return new WaitForSeconds(1f);
		guiObjects["Skel - FX_Burst"].SetActive(false);
	}

	/// <summary>
	/// Polls once per frame until the destroy clip stops playing, so the hide happens exactly when
	/// the clip ends rather than after a fixed delay.
	/// </summary>
	private IEnumerator ShowRemoveTileKeyAnim()
	{
		spriteAnimators["Sprite - BG"].Play("Tile" + tileType.ToString("00") + "_Destroy");
		while (spriteAnimators["Sprite - BG"].IsPlaying())
		{
			yield return new WaitForEndOfFrame();
		}
		spriteAnimators["Sprite - BG"].gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows the attack ring and the removal effect, scales the background to 1.1 and plays the
	/// explosion. Only the ring is hidden again, after 0.3s.
	/// </summary>
	private IEnumerator ShowRemoveTileGhostAnim()
	{
		guiObjects["Sprite - AttackRing"].SetActive(true);
		guiObjects["Effect_TileRemove"].SetActive(true);
		spriteAnimators["Sprite - BG"].Play("Tile_Explosion");
		spriteAnimators["Sprite - BG"].transform.localScale = Vector3.one * 1.1f;
		yield return new WaitForSeconds(0.3f);
		guiObjects["Sprite - AttackRing"].SetActive(false);
	}

	/// <summary>
	/// Public puff effect that keeps the removal effect visible for 0.3 seconds.
	/// </summary>
	public IEnumerator ShowFXPuff()
	{
		guiObjects["Effect_TileRemove"].SetActive(true);
		yield return new WaitForSeconds(0.3f);
		guiObjects["Effect_TileRemove"].SetActive(false);
	}

	/// <summary>
	/// Shows the bomb counter label with the given count as its text; a count of 0 still shows the
	/// label, reading "0".
	/// </summary>
	public void RefreshBombTile(int _count)
	{
		guiObjects["Label - BombCount"].SetActive(true);
		labels["Label - BombCount"].Text = _count.ToString();
	}

	/// <summary>
	/// Bomb removal repeats most of ShowRemoveTile's overlay clean-up, then hands off to the seal
	/// sequence in ShowRemoveBombTileAnimation.
	/// </summary>
	public void ShowRemoveBombTile(Hashtable _parameter)
	{
		collider.enabled = false;
		animation.Stop();
		guiObjects["Sprite - Hint"].SetActive(false);
		guiObjects["Sprite - Here"].SetActive(false);
		guiObjects["Effect_Hint"].SetActive(false);
		guiObjects["Sprite - Select"].SetActive(false);
		guiObjects["Panel - PetFX"].SetActive(false);

		StartCoroutine(ShowRemoveBombTileAnimation());
	}

	/// <summary>
	/// Items are switched off at once, with no removal animation.
	/// </summary>
	public void ShowRemoveItem(Hashtable _parameter)
	{
		collider.enabled = false;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Objects tagged Item play their disappear clip at double speed and are destroyed after 0.13s;
	/// anything else is destroyed immediately.
	/// </summary>
	public void ShowDestroyTile(Hashtable _parameter)
	{
		collider.enabled = false;
		if (gameObject.tag == "Item")
		{
			animation.Play("Scale_DisappearItem");
			animation["Scale_DisappearItem"].speed = 2f;
			Destroy(gameObject, 0.13f);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// The collider goes off at once, so the tile takes no more input during the 0.5s wait before
	/// the xenocide effect.
	/// </summary>
	public void ShowDestroyTileXenocide(Hashtable _parameter)
	{
		collider.enabled = false;
		StartCoroutine(ShowDestroyTileXenocideAnim());
	}

	/// <summary>
	/// After 0.5s this hides the tile art and shows the xenocide skeleton and the fragment
	/// particles, enabling the particle renderer explicitly. It destroys the tile 0.5s later, about
	/// one second after the call.
	/// </summary>
	private IEnumerator ShowDestroyTileXenocideAnim()
	{
		yield return new WaitForSeconds(0.5f);
		guiObjects["Sprite - BG"].SetActive(false);
		guiObjects["Sprite - Select"].SetActive(false);
		guiObjects["Skel - FX_Xenocide"].SetActive(true);
		skelAnimators["Skel - FX_Xenocide"].PlayWithoutReset("animation", false, 1f);
		guiObjects["Effect_Fragment"].SetActive(true);
		guiObjects["Effect_Fragment"].particleSystem.renderer.enabled = true;
		Destroy(gameObject, 0.5f);
	}

	/// <summary>
	/// On the selected tile the type's destroy clip plays in place, and the object is destroyed
	/// after 1.5 seconds.
	/// </summary>
	public void ShowDestroyTileXenocideSelected(Hashtable _parameter)
	{
		collider.enabled = false;
		guiObjects["Sprite - Select"].SetActive(false);
		spriteAnimators["Sprite - BG"].Play("Tile" + tileType.ToString("00") + "_Destroy");
		Destroy(gameObject, 1.5f);
	}

	/// <summary>
	/// Only live tiles, with the collider on, react to a neighbouring selection.
	/// </summary>
	public void ShowNearTileAnimation()
	{
		if (!collider.enabled)
			return;

		animation.Play("Scale_NearTile");
	}

	/// <summary>
	/// Hint pulsing is skipped for items and for tiles whose collider is off.
	/// </summary>
	public void ShowHintEffect(Hashtable _parameter)
	{
		if (!collider.enabled)
			return;

		if (gameObject.tag != "Item")
		{
			animation.Play("Scale_HintTile");
		}
	}

	/// <summary>
	/// Stopping the hint clip can leave the tile scaled mid-pulse, so the scale is reset to one.
	/// Items are left alone because they never get the pulse.
	/// </summary>
	public void HideHintEffect(Hashtable _parameter)
	{
		if (!collider.enabled)
			return;

		if (gameObject.tag != "Item")
		{
			animation.Stop();
			transform.localScale = Vector3.one;
		}
	}

	public void ShowHintStart(Hashtable _parameter)
	{
		StartCoroutine(ShowFXHintStart(_parameter));
	}

	/// <summary>
	/// Lights three seal sprites 0.12s apart, each with a 0.08s shake. It then plays the bomb
	/// removal scale clip, hides the seals and deactivates the tile 0.5s later, about 0.86s in
	/// total.
	/// </summary>
	private IEnumerator ShowRemoveBombTileAnimation()
	{
		guiObjects["Sprite - Seal0"].SetActive(true);
		iTween.ShakePosition(gameObject, Vector3.one * 10f, 0.08f);
		yield return new WaitForSeconds(0.12f);
		guiObjects["Sprite - Seal1"].SetActive(true);
		iTween.ShakePosition(gameObject, Vector3.one * 10f, 0.08f);
		yield return new WaitForSeconds(0.12f);
		guiObjects["Sprite - Seal2"].SetActive(true);
		iTween.ShakePosition(gameObject, Vector3.one * 10f, 0.08f);
		yield return new WaitForSeconds(0.12f);
		animation.Play("Scale_TileRemoveBomb");
		guiObjects["Sprite - Seal0"].SetActive(false);
		guiObjects["Sprite - Seal1"].SetActive(false);
		guiObjects["Sprite - Seal2"].SetActive(false);
		yield return new WaitForSeconds(0.5f);
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Target1 grows from zero to 1.5 over 0.2s, then fades over 0.5s. Target0 spins a relative 90
	/// degrees every 0.5s in an endless loop, so that tween has to be killed by hand before both
	/// markers are hidden after 0.5s.
	/// </summary>
	private IEnumerator ShowFXHintStart(Hashtable _parameter)
	{
		float delay = 0.5f;
		guiObjects["Sprite - Target0"].SetActive(true);
		guiObjects["Sprite - Target1"].SetActive(true);
		sprites["Sprite - Target0"].Alpha = 1f;
		sprites["Sprite - Target1"].Alpha = 1f;
		sprites["Sprite - Target1"].transform.localScale = Vector3.zero;
		HOTween.To(sprites["Sprite - Target1"].transform, 0.2f, new TweenParms().Prop("localScale", new Vector3(1.5f, 1.5f, 1.5f), false).Ease(EaseType.Linear));
		HOTween.To(sprites["Sprite - Target1"], delay, new TweenParms().Prop("Alpha", 0f, false).Ease(EaseType.Linear).Delay(0.2f));
		HOTween.To(sprites["Sprite - Target0"].transform, delay, new TweenParms().Prop("localRotation", Quaternion.Euler(0f, 0f, 90f), true).Loops(-1).Ease(EaseType.Linear));
		yield return new WaitForSeconds(delay);
		HOTween.Kill(sprites["Sprite - Target0"].transform);
		guiObjects["Sprite - Target0"].SetActive(false);
		guiObjects["Sprite - Target1"].SetActive(false);
	}

	/// <summary>
	/// Replaces the tile art with the ghost skeleton, which plays StartA once.
	/// </summary>
	public void ShowGhostTile(Hashtable _parameter)
	{
		guiObjects["Sprite - Ghost"].SetActive(true);
		skelAnimators["Skel - Ghost"].Play("StartA", false, 1f);
		guiObjects["Sprite - BG"].SetActive(false);
	}

	private IEnumerator ShowGhostTileChange()
	{
		yield return new WaitForSeconds(0.97f);
		skelAnimators["Skel - Ghost"].Play("Start", false, 1f);
	}

	/// <summary>
	/// Restores the normal tile art. The blitz preview sprite exists only on some prefabs, hence
	/// the key check.
	/// </summary>
	public void ShowNormalTile(Hashtable _parameter)
	{
		if (guiObjects.ContainsKey("Sprite - BlitzPreivew"))
			guiObjects["Sprite - BlitzPreivew"].SetActive(false);
		guiObjects["Sprite - Ghost"].SetActive(false);
		guiObjects["Sprite - BG"].SetActive(true);

		// Enemy tiles stop here: the alpha, collider, scale and idle loop below apply only to
		// plain tiles.
		if (dpTile != null)
			return;

		sprites["Sprite - BG"].Alpha = 1f;
		collider.enabled = true;
		// The background scales back to one over 0.2s, and the near-tile clip plays once that
		// finishes. The idle loop then rolls a 10% motion chance every 5 seconds.
		HOTween.To(guiObjects["Sprite - BG"].transform, 0.2f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.Linear));
		StartCoroutine(DelayNormalTile());

		StartCoroutine(ShowIdleAnimation(10f, 5f, "Idle_Motion"));
	}

	/// <summary>
	/// Shows an idle preview for the tile index in the parameters, which must be a boxed int or the
	/// cast throws. Indices 0 to 999 all use Tile00_Idle; any other index uses its own clip, so
	/// 1002 plays Tile1002_Idle.
	/// </summary>
	public void ShowPreviewTile(Hashtable _parameter)
	{
    	guiObjects["Sprite - Ghost"].SetActive(false);
		guiObjects["Sprite - BG"].SetActive(true);
		guiObjects["Sprite - BG"].transform.localScale = Vector3.one;
		int index = (int)_parameter["index"];
		if (index < 1000 && index >= 0)
		{
			spriteAnimators["Sprite - BG"].Play("Tile00_Idle");
		}
		else
		{
			spriteAnimators["Sprite - BG"].Play("Tile" + index.ToString("00") + "_Idle");
		}

		if (index == 6000 || index == 6019 || index == 6018 || index == 6017)
		{
			spriteAnimators["Sprite - BG"].Play("Tile" + index.ToString("00") + "_Idle");
		}
	}

	private IEnumerator DelayNormalTile()
	{
		yield return new WaitForSeconds(0.2f);
		animation.Play("Scale_NearTile");
	}

	/// <summary>
	/// Only the collider is turned off, which makes the deselect, hint, near-tile and idle paths
	/// skip this tile.
	/// </summary>
	public void ShowDisableTile()
	{
		collider.enabled = false;
	}

	/// <summary>
	/// Plays the same move clip on three pet effect sprites. The second and third sprites are
	/// handed 0.1 and 0.2 to ZZExt_Animation.Play, so the three start in a stagger.
	/// </summary>
	public void ShowAreaClearEffect(Hashtable _parameter)
	{
		guiObjects["Panel - PetFX"].SetActive(true);
		guiObjects["Sprite - PetFX01"].animation.Play("Move_TilePetFX");
		StartCoroutine(ZZExt_Animation.Play(guiObjects["Sprite - PetFX02"].animation, "Move_TilePetFX", 0.1f, null));
		StartCoroutine(ZZExt_Animation.Play(guiObjects["Sprite - PetFX03"].animation, "Move_TilePetFX", 0.2f, null));
	}

	public void ShowFreezeEffect(Hashtable _parameter)
	{
		guiObjects["Skel - Freeze"].SetActive(true);
	}

	/// <summary>
	/// Plays the freeze removal effect as the freeze skeleton is hidden.
	/// </summary>
	public void HideFreezeEffect(Hashtable _parameter)
	{
		guiObjects["Effect_FreezeRemove"].SetActive(true);
		guiObjects["Skel - Freeze"].SetActive(false);
	}

	/// <summary>
	/// Fades the background skeleton, the selection sprite and the hint sprite up to full alpha
	/// over 0.3s.
	/// </summary>
	public void ShowEnableTile()
	{
		HOTween.To(skelAnimators["Sprite - BG"], 0.3f, new TweenParms().Prop("Alpha", 1f, false).Ease(EaseType.Linear));
		HOTween.To(sprites["Sprite - Select"], 0.3f, new TweenParms().Prop("Alpha", 1f, false).Ease(EaseType.Linear));
		HOTween.To(sprites["Sprite - Hint"], 0.3f, new TweenParms().Prop("Alpha", 1f, false).Ease(EaseType.Linear));
	}

	/// <summary>
	/// Items keep their look during a shuffle. Other tiles flash, take the new type and its idle
	/// clip, and drop their glow and hint pulsing. Apart from the item exit there is no yield, so
	/// the coroutine completes on its first step.
	/// </summary>
	public IEnumerator ShowShuffleTile(int _spriteIndex)
	{
		if (gameObject.tag == "Item")
			yield break;

		FlashTile();
		ShowCreateTile(_spriteIndex);
		transform.localScale = Vector3.one;
		guiObjects["Sprite - BG Glow"].SetActive(false);
		HideHintEffect(null);
	}

	/// <summary>
	/// Turns the tile into the ghost playing End, which fades out over 1s after a 1.5s delay. The
	/// background and glow are hidden, and so is every selection and hint overlay on non-item
	/// tiles.
	/// </summary>
	public void ShowGameOverTile()
	{
		guiObjects["Sprite - Ghost"].SetActive(true);
		skelAnimators["Skel - Ghost"].Play("End", false, 1f);
		HOTween.To(skelAnimators["Skel - Ghost"], 1f, new TweenParms().Prop("Alpha", 0f, false).Delay(1.5f).Ease(EaseType.Linear));
		guiObjects["Sprite - BG"].SetActive(false);
		animation.Stop();
		guiObjects["Sprite - BG Glow"].SetActive(false);
		if (gameObject.tag != "Item")
		{
			guiObjects["Sprite - Here"].SetActive(false);
			guiObjects["Effect_Hint"].SetActive(false);
			guiObjects["Sprite - Select"].SetActive(false);
			guiObjects["Sprite - Hint"].SetActive(false);
			guiObjects["Panel - PetFX"].SetActive(false);
		}
	}

	public void ShowFadeOutTile()
	{
		StartCoroutine(ShowFXFadeOut());
	}

	/// <summary>
	/// Fades the background over 0.3s and destroys the tile at 0.4s, after the fade has finished.
	/// </summary>
	public IEnumerator ShowFXFadeOut()
	{
		HOTween.To(sprites["Sprite - BG"], 0.3f, new TweenParms().Prop("Alpha", 0f, false).Ease(EaseType.Linear));
		animation.Stop();
		yield return new WaitForSeconds(0.4f);
		Destroy(gameObject);
	}

	/// <summary>
	/// Behaves exactly like ShowCreateTile: a changeling swap only re-skins the tile.
	/// </summary>
	public void ShowChangelingTile(int _spriteIndex)
	{
		ShowCreateTile(_spriteIndex);
	}

	/// <summary>
	/// Self-rescheduling idle loop. Each pass rolls 0 to 100 and plays the type's Idle_Motion clip
	/// when the roll is at most _animProp, so 10 means roughly a 10% chance; otherwise it plays the
	/// plain idle. It starts a fresh pass after _animDelay seconds, and later passes always use 10
	/// and 5. A disabled collider, an inactive object or a selected tile ends the loop without
	/// rescheduling, and only ShowNormalTile starts it again.
	/// </summary>
	private IEnumerator ShowIdleAnimation(float _animProp, float _animDelay, string _animName)
	{
		if (!gameObject.collider.enabled || !gameObject.activeSelf || isSelected)
			yield break;

		ZZGUIModifierSpriteAnimator spriteAnim = spriteAnimators["Sprite - BG"];
		float prop = UnityEngine.Random.Range(0f, 100f);
		if (prop <= _animProp)
		{
			if (spriteAnim.ContainAnimation("Tile" + tileType.ToString("00") + "_Idle_Motion"))
			{
				spriteAnim.Play("Tile" + tileType.ToString("00") + "_Idle_Motion");
			}
		}
		else if (spriteAnim.ContainAnimation("Tile" + tileType.ToString("00") + "_Idle"))
		{
			spriteAnim.Play("Tile" + tileType.ToString("00") + "_Idle");
		}

		yield return new WaitForSeconds(_animDelay);
		StartCoroutine(ShowIdleAnimation(10, 5, "Idle_Motion"));
	}

	/// <summary>
	/// Shakes the object named Root, then has AdjustGUIRoot snap its local position back to the
	/// origin once the shake duration has passed.
	/// </summary>
	public void ShakeCamera(float _shakeAmount, float _duration)
	{
		GameObject guiRoot = GameObject.Find("Root");
		iTween.ShakePosition(guiRoot, new Vector3(_shakeAmount, _shakeAmount, 0f), _duration);
		StartCoroutine(AdjustGUIRoot(_duration));
	}

	/// <summary>
	/// Coroutine form of ShakeCamera: it waits 0.01s, shakes Root and resets Root after the
	/// duration, all within the same coroutine.
	/// </summary>
	public IEnumerator ShakeCameraFX(float _shakeAmount, float _duration)
	{
		yield return new WaitForSeconds(0.01f);
		GameObject guiRoot = GameObject.Find("Root");
		iTween.ShakePosition(guiRoot, new Vector3(_shakeAmount, _shakeAmount, 0f), _duration);
		yield return new WaitForSeconds(_duration);
		guiRoot.transform.localPosition = new Vector3(0f, 0f, 0f);
	}

	public IEnumerator AdjustGUIRoot(float _duration)
	{
		yield return new WaitForSeconds(_duration);
		GameObject guiRoot = GameObject.Find("Root");
		guiRoot.transform.localPosition = new Vector3(0f, 0f, 0f);
	}

	/// <summary>
	/// Shows a hit on an enemy tile: a particle burst, an HP bar set to _hp / currentHp (45 of 180
	/// gives 0.25), a damage label, a white flash and a shake. An enemy setup must have run first,
	/// because dpTile is read as ZZDP_TileEnemy for its size.
	/// </summary>
	public void ShowDamagedMonsterTile(int _damage, int _hp, bool isCritical = false, bool isSkill = false)
	{
		bool isDead = _hp <= 0;

		guiObjects["Effect - Damaged"].SetActive(true);
		guiObjects["Effect - Damaged"].particleSystem.Play();
		progressBars["ProgressBar - HP"].Value = (float)_hp / currentHp;

		ZZDP_TileEnemy dpEnemyTile = dpTile as ZZDP_TileEnemy;

		// The label spawns 50 units above the tile and 1000 units lower on z. Critical hits load a
		// different prefab, and skill hits also broadcast ShowFlash to the scene.
		GameObject prefab = Resources.Load<GameObject>("Panel - DamageLabel");
		if (isCritical)
		{
			prefab = Resources.Load<GameObject>("Panel - CriticalDamageLabel");
		}
		GameObject effect = Instantiate(prefab) as GameObject;
		Vector3 effectPosition = transform.position;
		effectPosition.y += 50f;
		effectPosition.z -= 1000f;
		effect.transform.position = effectPosition;
        ZZVRP_EnemyDamageLabel vrpDamage = effect.GetComponent<ZZVRP_EnemyDamageLabel>();
        if (isSkill)
        {
            vrpDamage.ShowSkillFontColor();
            ZZScene.Instance.BroadCastViewMessage("ShowFlash", new Hashtable());
        }
        else
        {
            vrpDamage.ShowNormalFontColor();    
        }
        vrpDamage.ShowEnemyDamageLabel(_damage, dpEnemyTile.EnemySize);
		StartCoroutine(ShowDamagedMonsterTileFlashAnim());

        iTween.ShakePosition(guiObjects["Sprite - BG"], new Vector3(30f, 30f, 0f), 0.2f);

        ZZSoundManager.Instance.PlayEffect("7_EnemyDamaged", true, false, 1f);
		// At zero or negative HP the tile dies. The rings and item panel go, and the HP bar, timer
		// label, art and attack ring collapse. The object is destroyed after 0.7s, which leaves
		// the 0.3s collapse tweens time to finish.
		if (isDead)
		{
			targetRingObjects.ForEach(delegate(ZZGUIModifierSprite item)
			{
				Destroy(item.gameObject);
			});
			targetRingObjects.Clear();

			StartCoroutine(ShowDamagedMonsterTileFlashAnim());
			guiObjects["Panel - Items"].SetActive(false);

			guiObjects["Sprite - DeadEffect"].SetActive(true);
			guiObjects["Effect - DeadEffect"].SetActive(true);
			HOTween.To(guiObjects["ProgressBar - HP"].transform, 0.2f, "localScale", new Vector3(1f, 0f, 1f));
			HOTween.To(labels["Label - AttackTimer"].transform, 0.1f, new TweenParms().Prop("localScale", new Vector3(1f, 0f, 1f)).Delay(0.3f));
			HOTween.To(guiObjects["Sprite - BG"].transform, 0.3f, "localScale", Vector3.zero, false, EaseType.EaseInOutBack, 0f);
			HOTween.To(skelAnimators["Sprite - BG"], 0.3f, "Alpha", 0f, false, EaseType.EaseInOutBack, 0f);
			HOTween.To(guiObjects["Sprite - AttrBack"].transform, 0.3f, "localScale", Vector3.zero, false, EaseType.EaseInOutBack, 0f);
			Destroy(gameObject, 0.7f);
			// The item icon is spawned only if the item countdown is still running; see
			// ShowMonsterItemUse.
			ShowMonsterItemUse(dpEnemyTile);
			ZZSoundManager.Instance.PlayEffect("25_vo_overkill", true, false, 1f);
		}
	}

	public void ShowExtraAttack()
	{
		StartCoroutine(ShowExtraAttackFX());
	}

	/// <summary>
	/// Shows the lightning skeleton for one second, with its clip and sound.
	/// </summary>
	private IEnumerator ShowExtraAttackFX()
	{
		guiObjects["Skel - Lightning"].SetActive(true);
		skelAnimators["Skel - Lightning"].Play("FallingStar", false, 1f);
		ZZSoundManager.Instance.PlayEffect("56_ui_electr", true, false, 1f);
		yield return new WaitForSeconds(1f);
		guiObjects["Skel - Lightning"].SetActive(false);
	}

	/// <summary>
	/// For a "time" item, spawns a flying icon at the item sprite's position and sends it the enemy
	/// tile. Nothing happens when there is no item name, when the 10-second item window has ended,
	/// or for any other item name.
	/// </summary>
	private void ShowMonsterItemUse(ZZDP_TileEnemy _dpEnemyTile)
	{
		if (string.IsNullOrEmpty(_dpEnemyTile.ItemName))
			return;

		if (isMonsterItemRemoved)
			return;

		if (_dpEnemyTile.ItemName == "time")
		{
			Vector3 position = guiObjects["Sprite - ItemTime"].transform.position;
			GameObject prefab = Resources.Load<GameObject>("Panel - MonsterItemIcon");
			GameObject tempObject = Instantiate(prefab, position, Quaternion.identity) as GameObject;
			Hashtable hashtable = new Hashtable();
			hashtable.Add("enemyTile", _dpEnemyTile);
			tempObject.SendMessage("ShowMonsterItemIcon", hashtable);
		}
	}

	/// <summary>
	/// Pulses the attack ring down to 0.6 and back over 0.39s and pulls every ring root to the
	/// centre over 0.2s. It then rebuilds the rings for the current combo.
	/// </summary>
	private IEnumerator ShowDamagedMonsterTileTargetRing()
	{
		Tweener twn01 = HOTween.To(guiObjects["Sprite - AttrBack"].transform, 0.13f, "localScale", Vector3.one * 0.6f, false, EaseType.Linear, 0f);
		Tweener twn02 = HOTween.To(guiObjects["Sprite - AttrBack"].transform, 0.26f, "localScale", Vector3.one, false, EaseType.Linear, 0f);
		Sequence seq = new Sequence();
		seq.Append(twn01);
		seq.Append(twn02);
		seq.Play();
		int index = 0;
		while (index < targetRingObjects.Count)
		{
			ZZGUIModifierSprite targetRing = targetRingObjects[index];
			Transform targetRingTM = targetRing.transform.parent;
			HOTween.To(targetRingTM, 0.2f, new TweenParms().Prop("localPosition", Vector3.zero));
			index++;
		}
		yield return new WaitForSeconds(0.2f);
		CreateMonsterTargetRing();
	}

	/// <summary>
	/// Plays the attacked clip once and returns to looping idle after 0.4s; enemies without an
	/// attacked clip are skipped.
	/// </summary>
	private IEnumerator ShowDamagedMonsterTileSkelAnim()
	{
		if (!skelAnimators["Sprite - BG"].ContainAnimation("attacked"))
			yield break;

		skelAnimators["Sprite - BG"].Play("attacked", false, 1f);
		yield return new WaitForSeconds(0.4f);
		skelAnimators["Sprite - BG"].Play("idle", true, 1f);
	}

	/// <summary>
	/// Tints the _WhiteColor property to 0.6 grey for 0.2s, then clears it, and does nothing if
	/// there is no material. The change goes to sharedMaterial, which Unity shares with every
	/// renderer using that material.
	/// </summary>
	private IEnumerator ShowDamagedMonsterTileFlashAnim()
	{
		Renderer render = guiObjects["Sprite - BG"].renderer;
		if (render.sharedMaterial == null)
			yield break;

		render.sharedMaterial.SetColor("_WhiteColor", new Color(0.6f, 0.6f, 0.6f, 0f));
		yield return new WaitForSeconds(0.2f);
		render.sharedMaterial.SetColor("_WhiteColor", Color.clear);
	}

	/// <summary>
	/// Swaps the art for the blitz preview sprite. Alpha drops 0.33 for each extra count: 1 gives
	/// 1, 2 gives 0.67 and 3 gives 0.34.
	/// </summary>
	public void ShowBlitzPreviewTile(int _count)
	{
		collider.enabled = false;
		guiObjects["Sprite - BG"].SetActive(false);
		guiObjects["Sprite - BlitzPreivew"].SetActive(true);
		guiObjects["Sprite - BlitzPreivew"].transform.localScale = Vector3.one;
		spriteAnimators["Sprite - BlitzPreivew"].Play("TileBlitzPreview");
		sprites["Sprite - BlitzPreivew"].Alpha = 1f - (_count - 1) * 0.33f;
	}

	public void UpdateBlitzPreviewTile(int _count)
	{
		sprites["Sprite - BlitzPreivew"].Alpha = 1f - (_count - 1) * 0.33f;
	}

	public void UpdateBlitzPreviewTileWithAlpha(float _alpha)
	{
		sprites["Sprite - BlitzPreivew"].Alpha = _alpha;
	}

	/// <summary>
	/// Values above -1 show their integer part, truncated toward zero, so 3.7 shows 3 and -0.5
	/// shows 0. A value of -1 or less hides the label.
	/// </summary>
	public void UpdateAttackTimer(float _value)
	{
		if (_value > -1f)
		{
			guiObjects["Label - AttackTimer"].SetActive(true);
			labels["Label - AttackTimer"].Text = ((int)_value).ToString();
		}
		else
		{
			guiObjects["Label - AttackTimer"].SetActive(false);
		}
	}

	/// <summary>
	/// Turns this tile into a blitz enemy. It stores the enemy's data and max HP and loads its
	/// skeleton by name, then animates the HP bar, art, wave label and attack ring into view.
	/// </summary>
	public void ShowEenemyTile(ZZDP_TileEnemy _dpTileEnemy)
	{
		dpTile = _dpTileEnemy;
		tileType = _dpTileEnemy.Type;
		currentHp = _dpTileEnemy.MaxHp;

		var skeletonDataAsset = ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.GetCharacterDataAsset(_dpTileEnemy.Name);
		skelAnimators["Sprite - BG"].SetSkeletonAsset(skeletonDataAsset);
		if (skelAnimators["Sprite - BG"].ContainAnimation("idle"))
		{
			skelAnimators["Sprite - BG"].Play("idle", true, 1f);
		}
		guiObjects["Panel - UI"].SetActive(true);
		guiObjects["Sprite - BG"].transform.localScale = Vector3.zero;

		// The table row used is the previous wave's from wave 2 on, at index CurrentWave - 2, and
		// row 0 on wave 1; wave 3, for example, reads row 1. When that row's size differs from the
		// new enemy's, the alternate HP bar tweens to the new size's scale and position after
		// 0.3s. It is then swapped for the regular bar at scale one.
		int stageNum = ZZGlobalSingletonData<ZZDP_Game>.Instance.BlitzStage.CurrentWave;
		ZZData_BlitzWaveTable blitzTableData = ZZDataContainer_163.Instance.blitzwavetable[stageNum - 1];
		if (stageNum > 1)
		{
			blitzTableData = ZZDataContainer_163.Instance.blitzwavetable[stageNum - 2];
		}

		if (blitzTableData.size != _dpTileEnemy.ResourceSize)
		{
			guiObjects["Panel - UI_Other"].SetActive(true);
			// Size 2 narrows the alternate bar to 0.7 wide at y -71.5, and size 4 widens it to 1.5
			// at y -132.7; other sizes get neither tween.
			if (_dpTileEnemy.ResourceSize == 2)
			{
				guiObjects["ProgressBar - HP"].SetActive(false);
				HOTween.To(guiObjects["ProgressBar - HP_Other"].transform, 0.3f, new TweenParms().Prop("localScale", new Vector3(0.7f, 1f, 1f)).Delay(0.3f));
                HOTween.To(guiObjects["ProgressBar - HP_Other"].transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0f, -71.5f, -1f)).Delay(0.3f).OnComplete(() =>
                {
                    guiObjects["ProgressBar - HP_Other"].SetActive(false);
                    guiObjects["ProgressBar - HP"].SetActive(true);
                    guiObjects["ProgressBar - HP"].transform.localScale = Vector3.one;
                }));
            }
            else if (_dpTileEnemy.ResourceSize == 4)
            {
                guiObjects["ProgressBar - HP"].SetActive(false);
                HOTween.To(guiObjects["ProgressBar - HP_Other"].transform, 0.3f, new TweenParms().Prop("localScale", new Vector3(1.5f, 1f, 1f)).Delay(0.3f));
                HOTween.To(guiObjects["ProgressBar - HP_Other"].transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0f, -132.7f, -1f)).Delay(0.3f).OnComplete(() =>
                {
                    guiObjects["ProgressBar - HP_Other"].SetActive(false);
                    guiObjects["ProgressBar - HP"].SetActive(true);
                    guiObjects["ProgressBar - HP"].transform.localScale = Vector3.one;
                }));
            }
        }
        else
        {
            HOTween.To(guiObjects["ProgressBar - HP"].transform, 0.2f, new TweenParms().Prop("localScale", Vector3.one).Delay(0.2f));
        }

        // The art starts at scale zero and grows after a 0.5s delay, to 0.5 for size 2 or 0.65 for
        // size 4; other sizes get no grow tween.
        if (_dpTileEnemy.ResourceSize == 2)
        {
            HOTween.To(guiObjects["Sprite - BG"].transform, 0.3f, "localScale", new Vector3(0.5f, 0.5f, 0.5f), false, EaseType.EaseInOutBack, 0.5f);
        }
        else if (_dpTileEnemy.ResourceSize == 4)
        {
            HOTween.To(guiObjects["Sprite - BG"].transform, 0.3f, "localScale", new Vector3(0.65f, 0.65f, 0.65f), false, EaseType.EaseInOutBack, 0.5f);
        }

		// The cast requires the current stage to be a ZZDP_BlitzStage. The timer label shows the
		// current wave number and pops from flat to full height after 0.5s, and the tile is pushed
		// to z 200.
		ZZDP_BlitzStage dpBlitzStage = (ZZDP_BlitzStage)ZZGlobalSingletonData<ZZDP_Game>.Instance.GetCurrentStage();
		labels["Label - AttackTimer"].Text = dpBlitzStage.CurrentWave.ToString();
		labels["Label - AttackTimer"].transform.localScale = new Vector3(1f, 0f, 1f);

		Vector3 localPosition = transform.localPosition;
		localPosition.z = 200f;
		transform.localPosition = localPosition;
		HOTween.To(labels["Label - AttackTimer"].transform, 0.1f, new TweenParms().Prop("localScale", Vector3.one).Delay(0.5f));

		// The attack ring grows in after 0.3s while spinning a relative 720 degrees over 0.5s. Its
		// own animation is held until the spin completes, and only then is the monster item shown.
		guiObjects["Sprite - AttrBack"].transform.localScale = Vector3.zero;
		HOTween.To(guiObjects["Sprite - AttrBack"].transform, 0.3f, "localScale", Vector3.one, false, EaseType.EaseInOutBack, 0.3f);
		guiObjects["Sprite - AttrBack"].animation.Stop();
		HOTween.To(guiObjects["Sprite - AttrBack"].transform, 0.5f, new TweenParms().Prop("rotation", new Vector3(0f, 0f, 720f), true).Delay(0.3f).OnComplete(() =>
		{
			guiObjects["Sprite - AttrBack"].animation.Play();
			ShowMonsterItem(_dpTileEnemy);
		}));

		// In fever mode the ring sprites are swapped to the red set right away.
		if (ZZGlobalSingletonData<ZZDP_Game>.Instance.IsBlitzFeverMode)
		{
			ShowBlitzFeverModeRing(null);
		}
	}

	/// <summary>
	/// Only a "time" item has a display: its panel is shown and the 10-second countdown starts.
	/// </summary>
	private void ShowMonsterItem(ZZDP_TileEnemy _dpTileEnemy)
	{
		if (!string.IsNullOrEmpty(_dpTileEnemy.ItemName))
		{
			string itemName = _dpTileEnemy.ItemName;
			if (itemName == "time")
			{
				guiObjects["Panel - Items"].SetActive(true);
				StartCoroutine(UpdateMonsterItemDuration());
			}
		}
	}

	/// <summary>
	/// Instant variant of ShowEenemyTile used for overkill. It does the same data and skeleton
	/// setup, but the bar and art tweens have zero duration and delay and the size 2 art scale is
	/// 0.3. No wave label, ring or item setup runs.
	/// </summary>
	public void ShowEenemyTileOverKill(ZZDP_TileEnemy _dpTileEnemy)
	{
		dpTile = _dpTileEnemy;
		tileType = _dpTileEnemy.Type;
		currentHp = _dpTileEnemy.MaxHp;

		var skeletonDataAsset = ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.GetCharacterDataAsset(_dpTileEnemy.Name);
		skelAnimators["Sprite - BG"].SetSkeletonAsset(skeletonDataAsset);
		if (skelAnimators["Sprite - BG"].ContainAnimation("idle"))
		{
			skelAnimators["Sprite - BG"].Play("idle", true, 1f);
		}
        guiObjects["Panel - UI_Other"].SetActive(true);
        if (_dpTileEnemy.ResourceSize == 2)
        {
            guiObjects["ProgressBar - HP"].SetActive(false);
            HOTween.To(guiObjects["ProgressBar - HP_Other"].transform, 0f, new TweenParms().Prop("localScale", new Vector3(0.7f, 1f, 1f)).Delay(0f));
            HOTween.To(guiObjects["ProgressBar - HP_Other"].transform, 0f, new TweenParms().Prop("localPosition", new Vector3(0f, -71.5f, -1f)).Delay(0f).OnComplete(() =>
            {
                guiObjects["ProgressBar - HP_Other"].SetActive(false);
                guiObjects["ProgressBar - HP"].SetActive(true);
                guiObjects["ProgressBar - HP"].transform.localScale = Vector3.one;
            }));
        }
        else if (_dpTileEnemy.ResourceSize == 4)
        {
            guiObjects["ProgressBar - HP"].SetActive(false);
            HOTween.To(guiObjects["ProgressBar - HP_Other"].transform, 0f, new TweenParms().Prop("localScale", new Vector3(1.5f, 1f, 1f)).Delay(0f));
            HOTween.To(guiObjects["ProgressBar - HP_Other"].transform, 0f, new TweenParms().Prop("localPosition", new Vector3(0f, -132.7f, -1f)).Delay(0f).OnComplete(() =>
            {
                guiObjects["ProgressBar - HP_Other"].SetActive(false);
                guiObjects["ProgressBar - HP"].SetActive(true);
                guiObjects["ProgressBar - HP"].transform.localScale = Vector3.one;
            }));
        }

        if (_dpTileEnemy.ResourceSize == 2)
        {
            HOTween.To(guiObjects["Sprite - BG"].transform, 0f, "localScale", new Vector3(0.3f, 0.3f, 0.3f), false, EaseType.EaseInOutBack, 0f);
        }
        else if (_dpTileEnemy.ResourceSize == 4)
        {
            HOTween.To(guiObjects["Sprite - BG"].transform, 0f, "localScale", new Vector3(0.65f, 0.65f, 0.65f), false, EaseType.EaseInOutBack, 0f);
        }
	}

	/// <summary>
	/// Overkill hit. It shows the damage label 300 units lower on z and sets the bar, then
	/// collapses the bar, timer, art and ring within about 0.25s. The tile is destroyed at 0.35s
	/// whatever _hp is.
	/// </summary>
	public void ShowDamagedMonsterTileOverKill(int _damage, int _hp, bool isCritical = false)
	{
		guiObjects["Effect_FreezeRemove"].SetActive(true);
		guiObjects["Effect_FreezeRemove"].particleSystem.Play();
        progressBars["ProgressBar - HP"].Value = (float)_hp / currentHp;

        ZZDP_TileEnemy dpEnemyTile = dpTile as ZZDP_TileEnemy;

        GameObject prefab = Resources.Load<GameObject>("Panel - DamageLabel");
        GameObject effect = Instantiate(prefab) as GameObject;
        Vector3 effectPosition = transform.position;
        effectPosition.z -= 300f;
        effect.transform.position = effectPosition;
        ZZVRP_EnemyDamageLabel vrpDamage = effect.GetComponent<ZZVRP_EnemyDamageLabel>();
        vrpDamage.ShowEnemyDamageLabel(_damage, dpEnemyTile.EnemySize);

        iTween.ShakePosition(guiObjects["Sprite - BG"], new Vector3(20f, 20f, 0f), 0.1f);

        HOTween.To(guiObjects["ProgressBar - HP"].transform, 0.1f, "localScale", new Vector3(1f, 0f, 1f));
        HOTween.To(labels["Label - AttackTimer"].transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1f, 0f, 1f)).Delay(0.15f));
        HOTween.To(guiObjects["Sprite - BG"].transform, 0.15f, "localScale", Vector3.zero, false, EaseType.EaseInOutBack, 0.1f);
        HOTween.To(skelAnimators["Sprite - BG"], 0.15f, "Alpha", 0f, false, EaseType.EaseInOutBack, 0.1f);
        HOTween.To(guiObjects["Sprite - AttrBack"].transform, 0.15f, "localScale", Vector3.zero, false, EaseType.EaseInOutBack, 0.1f);

        Destroy(gameObject, 0.35f);
	}

	/// <summary>
	/// Runs the item window for 10 seconds of frame time, draining the rest bar as 1 - elapsed / 10
	/// (0.75 at 2.5s). It then hides the items panel and marks the item as gone.
	/// </summary>
	private IEnumerator UpdateMonsterItemDuration()
	{
		isMonsterItemRemoved = false;
		float elapseTime = 0f;
		while (elapseTime < 10f)
		{
			elapseTime += Time.deltaTime;
			progressBars["ProgressBar - RestTime"].Value = 1f - elapseTime / 10f;
			yield return new WaitForEndOfFrame();
		}
		guiObjects["Panel - Items"].SetActive(false);
		isMonsterItemRemoved = true;
	}

	/// <summary>
	/// Rebuilds the target rings, one per combo point, spread evenly around the tile. The first old
	/// ring's world z rotation becomes the start angle, so the new set continues where the old one
	/// pointed. A combo of 4 gives rings at start, +90, +180 and +270 degrees; a combo of 0 creates
	/// none.
	/// </summary>
	private void CreateMonsterTargetRing()
	{
		guiObjects["Panel - TargetRing"].animation.Stop();
		guiObjects["Panel - TargetRing"].transform.rotation = Quaternion.identity;
		int ringCount = ZZGlobalSingletonData<ZZDP_Game>.Instance.BlitzStage.CurrentCombo;
		float startAngle = 0f;
		if (targetRingObjects.Count > 0)
		{
			startAngle = targetRingObjects[0].transform.rotation.eulerAngles.z;
		}
		// The old ring roots are destroyed and the list is cleared before the new set is built.
		targetRingObjects.ForEach(delegate(ZZGUIModifierSprite item)
		{
			Destroy(item.transform.parent.gameObject);
		});
		targetRingObjects.Clear();
		ZZDP_TileEnemy dpEnemyTile = (ZZDP_TileEnemy)dpTile;
		GameObject prefab = Resources.Load<GameObject>("Panel - TargetRing");
		float angleStep = 360f / ringCount;
		for (int i = 0; i < ringCount; i++)
		{
			GameObject ringObject = Instantiate(prefab) as GameObject;
			// Each ring is parented to the tile first, so its rotation and start position are set
			// relative to the tile. It is then tweened outward along its own up direction, by 66
			// for size 2 or 132 for size 4, and the panel's animation resumes when a ring arrives.
			// Rings on other sizes stay at the centre.
			ringObject.transform.parent = transform;
			ringObject.transform.localRotation = Quaternion.Euler(0f, 0f, startAngle + angleStep * i);
			ringObject.transform.localPosition = Vector3.zero;
			if (dpEnemyTile.ResourceSize == 2)
			{
				ringObject.transform.localScale = Vector3.one * 0.5f;
				HOTween.To(ringObject.transform, 0.1f, new TweenParms().Prop("localPosition", ringObject.transform.up * 66f).OnComplete(() =>
				{
					guiObjects["Panel - TargetRing"].animation.Play();
				}));
			}
			else if (dpEnemyTile.ResourceSize == 4)
			{
				ringObject.transform.localScale = Vector3.one * 0.8f;
				HOTween.To(ringObject.transform, 0.1f, new TweenParms().Prop("localPosition", ringObject.transform.up * 132f).OnComplete(() =>
				{
					guiObjects["Panel - TargetRing"].animation.Play();
				}));
			}
			// Moving each ring under the panel makes it turn with the panel's animation.
			ringObject.transform.parent = guiObjects["Panel - TargetRing"].transform;
			targetRingObjects.Add(ringObject.GetComponentInChildren<ZZGUIModifierSprite>());
		}

		if (ZZGlobalSingletonData<ZZDP_Game>.Instance.IsBlitzFeverMode)
		{
			ShowBlitzFeverModeRing(null);
		}
	}

	/// <summary>
	/// Blitz tile setup. It shows the three background layers and tints the third by colour pair:
	/// 1000/1003 red-pink, 1001/1004 green and 1002/1005 blue, while other types keep the current
	/// tint. It then plays the type's idle clip if one exists.
	/// </summary>
	public void ShowCreateTileBlitz(ZZDP_Tile _dpTile)
	{
		tileType = _dpTile.Type;
		guiObjects["Sprite - BG_01"].SetActive(true);
		guiObjects["Sprite - BG_02"].SetActive(true);
		guiObjects["Sprite - BG_03"].SetActive(true);
		switch (_dpTile.Type)
		{
			case 1000:
			case 1003:
				sprites["Sprite - BG_03"].Color = new Color32(255, 22, 88, 255);
				break;

			case 1001:
			case 1004:
				sprites["Sprite - BG_03"].Color = new Color32(175, 252, 64, 255);
				break;

			case 1002:
			case 1005:
				sprites["Sprite - BG_03"].Color = new Color32(0, 172, 255, 255);
				break;
		}
		if (spriteAnimators["Sprite - BG"].ContainAnimation("Tile" + tileType.ToString("00") + "_Idle"))
		{
			spriteAnimators["Sprite - BG"].Play("Tile" + tileType.ToString("00") + "_Idle");
		}
	}

	/// <summary>
	/// Flies a timer token from the attack timer label to the TimeNumber point under the
	/// GUIRoot-tagged object, along a curved two-point spline. The flight starts after 0.7s and
	/// takes 0.5s. On arrival it subtracts timeDecreased from the remaining time, shows the minus
	/// label and destroys the token 0.5s later; timeDecreased must be a boxed float for the cast to
	/// succeed.
	/// </summary>
	public void ShowBMS_AttackTime(Hashtable _parameter)
	{
		GameObject prefab = Resources.Load<GameObject>("Panel - BMS_AttackTime");
		GameObject attackTime = Instantiate(prefab) as GameObject;
		attackTime.transform.position = guiObjects["Label - AttackTimer"].transform.position;

		GameObject guiRoot = GameObject.FindGameObjectWithTag("GUIRoot");
		Transform pointTarget = ZZExt_Transform.FindChildWithName(guiRoot.transform, "Point - TimeNumber");
		Vector3[] path = Utility.GetTwoPathFromSpline(attackTime.transform.position, pointTarget.position, 0.3f);
		HOTween.To(attackTime.transform, 0.5f, new TweenParms().Prop("position", new PlugVector3Path(path, PathType.Curved)).Delay(0.7f).Ease(EaseType.Linear).OnComplete(() =>
		{
			ZZGlobalSingletonData<ZZDP_Game>.Instance.TimeRemaining -= (float)_parameter["timeDecreased"];
			ZZExt_Transform.FindChildWithName(attackTime.transform, "Effect - AttackTime").gameObject.SetActive(true);
			ZZExt_Transform.FindChildWithName(attackTime.transform, "Sprite - Timer").gameObject.SetActive(false);
			ZZGUIModifierLabel decLabel = ZZExt_Transform.FindChildWithName(attackTime.transform, "Label - DecTime").GetComponent<ZZGUIModifierLabel>();
			decLabel.Text = "-" + _parameter["timeDecreased"];
			decLabel.gameObject.SetActive(true);
			Destroy(attackTime, 0.5f);
		}));
	}

	/// <summary>
	/// Launches one wall projectile per entry in tilesAdded, which must be a List of Point2D,
	/// flying from the timer label to that tile's board position. isLast is declared inside the
	/// loop, so each callback sees its own value. Only the final projectile's arrival calls
	/// ShowBlitzTileGroup, with the same parameters.
	/// </summary>
	public void ShowBMS_WallMaker(Hashtable _parameter, ZZVRP_Tiles _vrpTiles)
	{
		var receivedTiles = (List<Point2D>)_parameter["tilesAdded"];

		GameObject prefab = Resources.Load<GameObject>("Panel - BMS_WallMaker");

		for (int i = 0; i < receivedTiles.Count; i++)
		{
			GameObject wallMaker = Instantiate(prefab) as GameObject;
			wallMaker.transform.position = guiObjects["Label - AttackTimer"].transform.position;
			bool isLast = i == receivedTiles.Count - 1;
			Vector3[] path = Utility.GetTwoPathFromSpline(wallMaker.transform.position, ZZVRP_Tiles.CalcTilePosition(receivedTiles[i].x, receivedTiles[i].y), 0.3f);
			HOTween.To(wallMaker.transform, 0.5f, new TweenParms().Prop("position", new PlugVector3Path(path, PathType.Curved)).Delay(0.7f).Ease(EaseType.EaseOutQuad).OnComplete(() =>
			{
				ZZExt_Transform.FindChildWithName(wallMaker.transform, "Sprite - Wall").gameObject.SetActive(false);
				Destroy(wallMaker, 0.5f);
				if (isLast)
					_vrpTiles.ShowBlitzTileGroup(_parameter);
			}));
		}
	}

	/// <summary>
	/// Spawns the appear effect on the tile for 0.3s with the art hidden and the new type's idle
	/// clip already playing; the coroutine then brings the art back.
	/// </summary>
	public void ShowBlitTileAppear(ZZDP_Tile _dpTile)
	{
		GameObject prefab = Resources.Load<GameObject>("FX - Appear_N");
		GameObject effectObj = Instantiate(prefab) as GameObject;
		effectObj.transform.parent = transform;
		effectObj.transform.localPosition = Vector3.zero;
		guiObjects["Sprite - BG"].SetActive(false);
		Destroy(effectObj, 0.3f);

		if (spriteAnimators["Sprite - BG"].ContainAnimation("Tile" + _dpTile.Type.ToString("00") + "_Idle"))
		{
			spriteAnimators["Sprite - BG"].Play("Tile" + _dpTile.Type.ToString("00") + "_Idle");
		}

		StartCoroutine(ShowBlitTileAppearAnim());
	}

	/// <summary>
	/// Shows the art at scale zero after 0.4s and scales it up with an elastic ease 0.1s later.
	/// Only then is the collider re-enabled, so the tile ignores input for the whole appear.
	/// </summary>
	private IEnumerator ShowBlitTileAppearAnim()
	{
		yield return new WaitForSeconds(0.4f);
		guiObjects["Sprite - BG"].SetActive(true);
		sprites["Sprite - BG"].Alpha = 1f;
		sprites["Sprite - BG"].transform.localScale = Vector3.zero;
		yield return new WaitForSeconds(0.1f);
		ZZTweener.ScaleTo(sprites["Sprite - BG"].transform, 0.1f, Vector3.one, 0f, false, EaseType.EaseOutElastic, 0, LoopType.Yoyo);
		collider.enabled = true;
	}

	public void ShowActiveSkillAttackStance(ZZDP_Tile _dpTile)
	{
		StartCoroutine(ShowActiveSkillAttackStanceAnim(_dpTile));
	}

	/// <summary>
	/// Plays the change overlay and swaps the tile to its new blitz look 0.2s in, while the overlay
	/// covers the swap. The overlay is hidden once its clip stops, which is checked every frame.
	/// </summary>
	private IEnumerator ShowActiveSkillAttackStanceAnim(ZZDP_Tile _dpTile)
	{
		guiObjects["Sprite - Change"].SetActive(true);
		spriteAnimators["Sprite - Change"].Play("Tile_Change");
		yield return new WaitForSeconds(0.2f);
		ShowCreateTileBlitz(_dpTile);
		while (spriteAnimators["Sprite - Change"].IsPlaying())
		{
			yield return null;
		}
		guiObjects["Sprite - Change"].SetActive(false);
	}

	public void ShowActiveSkillTileAttackUp(ZZDP_Tile _dpTile)
	{
		StartCoroutine(ShowActiveSkillTileAttackUpAnim(_dpTile));
	}

	/// <summary>
	/// Does the same swap as the attack stance, then adds the attack-up badge and a flash sprite
	/// that yoyos its alpha every 0.5s. The yoyo runs until RemoveActiveSkillTileAttackUp kills it.
	/// </summary>
	private IEnumerator ShowActiveSkillTileAttackUpAnim(ZZDP_Tile _dpTile)
	{
		spriteAnimators["Sprite - Change"].Play("Tile_Change");
		guiObjects["Sprite - Change"].SetActive(true);
		yield return new WaitForSeconds(0.2f);
		ShowCreateTileBlitz(_dpTile);
		while (spriteAnimators["Sprite - Change"].IsPlaying())
		{
			yield return null;
		}

		guiObjects["Sprite - Change"].SetActive(false);
		guiObjects["Sprite - AttackUp"].SetActive(true);
		guiObjects["Sprite - FlashTile"].SetActive(true);
		HOTween.To(sprites["Sprite - FlashTile"], 0.5f, new TweenParms().Prop("Alpha", 0f).Loops(-1, LoopType.Yoyo));
	}

	/// <summary>
	/// The flash tween loops forever, so it is killed here before the badge and the flash are
	/// hidden.
	/// </summary>
	public void RemoveActiveSkillTileAttackUp()
	{
		HOTween.Kill(sprites["Sprite - FlashTile"]);
		guiObjects["Sprite - AttackUp"].SetActive(false);
		guiObjects["Sprite - FlashTile"].SetActive(false);
	}

	/// <summary>
	/// Spawns the holy sword effect on the enemy for one second, sized and raised by enemy size.
	/// Size 1 gets half scale and 70 up, size 2 gets 0.8 scale and 140 up, size 3 keeps its scale
	/// and goes 200 up, each 3 units back. The damage follows 0.5s later; damage and tileValue must
	/// be boxed ints.
	/// </summary>
	public void ShowActiveSkillHolySword(Hashtable _parameter)
	{
		GameObject prefab = Resources.Load<GameObject>("Effect - HolySword");
		GameObject effectObject = Instantiate(prefab) as GameObject;
		effectObject.transform.position = transform.position;
		Destroy(effectObject, 1f);

		ZZDP_TileEnemy dpEnemyTile = dpTile as ZZDP_TileEnemy;
		if (dpEnemyTile.EnemySize == 1)
		{
			effectObject.transform.localScale = Vector3.one * 0.5f;
			effectObject.transform.position += Vector3.up * 70f;
			effectObject.transform.position += Vector3.back * 3f;
		}
		else if (dpEnemyTile.EnemySize == 2)
		{
			effectObject.transform.localScale = Vector3.one * 0.8f;
			effectObject.transform.position += Vector3.up * 140f;
			effectObject.transform.position += Vector3.back * 3f;
		}
		else if (dpEnemyTile.EnemySize == 3)
		{
			effectObject.transform.position += Vector3.up * 200f;
			effectObject.transform.position += Vector3.back * 3f;
		}

		int damage = (int)_parameter["damage"];
		int hp = (int)_parameter["tileValue"];
		StartCoroutine(ShowActiveSkillHolySword(damage, hp));
	}

	/// <summary>
	/// Delays the damage display so that it lands with the sword effect; no critical or skill flags
	/// are passed.
	/// </summary>
	private IEnumerator ShowActiveSkillHolySword(int _damage, int _hp)
	{
		yield return new WaitForSeconds(0.5f);
        ShowDamagedMonsterTile(_damage, _hp);
	}

	public void ShowBlitzBossAppear(ZZDP_TileEnemy _dpTile)
	{
		StartCoroutine(ShowBlitzBossAppearAnim(_dpTile));
	}

	/// <summary>
	/// Starts the boss skeleton fully transparent via SkeletonColor and tweens Alpha to 1 over a
	/// second. It then tweens the colour to white over 0.5s.
	/// </summary>
	private IEnumerator ShowBlitzBossAppearAnim(ZZDP_TileEnemy _dpTile)
	{
		skelAnimators["Sprite - BG"].SkeletonColor = Color.clear;
		HOTween.To(skelAnimators["Sprite - BG"], 1f, new TweenParms().Prop("Alpha", 1f));
		yield return new WaitForSeconds(1f);
		HOTween.To(skelAnimators["Sprite - BG"], 0.5f, new TweenParms().Prop("SkeletonColor", Color.white));
	}

	/// <summary>
	/// Wrong-selection feedback: a shake, a particle effect and a flash.
	/// </summary>
	public void ShowShakeTile()
	{
		iTween.ShakePosition(guiObjects["Sprite - BG"], new Vector3(20f, 20f, 0f), 0.2f);
		guiObjects["Sprite - FlashTile"].SetActive(true);
		guiObjects["Effect_WrongSelect"].SetActive(true);
		guiObjects["Effect_WrongSelect"].particleSystem.Play();
		FlashTile();
	}

	/// <summary>
	/// Flash shared by the shuffle and wrong-selection paths. Unlike the select flash, it leaves
	/// the sprite active, and when it finishes it recentres the background, undoing any shake
	/// offset.
	/// </summary>
	private void FlashTile()
	{
		sprites["Sprite - FlashTile"].Color = Color.white;
		sprites["Sprite - FlashTile"].transform.parent = guiObjects["Sprite - BG"].transform;
		sprites["Sprite - FlashTile"].transform.localPosition = new Vector3(0f, 0f, -0.3f);
		Tweener twn01 = HOTween.To(sprites["Sprite - FlashTile"], 0.1f, new TweenParms().Prop("Alpha", 0.5f));
		Tweener twn02 = HOTween.To(sprites["Sprite - FlashTile"], 0.3f, new TweenParms().Prop("Alpha", 0f));
		Sequence seq = new Sequence();
		seq.Append(twn01);
		seq.Append(twn02);
		seq.AppendCallback(delegate
		{
			sprites["Sprite - FlashTile"].transform.parent = transform;
			sprites["Sprite - FlashTile"].Color = Color.white;
			guiObjects["Sprite - BG"].transform.localPosition = Vector3.zero;
		});
		seq.Play();
	}

	public void ShowEnemyEvade()
	{
		StartCoroutine(ShowEnemyEvadeAnim());
	}

	/// <summary>
	/// Plays evade if the skeleton has that clip and hops the art 20 units left and back within
	/// 0.2s. After 0.5s it resumes idle without resetting.
	/// </summary>
	private IEnumerator ShowEnemyEvadeAnim()
	{
		if (skelAnimators["Sprite - BG"].ContainAnimation("evade"))
		{
			skelAnimators["Sprite - BG"].Play("evade", false, 1f);
		}
		Tweener twn01 = HOTween.To(skelAnimators["Sprite - BG"].transform, 0.1f, new TweenParms().Prop("localPosition", new Vector3(-20f, 0f, 0f)));
		Tweener twn02 = HOTween.To(skelAnimators["Sprite - BG"].transform, 0.1f, new TweenParms().Prop("localPosition", Vector3.zero));
		Sequence seq = new Sequence();
		seq.Append(twn01);
		seq.Append(twn02);
		seq.Play();
		yield return new WaitForSeconds(0.5f);
		if (skelAnimators["Sprite - BG"].ContainAnimation("idle"))
		{
			skelAnimators["Sprite - BG"].PlayWithoutReset("idle", true, 1f);
		}
	}

	public void HideTargetRing(Hashtable _parameter)
	{
		StartCoroutine(HideTargetRingAnim(_parameter));
	}

	/// <summary>
	/// Squeezes the attack ring to half over 0.2s, springs it back, then frees every ring. Each
	/// root leaves the spinning panel for the tile, turns non-kinematic and gets a random impulse
	/// (50 to 500 along its up, 50 to 100 along its right) plus a spin. It is destroyed after 0.5s.
	/// Clearing the list keeps later ring rebuilds away from the destroyed roots.
	/// </summary>
	private IEnumerator HideTargetRingAnim(Hashtable _parameter)
	{
		HOTween.To(guiObjects["Sprite - AttrBack"].transform, 0.2f, "localScale", Vector3.one * 0.5f, false, EaseType.EaseInQuad, 0f);
		yield return new WaitForSeconds(0.2f);
		HOTween.To(guiObjects["Sprite - AttrBack"].transform, 0.1f, "localScale", Vector3.one, false, EaseType.EaseOutElastic, 0f);
		int index = 0;
		while (index < targetRingObjects.Count)
		{
			ZZGUIModifierSprite targetRing = targetRingObjects[index];
			targetRing.transform.parent.parent = transform;
			Vector3 forceUp = targetRing.transform.parent.up * UnityEngine.Random.Range(50f, 500f);
			Vector3 forceRight = targetRing.transform.parent.right * UnityEngine.Random.Range(50f, 100f);
			targetRing.transform.parent.rigidbody.isKinematic = false;
			targetRing.transform.parent.rigidbody.AddForce(forceUp + forceRight, ForceMode.Impulse);
			targetRing.transform.parent.rigidbody.AddTorque(new Vector3(0f, 0f, 30f), ForceMode.Impulse);
			Destroy(targetRing.transform.parent.gameObject, 0.5f);
			index++;
		}
		targetRingObjects.Clear();
	}

	/// <summary>
	/// Fever mode swaps the attack ring and every current target ring to red sprites.
	/// CreateMonsterTargetRing and ShowEenemyTile call this, so rings created during fever match.
	/// </summary>
	public void ShowBlitzFeverModeRing(Hashtable _parameter)
	{
		sprites["Sprite - AttrBack"].SpriteName = "FX_Ring_R_Magic";
		targetRingObjects.ForEach(delegate(ZZGUIModifierSprite item)
		{
			item.SpriteName = "FX_TargetRing_Dagger_Red";
		});
	}

	/// <summary>
	/// Restores the normal ring sprites for the attack ring and every current target ring.
	/// </summary>
	public void HideBlitzFeverModeRing(Hashtable _parameter)
	{
		sprites["Sprite - AttrBack"].SpriteName = "FX_Ring_B_Magic";
		targetRingObjects.ForEach(delegate(ZZGUIModifierSprite item)
		{
			item.SpriteName = "FX_TargetRing_Dagger_Mint_L";
		});
	}

	public void ShowOverKill(Hashtable _parameter)
	{
		StartCoroutine(ShowOverKillFlash(_parameter));
		StartCoroutine(ShowOverKillSword());
	}

	/// <summary>
	/// isHorizontal must be a boxed bool; it picks the horizontal or the vertical wave clip on the
	/// screen flash skeleton.
	/// </summary>
	private IEnumerator ShowOverKillFlash(Hashtable _parameter)
	{
		yield return new WaitForSeconds(0f);
		guiObjects["Skel - OverKillScreenFlash"].SetActive(true);
		skelAnimators["Skel - OverKillScreenFlash"].SetSkeletonAsset("FX_Overkill_ScreenFlash");
		if ((bool)_parameter["isHorizontal"])
		{
			skelAnimators["Skel - OverKillScreenFlash"].PlayWithoutReset("Wave Horizonal", false, 1f);
		}
		else
		{
			skelAnimators["Skel - OverKillScreenFlash"].PlayWithoutReset("Wave Vertical", false, 1f);
		}
	}

	/// <summary>
	/// The loop runs once, with i = 0, so a single sword effect spawns on the tile at a random
	/// rotation between 0 and 90 degrees.
	/// </summary>
	private IEnumerator ShowOverKillSword()
	{
		float randnum = UnityEngine.Random.Range(0f, 90f);
		for (int i = 0; i < 1; i++)
		{
			GameObject effectPrefab = Resources.Load<GameObject>("FX - OverKillSword");
			GameObject effect = Instantiate(effectPrefab) as GameObject;
			effect.transform.parent = transform;
			effect.transform.position = transform.position;
			effect.transform.localRotation = Quaternion.Euler(0f, 0f, i * 120 + randnum);
			float delay = UnityEngine.Random.Range(0.05f, 0.1f);
			yield return new WaitForSeconds(delay);
		}
	}

	/// <summary>
	/// Stops the attack ring's animation and lets it coast a relative 50 degrees over 1.5s with a
	/// strong ease-out, then flings off the target rings.
	/// </summary>
	public void ShowStopMonsterAttackRing(Hashtable _parameter)
	{
		guiObjects["Sprite - AttrBack"].animation.Stop();
		HOTween.To(guiObjects["Sprite - AttrBack"].transform, 1.5f, new TweenParms().Prop("rotation", new Vector3(0f, 0f, 50f), true).Ease(EaseType.EaseOutQuint));
		HideTargetRing(null);
	}
}
