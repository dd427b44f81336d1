// Stand-in for UnityEngine.Input: the device's touches this frame (none unless given).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		public static List<Touch> touches = new List<Touch>();

		public static int touchCount { get { return touches.Count; } }

		public static Touch GetTouch(int _index) { return touches[_index]; }
	}

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public enum TouchPhase
	{
		Began, Moved, Stationary, Ended, Canceled
	}
}
