// Stand-in for UnityEngine.Object: names, Unity's null semantics for destroyed objects, Instantiate, Destroy, DontDestroyOnLoad, FindObjectOfType.
using System;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool isDestroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object _obj) { return ReferenceEquals(_obj, null) || _obj.isDestroyed; }

		public static bool operator ==(Object _a, Object _b) { return IsNull(_a) ? IsNull(_b) : !IsNull(_b) && ReferenceEquals(_a, _b); }
		public static bool operator !=(Object _a, Object _b) { return !(_a == _b); }
		public static implicit operator bool(Object _obj) { return !IsNull(_obj); }
		public override bool Equals(object _other) { return _other is Object o ? this == o : _other == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static Object Instantiate(Object _original)
		{
			GameObject go = _original as GameObject ?? (_original as Component)?.gameObject;
			GameObject clone = go.Clone();
			return _original is Component c ? clone.GetComponent(c.GetType()) : clone;
		}

		public static Object Instantiate(Object _original, Vector3 _position, Quaternion _rotation)
		{
			Object clone = Instantiate(_original);
			Transform t = clone is GameObject go ? go.transform : ((Component)clone).transform;
			t.position = _position;
			t.rotation = _rotation;
			return clone;
		}

		public static T Instantiate<T>(T _original) where T : Object { return (T)Instantiate((Object)_original); }

		public static void Destroy(Object _obj) { Destroy(_obj, 0f); }
		public static void Destroy(Object _obj, float _delay) { if (!IsNull(_obj)) PlayerLoop.Destroy(_obj, _delay); }
		public static void DestroyImmediate(Object _obj) { if (!IsNull(_obj)) PlayerLoop.DestroyNow(_obj); }

		public static void DontDestroyOnLoad(Object _obj)
		{
			GameObject go = _obj as GameObject ?? (_obj as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object FindObjectOfType(Type _type)
		{
			foreach (GameObject go in PlayerLoop.Objects)
				if (go.activeInHierarchy)
				{
					Component c = go.GetComponent(_type);
					if (c != null) return c;
				}
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
	}
}
