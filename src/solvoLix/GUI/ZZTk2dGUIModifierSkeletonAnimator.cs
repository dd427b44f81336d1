/*
 * Adapts a Spine SkeletonAnimation on the same GameObject to the ZZGUIModifierSkeletonAnimator
 * members. Every member first calls GetGUIComponent, which finds and caches that component. The
 * members then read or drive track 0 of its animation state, or the skeleton's tint. Pause and
 * Stop save the time scale before zeroing it, and Resume puts the saved value back. AttachBone
 * starts a coroutine that copies a bone's position, scale and rotation onto another Transform once
 * per frame.
 */
using UnityEngine;
using System.Collections;
using Spine;

// tk2d Skeleton Animation 制御クラス.
namespace solvoLix.GUI
{
	[AddComponentMenu("solvoLix Framework/GUI/Modifier/tk2d Skeleton Animator Modifier")]
	public class ZZTk2dGUIModifierSkeletonAnimator : ZZGUIModifierSkeletonAnimator {
		protected SkeletonAnimation animator;
		/// <summary>
		/// Time scale saved by Stop or Pause for Resume; it starts at 1.0, so a Resume with no
		/// earlier pause runs at normal speed.
		/// </summary>
		protected float currentTimeScale = 1.0f;

		//
		// properties.
		//
		public override string AnimationName {
			get {
				this.GetGUIComponent();
				return this.animator.AnimationName;
			}
		}

		public override Color SkeletonColor {
			get {
				this.GetGUIComponent();
				// Spine keeps the tint as four separate floats, so this builds a new Color;
				// changing the returned value alters nothing until it is assigned back.
				Color color = new Color(this.animator.skeleton.R, this.animator.skeleton.G, this.animator.skeleton.B, this.animator.skeleton.A);
				return color;
			}
			set {
				this.GetGUIComponent();
				this.animator.skeleton.R = value.r;
				this.animator.skeleton.G = value.g;
				this.animator.skeleton.B = value.b;
				this.animator.skeleton.A = value.a;
			}
		}

		public override float Alpha {
			get {
				this.GetGUIComponent();
				return this.animator.skeleton.A;
			}
			set {
				this.GetGUIComponent();
				this.animator.skeleton.A = value;
			}
		}

		public override float NormalizeTime {
			get {
				this.GetGUIComponent();
				TrackEntry entry = this.animator.state.GetCurrent(0);
				if (entry == null) { return 0.0f; }
				// Progress on track 0, e.g. 0.5 s into a 2 s animation gives 0.25.
				return (entry.LastTime / entry.EndTime);
			}
		}

		public override float Duration {
			get {
				this.GetGUIComponent();
				TrackEntry entry = this.animator.state.GetCurrent(0);
				if (entry == null) { return 0.0f; }
				return (entry.EndTime);
			}
		}

		//
		// public.
		//
		public override void Play(string _name, bool _isLoop = false, float _timeScale = 1.0f) {
			this.GetGUIComponent();
			this.animator.timeScale = _timeScale;
			// SetAnimation replaces the entry on track 0 at once; the time scale is set on the
			// whole component, not only on this animation.
			this.animator.state.SetAnimation(0, _name, _isLoop);
		}

		public override void PlayWithoutReset(string _name, bool _isLoop = false, float _timeScale = 1.0f) {
			this.GetGUIComponent();
			this.animator.timeScale = _timeScale;
			// Same calls as Play, so track 0 is replaced here as well.
			this.animator.state.SetAnimation(0, _name, _isLoop);
		}

		public override void PlayQueue(string _name, bool _isLoop = false, float _timeScale = 1.0f) {
			// Nothing is queued while this GameObject is itself inactive; the queued entry follows
			// the current track 0 entry with zero delay.
			if (this.gameObject.activeSelf == false) { return; }
			this.GetGUIComponent();
			this.animator.timeScale = _timeScale;
			this.animator.state.AddAnimation(0, _name, _isLoop, 0.0f);
		}

