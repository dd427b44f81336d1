// The Unity player's frame loop, in place of the engine: Start, Update, Invoke, coroutines, LateUpdate, end of frame,
// Destroy and scene loading, in Unity's order. The host program (player/) drives it with Step and builds scenes through SceneBuilder.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		internal class Invocation
		{
			public MonoBehaviour owner;
			public string methodName;
			public float time;
		}

		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> Invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static string pendingLevel;
		internal static int Phase;

		/// <summary>Builds a scene's objects by its name (the host's scene table).</summary>
		public static Action<string> SceneBuilder;
		public static bool QuitRequested { get; private set; }

		/// <summary>Destroys every object and forgets all state, as a fresh start of the player.</summary>
		public static void Reset()
		{
			foreach (GameObject go in Objects.ToArray())
			{
				go.isDestroyed = true;
				foreach (Component c in go.components) c.isDestroyed = true;	// so that cached components (ZZScene.Instance) read as null
			}
			Objects.Clear();
			Coroutines.Clear();
			Invokes.Clear();
			destroys.Clear();
			pendingLevel = null;
			QuitRequested = false;
			Time.Reset();
			Application.loadedLevelName = "";
		}

		/// <summary>Loads a scene now: what is not kept with DontDestroyOnLoad goes, then the scene table builds the scene.</summary>
		public static void LoadLevel(string _name)
		{
			foreach (GameObject go in Objects.ToArray())
				if (go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			Application.loadedLevelName = _name;
			Debug.Log("Load scene : " + _name);
			SceneBuilder?.Invoke(_name);
		}

		internal static void RequestLoad(string _name) { pendingLevel = _name; }

		/// <summary>Runs one frame that lets _realDelta seconds of real time pass (scaled by Time.timeScale for game time).</summary>
		public static void Step(float _realDelta)
		{
			Time.Advance(_realDelta);
			Phase++;
			foreach (MonoBehaviour mb in Behaviours())
				if (!mb.started && Runs(mb))
				{
					mb.started = true;
					if (mb.CallMessage("Start") is System.Collections.IEnumerator routine) mb.StartCoroutine(routine);
				}
			Phase++;
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.started && Runs(mb)) mb.CallMessage("Update");
			foreach (Invocation invocation in Invokes.ToArray())
				if (Time.time >= invocation.time && Invokes.Remove(invocation) && !invocation.owner.isDestroyed)
					invocation.owner.Receive(invocation.methodName, null);
			ResumeCoroutines(false);
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.started && Runs(mb)) mb.CallMessage("LateUpdate");
			ResumeCoroutines(true);
			foreach (KeyValuePair<Object, float> pair in destroys.ToArray())
				if (Time.time >= pair.Value && destroys.Remove(pair)) DestroyNow(pair.Key);
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadLevel(level);
			}
		}

		static void ResumeCoroutines(bool _endOfFrame)
		{
			Phase++;
			foreach (Coroutine co in Coroutines.ToArray())
				if (Coroutines.Contains(co) && co.IsReady(_endOfFrame)) co.Resume();
		}

		static bool Runs(MonoBehaviour _mb) { return !_mb.isDestroyed && _mb.enabled && _mb.gameObject.activeInHierarchy; }

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in Objects.ToArray())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb) list.Add(mb);
			return list;
		}

		/// <summary>Sends a message to every component of every object, as Unity does for OnApplicationPause and OnApplicationQuit.</summary>
		public static void SendToAll(string _methodName, object _value)
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (!mb.isDestroyed) mb.Receive(_methodName, _value);
		}

		internal static void Quit()
		{
			SendToAll("OnApplicationQuit", null);
			QuitRequested = true;
		}

		internal static void Destroy(Object _obj, float _delay) { destroys.Add(new KeyValuePair<Object, float>(_obj, Time.time + _delay)); }

		internal static void DestroyNow(Object _obj)
		{
			if (_obj.isDestroyed) return;
			if (_obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyComponent(c);
				go.transform.parent = null;
				Objects.Remove(go);
				go.isDestroyed = true;
			}
			else if (_obj is Transform t) DestroyNow(t.gameObject);
			else if (_obj is Component c)
			{
				DestroyComponent(c);
				c.gameObject.components.Remove(c);
			}
			else _obj.isDestroyed = true;
		}

		static void DestroyComponent(Component _c)
		{
			if (_c is MonoBehaviour mb && mb.gameObject.inScene)
			{
				if (mb.awoken && mb.gameObject.activeInHierarchy) mb.Deactivate();
				if (mb.awoken) mb.CallMessage("OnDestroy");
				Coroutines.RemoveAll(co => co.owner == mb);
				Invokes.RemoveAll(i => i.owner == mb);
			}
			_c.isDestroyed = true;
		}
	}
}
