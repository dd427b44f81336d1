// Stand-in for FMOD.Studio.EventInstance: an event of the sound device; it holds its path, volume and pitch, and is listed as playing from start to stop.
namespace FMOD.Studio
{
	public class EventInstance
	{
		public readonly string path;
		public float volume = 1f;
		public float pitch = 1f;

		internal EventInstance(string _path) { path = _path; }

		public void setVolume(float _volume) { volume = _volume; }
		public void setPitch(float _pitch) { pitch = _pitch; }
		public void start() { if (!FMOD_StudioSystem.instance.playing.Contains(this)) FMOD_StudioSystem.instance.playing.Add(this); }
		public void stop(STOP_MODE _mode) { FMOD_StudioSystem.instance.playing.Remove(this); }
		public void release() {}
	}
}
