// Stand-in for UnityEngine.ParticleSystem: holds its play state and start colour, emits nothing.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Clear() {}
	}
}
