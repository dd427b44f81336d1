// Stand-in for FMOD Studio's Unity integration (FMOD_StudioSystem): a sound device that plays nothing; it keeps the events that play.
using System.Collections.Generic;
using UnityEngine;

public class FMOD_StudioSystem
{
	public static readonly FMOD_StudioSystem instance = new FMOD_StudioSystem();
	public readonly List<FMOD.Studio.EventInstance> playing = new List<FMOD.Studio.EventInstance>();

	public FMOD.Studio.EventInstance GetEvent(string _path) { return new FMOD.Studio.EventInstance(_path); }
	public void PlayOneShot(string _path, Vector3 _position, float _volume) {}
}
