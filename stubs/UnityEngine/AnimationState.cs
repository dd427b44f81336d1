// Stand-in for UnityEngine.AnimationState: the play values of one clip, held as set.
namespace UnityEngine
{
	public class AnimationState
	{
		public float normalizedTime { get; set; }
		public float speed { get; set; } = 1f;
		public float normalizedSpeed { get; set; }
	}
}
