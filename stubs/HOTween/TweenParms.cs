// Stand-in for HOTween's parameters, eases, loops, callbacks and path plugin (Holoville.HOTween v1), as the game sets them.
using System;
using System.Collections.Generic;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween
{
	public enum EaseType { Linear, EaseInQuad, EaseOutQuad, EaseInOutQuad, EaseInCubic, EaseOutCubic, EaseOutQuart, EaseOutQuint, EaseInCirc, EaseOutCirc, EaseInOutBack, EaseInElastic, EaseOutElastic }
	public enum LoopType { Restart, Yoyo }
	public enum PathType { Curved }

	public class TweenEvent
	{
		public object[] parms { get; internal set; }
	}

	public class TweenParms
	{
		internal struct Property
		{
			public string name;
			public object value;
			public bool isRelative;
		}

		internal readonly List<Property> properties = new List<Property>();
		internal EaseType easeType = EaseType.EaseOutQuad;
		internal float delay;
		internal int loops = 1;
		internal LoopType loopType;
		internal bool isFrom;
		internal float amplitude;
		internal float period;
		internal TweenDelegate.TweenCallback onStart;
		internal TweenDelegate.TweenCallback onUpdate;
		internal Action<Tweener> onComplete;

		public TweenParms Prop(string _propName, object _endValue, bool _isRelative = false)
		{
			properties.Add(new Property { name = _propName, value = _endValue, isRelative = _isRelative });
			return this;
		}

		public TweenParms Ease(EaseType _easeType) { easeType = _easeType; return this; }
		public TweenParms Delay(float _delay) { delay = _delay; return this; }

		public TweenParms Loops(int _loops, LoopType _loopType = LoopType.Restart)
		{
			loops = _loops;
			loopType = _loopType;
			return this;
		}

		public TweenParms OnStart(TweenDelegate.TweenCallback _callback) { onStart = _callback; return this; }
		public TweenParms OnUpdate(TweenDelegate.TweenCallback _callback) { onUpdate = _callback; return this; }
		public TweenParms OnComplete(TweenDelegate.TweenCallback _callback) { onComplete = _t => _callback(); return this; }

		public TweenParms OnComplete(TweenDelegate.TweenCallbackWParms _callback, params object[] _parms)
		{
			onComplete = _t => _callback(new TweenEvent { parms = _parms });
			return this;
		}

		public TweenParms OnComplete(GameObject _target, string _methodName)
		{
			onComplete = _t => _target.SendMessage(_methodName);
			return this;
		}
	}
}

namespace Holoville.HOTween.Core
{
	public class TweenDelegate
	{
		public delegate void TweenCallback();
		public delegate void TweenCallbackWParms(TweenEvent _callbackData);
	}
}

namespace Holoville.HOTween.Plugins
{
	// A path through the points, curved (Catmull-Rom) between them.
	public class PlugVector3Path
	{
		readonly Vector3[] path;

		public PlugVector3Path(Vector3[] _path, PathType _pathType) { path = _path; }

		internal Vector3 At(float _t)
		{
			int last = path.Length - 1;
			float s = Mathf.Clamp(_t, 0f, 1f) * last;
			int i = Math.Min((int)s, last - 1);
			float u = s - i;
			Vector3 p0 = path[Math.Max(i - 1, 0)], p1 = path[i], p2 = path[i + 1], p3 = path[Math.Min(i + 2, last)];
			return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u * u + (3f * p1 - p0 - 3f * p2 + p3) * u * u * u);
		}
	}
}
