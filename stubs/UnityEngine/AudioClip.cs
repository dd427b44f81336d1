// Stand-in for UnityEngine.AudioClip: a sound by name, with no samples (Resources.Load gives a blank one for any sound name).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		internal AudioClip() {}
	}
}
