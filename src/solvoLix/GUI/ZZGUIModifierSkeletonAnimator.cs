using UnityEngine;

namespace solvoLix.GUI
{
	// 스켈레톤 애니메이터: 애니메이션 이름과 재생 상태를 가진다.
	// 길이를 모르는 한 번 재생은 곧 끝나고, 반복 재생은 멈출 때까지 재생 중이다.
	public class ZZGUIModifierSkeletonAnimator : MonoBehaviour
	{
		string animationName;
		bool isLoop;
		bool isPaused;

		public virtual string AnimationName { get { return animationName; } }
		public virtual Color SkeletonColor { get; set; } = Color.white;
		public virtual float NormalizeTime { get { return IsPlaying() ? 0f : 1f; } }
		public virtual float Duration { get { return 0f; } }

		public virtual float Alpha
		{
			get { return SkeletonColor.a; }
			set { SkeletonColor = new Color(SkeletonColor.r, SkeletonColor.g, SkeletonColor.b, value); }
		}

		public virtual void Play(string _name, bool _isLoop = false, float _timeScale = 1.0f)
		{
			animationName = _name;
			isLoop = _isLoop;
			isPaused = false;
		}

		public virtual void PlayWithoutReset(string _name, bool _isLoop = false, float _timeScale = 1.0f) { Play(_name, _isLoop, _timeScale); }

		public virtual void PlayQueue(string _name, bool _isLoop = false, float _timeScale = 1.0f)
		{
			if (!IsPlaying()) Play(_name, _isLoop, _timeScale);
		}

		public virtual void Stop() { isLoop = false; }
		public virtual void Pause() { isPaused = true; }
		public virtual void Resume() { isPaused = false; }
		public virtual void SetSkeletonAsset(string _name) {}
		public virtual void SetSkeletonAsset(object _obj) {}
		public virtual bool IsPlaying() { return isLoop && !isPaused; }
		public virtual void AttachBone(string _boneName, Transform _attachObj, bool _ignorePosition = false, bool _ignoreRotation = false, bool _ignoreScale = false) {}
		public virtual bool ContainAnimation(string _name) { return true; }
	}
}
