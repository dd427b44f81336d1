// Stand-in for UnityEngine.Animation (legacy): holds a state per clip name; it plays nothing, so no clip is ever still playing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public bool isPlaying { get { return false; } }

		public AnimationState this[string _name]
		{
			get
			{
				if (!states.TryGetValue(_name, out AnimationState state)) states[_name] = state = new AnimationState();
				return state;
			}
		}

		public bool Play() { return true; }
		public bool Play(string _name) { return this[_name] != null; }
		public void Stop() {}
		public void AddClip(AnimationClip _clip, string _name) { states[_name] = new AnimationState(); }
	}
}
