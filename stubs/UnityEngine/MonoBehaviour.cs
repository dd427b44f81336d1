// Stand-in for UnityEngine.MonoBehaviour: life-cycle messages found by name, coroutines and Invoke, run by the PlayerLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		internal bool awoken;
		internal bool started;

		internal void Activate()
		{
			if (!awoken)
			{
				awoken = true;
				CallMessage("Awake");
			}
			if (enabled && !isDestroyed) CallMessage("OnEnable");
		}

		internal void Deactivate()
		{
			if (enabled) CallMessage("OnDisable");
			PlayerLoop.Coroutines.RemoveAll(co => co.owner == this);
		}

		internal static MethodInfo FindMethod(Type _type, string _name)
		{
			string key = _type.FullName + ":" + _name;
			if (methodCache.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = _type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
					if (m.Name == _name && m.GetParameters().Length <= 1 && (found == null || m.GetParameters().Length > found.GetParameters().Length)) found = m;
			methodCache[key] = found;
			return found;
		}

		// Calls the named method with the value, as Unity's messages do; an exception in it is logged and the frame goes on.
		internal bool Receive(string _methodName, object _value)
		{
			MethodInfo method = FindMethod(GetType(), _methodName);
			if (method == null) return false;
			ParameterInfo[] parameters = method.GetParameters();
			object[] args = new object[parameters.Length];
			if (parameters.Length == 1)
			{
				Type pt = parameters[0].ParameterType;
				if (_value != null && !pt.IsInstanceOfType(_value))
				{
					// an overload taking the value's type (OnClickStageItem(GameObject) / OnClickStageItem(int))
					method = Array.Find(GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance), m => m.Name == _methodName && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(_value));
					if (method == null) return false;
				}
				args[0] = _value ?? (parameters[0].HasDefaultValue ? parameters[0].DefaultValue : pt.IsValueType ? Activator.CreateInstance(pt) : null);
			}
			try
			{
				object result = method.Invoke(this, args);
				if (result is IEnumerator routine) StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		internal object CallMessage(string _methodName)
		{
			MethodInfo method = FindMethod(GetType(), _methodName);
			if (method == null || method.GetParameters().Length > 0) return null;
			try
			{
				return method.Invoke(this, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		public Coroutine StartCoroutine(IEnumerator _routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(this, _routine);
			PlayerLoop.Coroutines.Add(co);
			co.Resume();
			return co;
		}

		public Coroutine StartCoroutine(string _methodName, object _value = null)
		{
			MethodInfo method = FindMethod(GetType(), _methodName);
			IEnumerator routine = method.Invoke(this, method.GetParameters().Length == 1 ? new object[] { _value } : null) as IEnumerator;
			return StartCoroutine(routine);
		}

		public void StopAllCoroutines()
		{
			PlayerLoop.Coroutines.RemoveAll(co => co.owner == this);
		}

		public void Invoke(string _methodName, float _time)
		{
			PlayerLoop.Invokes.Add(new PlayerLoop.Invocation { owner = this, methodName = _methodName, time = Time.time + _time });
		}
	}

	public class YieldInstruction
	{
		internal virtual bool KeepWaiting { get { return false; } }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float _seconds) { seconds = _seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction {}

	// A running coroutine: a stack of enumerators (a yielded IEnumerator runs nested) and what it waits for.
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal bool done;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object waitingFor;
		int yieldFrame;
		int yieldPhase;
		float resumeTime;

		internal Coroutine(MonoBehaviour _owner, IEnumerator _routine)
		{
			owner = _owner;
			stack.Push(_routine);
		}

		internal override bool KeepWaiting { get { return !done; } }

		internal bool IsReady(bool _endOfFrame)
		{
			if (yieldPhase == PlayerLoop.Phase) return false;
			if (waitingFor is WaitForEndOfFrame) return _endOfFrame;
			if (_endOfFrame || yieldFrame == Time.frameCount) return false;
			if (waitingFor is WaitForSeconds) return Time.time >= resumeTime;
			if (waitingFor is YieldInstruction y) return !y.KeepWaiting;
			return true;
		}

		internal void Resume()
		{
			while (true)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Finish();
					return;
				}
				if (!more)
				{
					stack.Pop();
					if (stack.Count == 0)
					{
						Finish();
						return;
					}
					continue;
				}
				if (top.Current is IEnumerator nested)
				{
					stack.Push(nested);
					continue;
				}
				waitingFor = top.Current;
				yieldFrame = Time.frameCount;
				yieldPhase = PlayerLoop.Phase;
				if (waitingFor is WaitForSeconds w) resumeTime = Time.time + w.seconds;
				return;
			}
		}

		void Finish()
		{
			done = true;
			PlayerLoop.Coroutines.Remove(this);
		}
	}
}
