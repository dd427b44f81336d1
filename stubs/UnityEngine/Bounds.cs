// Stand-in for UnityEngine.Bounds: an axis-aligned box, overlap computed for real.
using System;

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center;
		public Vector3 size;

		public Bounds(Vector3 _center, Vector3 _size) { center = _center; size = _size; }

		public bool Intersects(Bounds _other)
		{
			Vector3 d = center - _other.center, s = (size + _other.size) * 0.5f;
			return Math.Abs(d.x) <= s.x && Math.Abs(d.y) <= s.y && Math.Abs(d.z) <= s.z;
		}
	}
}
