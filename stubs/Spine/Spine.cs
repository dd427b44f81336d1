// Stand-in for the Spine runtime (spine-unity): a skeleton renderer that holds its colour, track and time scale and draws nothing.
using UnityEngine;

public class SkeletonDataAsset : Object {}

public class SkeletonAnimation : MonoBehaviour
{
	public Spine.Skeleton skeleton = new Spine.Skeleton();
	public Spine.AnimationState state = new Spine.AnimationState();
	public SkeletonDataAsset skeletonDataAsset;
	public float timeScale = 1f;

	public string AnimationName { get { Spine.TrackEntry entry = state.GetCurrent(0); return entry == null ? null : entry.animationName; } }

	public void Reset() { state = new Spine.AnimationState(); }
}

namespace Spine
{
	public class Skeleton
	{
		public float R = 1f, G = 1f, B = 1f, A = 1f;

		public Bone FindBone(string _boneName) { return null; }
	}

	public class Bone
	{
		public float X, Y, WorldScaleX, WorldScaleY, WorldRotation;
	}

	public class TrackEntry
	{
		internal string animationName;
		public float LastTime, EndTime;
	}

	public class AnimationState
	{
		public AnimationStateData Data = new AnimationStateData();
		TrackEntry current;

		public TrackEntry GetCurrent(int _trackIndex) { return current; }
		public void SetAnimation(int _trackIndex, string _animationName, bool _loop) { current = new TrackEntry { animationName = _animationName }; }
		public void AddAnimation(int _trackIndex, string _animationName, bool _loop, float _delay) { if (current == null) SetAnimation(_trackIndex, _animationName, _loop); }
	}

	public class AnimationStateData
	{
		public SkeletonData skeletonData = new SkeletonData();
	}

	public class SkeletonData
	{
		public Animation FindAnimation(string _animationName) { return new Animation(); }
	}

	public class Animation {}
}
