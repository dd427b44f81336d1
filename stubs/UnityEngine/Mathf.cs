// Stand-in for UnityEngine.Mathf and UnityEngine.Random: math computed for real.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public static float Abs(float _f) { return Math.Abs(_f); }
		public static int Abs(int _i) { return Math.Abs(_i); }
		public static float Min(float _a, float _b) { return Math.Min(_a, _b); }
		public static int Min(int _a, int _b) { return Math.Min(_a, _b); }
		public static float Max(float _a, float _b) { return Math.Max(_a, _b); }
		public static int Max(int _a, int _b) { return Math.Max(_a, _b); }
		public static int CeilToInt(float _f) { return (int)Math.Ceiling(_f); }
		public static int FloorToInt(float _f) { return (int)Math.Floor(_f); }
		public static float Pow(float _f, float _p) { return (float)Math.Pow(_f, _p); }
		public static float Clamp(float _value, float _min, float _max) { return _value < _min ? _min : _value > _max ? _max : _value; }
		public static int Clamp(int _value, int _min, int _max) { return _value < _min ? _min : _value > _max ? _max : _value; }
		public static float Clamp01(float _value) { return Clamp(_value, 0f, 1f); }
	}

	public static class Random
	{
		static readonly System.Random generator = new System.Random();

		/// <summary>An int from _min (inclusive) to _max (exclusive), as Unity's int overload.</summary>
		public static int Range(int _min, int _max) { return _max <= _min ? _min : generator.Next(_min, _max); }
		/// <summary>A float from _min to _max, both inclusive, as Unity's float overload.</summary>
		public static float Range(float _min, float _max) { return _min + (float)generator.NextDouble() * (_max - _min); }
	}
}