		public override void Stop() {
			this.GetGUIComponent();
			this.currentTimeScale = this.animator.timeScale;
			this.animator.timeScale = 0.0f;
		}

		public override void Pause() {
			this.GetGUIComponent();
			this.currentTimeScale = this.animator.timeScale;
			this.animator.timeScale = 0.0f;
		}

		public override void Resume() {
			this.GetGUIComponent();
			this.animator.timeScale = currentTimeScale;
		}

		public override void SetSkeletonAsset(string _name) {
			this.GetGUIComponent();
			var skeletonDataAsset = Resources.Load<SkeletonDataAsset>(_name);
			this.animator.skeletonDataAsset = skeletonDataAsset;
			// Reset rebuilds from the assigned asset, which is null when the load finds nothing or
			// the object is not a SkeletonDataAsset.
			this.animator.Reset();
		}

		public override void SetSkeletonAsset(object _obj) {
			this.GetGUIComponent();
			SkeletonDataAsset skeletonDataAsset = _obj as SkeletonDataAsset;
			this.animator.skeletonDataAsset = skeletonDataAsset;
			this.animator.Reset();
		}

		public override bool IsPlaying() {
			this.GetGUIComponent();
			TrackEntry entry = this.animator.state.GetCurrent(0);
			if (entry == null) { return false; }
			return (entry.LastTime < entry.EndTime);
		}


		public override void AttachBone(string _boneName, Transform _attachObj, bool _ignorePosition = false, bool _ignoreRotation = false, bool _ignoreScale = false) {
			GetGUIComponent();

			if (_attachObj == null) { return; }
			var bone = this.animator.skeleton.FindBone(_boneName);
			if (bone == null) { return; }
			// Each call starts its own coroutine, which runs until _attachObj is destroyed.
			StartCoroutine(this.UpdateAttachBone(bone, _attachObj, _ignorePosition, _ignoreRotation, _ignoreScale));
		}

		public override bool  ContainAnimation(string _name) {
			this.GetGUIComponent();
			if (this.animator.state.Data.skeletonData.FindAnimation(_name) != null) {
				return true;
			}
			return false;
		}

		// AttachBoneコルーチン.
		private IEnumerator UpdateAttachBone(Bone _bone, Transform _attachObj, bool _ignorePosition = false, bool _ignoreRotation = false, bool _ignoreScale = false) {
			// The starting local position and scale are captured once and added as offsets every
			// frame.
			Vector3 position = _attachObj.localPosition;
			Vector3 scale = _attachObj.localScale;
			Vector3 currentPosition = Vector3.zero;
			Vector3 currentScale = new Vector3(0.0f, 0.0f, 1.0f);

			while (_attachObj != null) {
				// Bone X is scaled by this object's local scale plus the offset, e.g. bone X 2,
				// scale 0.5 and offset 1 give x 2.
				currentPosition.x = _bone.X * base.transform.localScale.x + position.x;
				currentPosition.y = _bone.Y * base.transform.localScale.y + position.y;
				// Adds the bone's world scale to the original scale, e.g. 1 + 1 gives 2; z stays
				// 1.
				currentScale.x = _bone.WorldScaleX + scale.x;
				currentScale.y = _bone.WorldScaleY + scale.y;
				if (_ignorePosition == false) {
					_attachObj.localPosition = currentPosition;
				}
				if (_ignoreScale == false) {
					_attachObj.localScale = currentScale;
				}
				if (_ignoreRotation == false) {
					// Sets world rotation, not local, about z from the bone's world rotation.
					_attachObj.rotation = Quaternion.Euler(0.0f, 0.0f, _bone.WorldRotation);
				}
				yield return new WaitForEndOfFrame();
			}
			yield break;
		}

		/// <summary>
		/// While the component is missing, each call searches again and logs an error, and animator
		/// stays null for the caller.
		/// </summary>
		protected virtual void GetGUIComponent() {
			if (this.animator == null) {
				this.animator = GetComponent<SkeletonAnimation>();
				if (this.animator == null) {
					Debug.LogError("has not SkeletonAnimation.");
				}
			}
		}
	}
}
