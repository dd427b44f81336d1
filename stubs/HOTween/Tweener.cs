// Stand-in for HOTween's tweens (Holoville.HOTween v1): a Tweener changes its target's named fields or properties over game time,
// with its ease, delay, loops and callbacks; a Sequence plays its parts one after the other.
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using UnityEngine;

namespace Holoville.HOTween
{
	public abstract class ABSTweenComponent
	{
		internal bool paused;
		internal bool killed;

		public void Play()
		{
			paused = false;
			HOTween.Add(this);
		}

		public void Pause() { paused = true; }
		public void Kill() { killed = true; }

		// Moves on by _delta seconds; true when it has ended.
		internal bool Advance(float _delta) { return killed || !paused && Step(_delta); }
		internal abstract bool Step(float _delta);
		internal abstract void Restart();
	}

	public class Tweener : ABSTweenComponent
	{
		internal readonly object target;
		readonly float duration;
		readonly TweenParms parms;
		readonly List<float[]> starts = new List<float[]>();
		float elapsed;
		bool started;

		internal Tweener(object _target, float _duration, TweenParms _parms)
		{
			target = _target;
			duration = _duration;
			parms = _parms;
		}

		internal override void Restart()
		{
			elapsed = 0f;
			if (started) Apply(0f);
			paused = false;
		}

		internal override bool Step(float _delta)
		{
			if (target is UnityEngine.Object o && o == null) return true;
			elapsed += _delta;
			float time = elapsed - parms.delay;
			if (time < 0f) return false;
			if (!started)
			{
				started = true;
				foreach (TweenParms.Property p in parms.properties) starts.Add(Components(Get(p.name)));
				parms.onStart?.Invoke();
			}
			int loop = duration > 0f ? (int)(time / duration) : int.MaxValue;
			bool done = parms.loops >= 0 && loop >= Math.Max(parms.loops, 1);
			if (done) loop = Math.Max(parms.loops, 1) - 1;
			float position = done ? 1f : time / duration - loop;
			if (parms.loopType == LoopType.Yoyo && loop % 2 == 1) position = 1f - position;
			Apply(position);
			parms.onUpdate?.Invoke();
			if (done) parms.onComplete?.Invoke(this);
			return done;
		}

		void Apply(float _position)
		{
			float eased = Ease(parms.easeType, _position);
			for (int i = 0; i < parms.properties.Count; i++)
			{
				TweenParms.Property p = parms.properties[i];
				Type type = Get(p.name).GetType();
				if (p.value is PlugVector3Path path)
				{
					Set(p.name, path.At(eased));
					continue;
				}
				float[] start = starts[i];
				float[] end = Components(p.value is Vector3 v && type == typeof(Quaternion) ? Quaternion.Euler(v) : p.value);
				float[] now = new float[start.Length];
				for (int c = 0; c < now.Length; c++)
				{
					if (p.isRelative) end[c] += start[c];
					float from = parms.isFrom ? end[c] : start[c], to = parms.isFrom ? start[c] : end[c];
					now[c] = from + (to - from) * eased;
				}
				Set(p.name, Compose(type, now));
			}
		}

		float Ease(EaseType _ease, float _t)
		{
			const float back = 1.70158f * 1.525f;
			float a = parms.amplitude > 1f ? parms.amplitude : 1f;
			float period = parms.period > 0f ? parms.period : 0.3f;
			float s = period / (2f * (float)Math.PI) * (float)Math.Asin(1f / a);
			switch (_ease)
			{
				case EaseType.EaseInQuad: return _t * _t;
				case EaseType.EaseOutQuad: return _t * (2f - _t);
				case EaseType.EaseInOutQuad: return _t < 0.5f ? 2f * _t * _t : 1f - 2f * (1f - _t) * (1f - _t);
				case EaseType.EaseInCubic: return _t * _t * _t;
				case EaseType.EaseOutCubic: return 1f - Mathf.Pow(1f - _t, 3f);
				case EaseType.EaseOutQuart: return 1f - Mathf.Pow(1f - _t, 4f);
				case EaseType.EaseOutQuint: return 1f - Mathf.Pow(1f - _t, 5f);
				case EaseType.EaseInCirc: return 1f - (float)Math.Sqrt(1f - _t * _t);
				case EaseType.EaseOutCirc: return (float)Math.Sqrt(1f - (1f - _t) * (1f - _t));
				case EaseType.EaseInOutBack:
					return _t < 0.5f ? 2f * _t * _t * ((back + 1f) * 2f * _t - back) : 1f + 2f * (_t - 1f) * (_t - 1f) * ((back + 1f) * 2f * (_t - 1f) + back);
				case EaseType.EaseInElastic:
					return _t <= 0f || _t >= 1f ? _t : -a * Mathf.Pow(2f, 10f * (_t - 1f)) * (float)Math.Sin((_t - 1f - s) * 2f * Math.PI / period);
				case EaseType.EaseOutElastic:
					return _t <= 0f || _t >= 1f ? _t : a * Mathf.Pow(2f, -10f * _t) * (float)Math.Sin((_t - s) * 2f * Math.PI / period) + 1f;
				default: return _t;
			}
		}

		MemberInfo Member(string _name)
		{
			Type type = target.GetType();
			return (MemberInfo)type.GetProperty(_name) ?? type.GetField(_name);
		}

		object Get(string _name)
		{
			MemberInfo m = Member(_name);
			return m is PropertyInfo p ? p.GetValue(target) : ((FieldInfo)m).GetValue(target);
		}

		void Set(string _name, object _value)
		{
			MemberInfo m = Member(_name);
			if (m is PropertyInfo p) p.SetValue(target, _value);
			else ((FieldInfo)m).SetValue(target, _value);
		}

		static float[] Components(object _value)
		{
			switch (_value)
			{
				case Vector3 v: return new[] { v.x, v.y, v.z };
				case Quaternion q: return Components(q.eulerAngles);
				case Color c: return new[] { c.r, c.g, c.b, c.a };
				case PlugVector3Path _: return new float[0];
				default: return new[] { Convert.ToSingle(_value) };
			}
		}

		static object Compose(Type _type, float[] _c)
		{
			if (_type == typeof(Vector3)) return new Vector3(_c[0], _c[1], _c[2]);
			if (_type == typeof(Quaternion)) return Quaternion.Euler(_c[0], _c[1], _c[2]);
			if (_type == typeof(Color)) return new Color(_c[0], _c[1], _c[2], _c[3]);
			if (_type == typeof(int)) return (int)Math.Round(_c[0]);
			return _c[0];
		}
	}

	public class Sequence : ABSTweenComponent
	{
		readonly List<object> parts = new List<object>();
		float wait;

		public Sequence() { paused = true; }

		public void Append(Tweener _tweener)
		{
			HOTween.tweens.Remove(_tweener);
			parts.Add(_tweener);
		}

		public void AppendInterval(float _interval) { parts.Add(_interval); }

		public void AppendCallback(TweenDelegate.TweenCallback _callback) { parts.Add(_callback); }

		internal override bool Step(float _delta)
		{
			while (parts.Count > 0)
			{
				object part = parts[0];
				if (part is Tweener t && !t.Advance(_delta)) return false;
				if (part is float interval && (wait += _delta) < interval) return false;
				wait = 0f;
				_delta = 0f;
				parts.RemoveAt(0);
				(part as TweenDelegate.TweenCallback)?.Invoke();
			}
			return true;
		}

		internal override void Restart() {}
	}
}
