// Stand-in for UnityEngine.AudioSource: a sound device that plays nothing; it holds the clip and settings it is given and whether it plays.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip _clip, float _volumeScale) {}
	}
}
