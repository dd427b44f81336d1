// Stand-in for HOTween (Holoville.HOTween v1): tweens kept in a list and advanced in game time by a hidden object's Update.
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween
{
	public static class HOTween
	{
		internal static readonly List<ABSTweenComponent> tweens = new List<ABSTweenComponent>();
		static GameObject runner;

		class Runner : MonoBehaviour
		{
			void Update()
			{
				foreach (ABSTweenComponent tween in tweens.ToArray())
					if (tween.Advance(Time.deltaTime)) tweens.Remove(tween);
			}
		}

		internal static void Add(ABSTweenComponent _tween)
		{
			if (runner == null)
			{
				tweens.Clear();
				runner = new GameObject("HOTween");
				runner.AddComponent<Runner>();
				Object.DontDestroyOnLoad(runner);
			}
			if (!tweens.Contains(_tween)) tweens.Add(_tween);
		}

		public static Tweener To(object _target, float _duration, TweenParms _parms)
		{
			Tweener tweener = new Tweener(_target, _duration, _parms);
			Add(tweener);
			return tweener;
		}

		public static Tweener To(object _target, float _duration, string _propName, object _endValue, bool _isRelative = false, EaseType _easeType = EaseType.EaseOutQuad, float _delay = 0f)
		{
			return To(_target, _duration, new TweenParms().Prop(_propName, _endValue, _isRelative).Ease(_easeType).Delay(_delay));
		}

		// Shakes the property from _fromValue back to its current value, with an elastic ease of that amplitude and period.
		public static Tweener Shake(object _target, float _duration, string _propName, object _fromValue, float _amplitude = 0.1f, float _period = 0f)
		{
			TweenParms parms = new TweenParms().Prop(_propName, _fromValue).Ease(EaseType.EaseOutElastic);
			parms.isFrom = true;
			parms.amplitude = _amplitude;
			parms.period = _period;
			return To(_target, _duration, parms);
		}

		static int Each(object _target, System.Action<Tweener> _action)
		{
			int count = 0;
			foreach (ABSTweenComponent tween in tweens.ToArray())
				if (tween is Tweener t && Equals(t.target, _target))
				{
					_action(t);
					count++;
				}
			return count;
		}

		public static int Kill(object _target) { return Each(_target, _t => _t.Kill()); }
		public static int Pause(object _target) { return Each(_target, _t => _t.Pause()); }
		public static int Restart(object _target) { return Each(_target, _t => _t.Restart()); }
		public static int Rewind(object _target) { return Each(_target, _t => { _t.Restart(); _t.Pause(); }); }
		public static bool IsLinkedTo(object _target) { return Each(_target, _t => {}) > 0; }
	}
}
