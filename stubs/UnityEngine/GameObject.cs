// Stand-in for UnityEngine.GameObject: name, tag, active state, transform, components, Find, and SendMessage/BroadcastMessage by method name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene;
		internal bool keepOnLoad;
		bool active = true;
		readonly Transform ownTransform;

		public string tag = "Untagged";
		public Transform transform { get { return ownTransform; } }
		public bool activeSelf { get { return active; } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public GameObject() : this("New Game Object") {}
		public GameObject(string _name) : this(_name, true) {}

		internal GameObject(string _name, bool _inScene)
		{
			name = _name;
			ownTransform = new Transform();
			ownTransform.owner = this;
			components.Add(ownTransform);
			inScene = _inScene;
			if (inScene) PlayerLoop.Objects.Add(this);
		}

		public static GameObject Find(string _name)
		{
			foreach (GameObject go in PlayerLoop.Objects.ToArray())
				if (go.activeInHierarchy && (go.name == _name || _name.Contains("/") && go.Path().EndsWith(_name))) return go;
			return null;
		}

		public static GameObject FindGameObjectWithTag(string _tag)
		{
			return PlayerLoop.Objects.Find(_go => _go.activeInHierarchy && _go.tag == _tag);
		}

		string Path() { return (transform.parent == null ? "/" : transform.parent.gameObject.Path() + "/") + name; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type _type)
		{
			Component c = (Component)Activator.CreateInstance(_type, true);
			c.owner = this;
			components.Add(c);
			if (inScene && activeInHierarchy && c is MonoBehaviour mb) mb.Activate();
			return c;
		}

		public Component GetComponent(Type _type)
		{
			foreach (Component c in components)
				if (!c.isDestroyed && _type.IsInstanceOfType(c)) return c;
			return null;
		}

		public Component GetComponent(string _typeName)
		{
			return components.Find(_c => !_c.isDestroyed && _c.GetType().Name == _typeName);
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy) return default(T);
			T found = GetComponent<T>();
			if (found != null) return found;
			foreach (Transform child in transform.children)
			{
				found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		public void SetActive(bool _value)
		{
			if (active == _value) return;
			bool wasActive = activeInHierarchy;
			active = _value;
			if (inScene && wasActive != activeInHierarchy) ActivationChanged(activeInHierarchy);
		}

		internal void ActivationChanged(bool _nowActive)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && !mb.isDestroyed)
				{
					if (_nowActive) mb.Activate();
					else mb.Deactivate();
				}
			foreach (Transform child in transform.children.ToArray())
				if (child.gameObject.activeSelf) child.gameObject.ActivationChanged(_nowActive);
		}

		public void SendMessage(string _methodName) { SendMessage(_methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string _methodName, object _value) { SendMessage(_methodName, _value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string _methodName, SendMessageOptions _options) { SendMessage(_methodName, null, _options); }

		public void SendMessage(string _methodName, object _value, SendMessageOptions _options)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && !mb.isDestroyed && mb.Receive(_methodName, _value)) received = true;
			if (!received && _options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + _methodName + " has no receiver!");
		}

		public void BroadcastMessage(string _methodName, object _value) { BroadcastMessage(_methodName, _value, SendMessageOptions.RequireReceiver); }

		public void BroadcastMessage(string _methodName, object _value, SendMessageOptions _options)
		{
			SendMessage(_methodName, _value, SendMessageOptions.DontRequireReceiver);
			foreach (Transform child in transform.children.ToArray())
				if (child.gameObject.activeSelf) child.gameObject.BroadcastMessage(_methodName, _value, SendMessageOptions.DontRequireReceiver);
		}

		// Instantiate: copies the hierarchy and the serialized fields of its components, as Unity does,
		// pointing references inside the copied hierarchy at their copies.
		internal GameObject Clone()
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(map);
			copy.name = name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component src && !(src is Transform)) CopyFields(src, pair.Value, map);
			copy.Register();
			if (copy.activeSelf) copy.ActivationChanged(true);
			return copy;
		}

		GameObject CopyTree(Dictionary<Object, Object> _map)
		{
			GameObject go = new GameObject(name, false);
			go.tag = tag;
			go.active = active;
			go.transform.CopyPlacement(transform);
			_map[this] = go;
			_map[transform] = go.transform;
			foreach (Component c in components)
			{
				if (c is Transform || c.isDestroyed) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.owner = go;
				if (c is Behaviour b) ((Behaviour)cc).enabled = b.enabled;
				go.components.Add(cc);
				_map[c] = cc;
			}
			foreach (Transform child in transform.children)
				child.gameObject.CopyTree(_map).transform.parent = go.transform;
			return go;
		}

		void Register()
		{
			inScene = true;
			PlayerLoop.Objects.Add(this);
			foreach (Transform child in transform.children) child.gameObject.Register();
		}

		internal static void CopyFields(object _src, object _dst, Dictionary<Object, Object> _map)
		{
			for (Type t = _src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
					if (IsSerialized(f)) f.SetValue(_dst, CopyValue(f.GetValue(_src), _map));
		}

		static bool IsSerialized(FieldInfo _field)
		{
			if (_field.IsInitOnly || _field.IsNotSerialized) return false;
			if (!_field.IsPublic && !Attribute.IsDefined(_field, typeof(SerializeField))) return false;
			Type t = _field.FieldType;
			if (t.IsArray) t = t.GetElementType();
			else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) t = t.GetGenericArguments()[0];
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsSerializable && !typeof(IEnumerable).IsAssignableFrom(t);
		}

		static object CopyValue(object _value, Dictionary<Object, Object> _map)
		{
			if (_value == null || _value is string || _value.GetType().IsValueType) return _value;
			if (_value is Object o) return _map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (_value is Array array)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), _map), i);
				return copy;
			}
			if (_value is IList list)
			{
				IList copy = (IList)Activator.CreateInstance(list.GetType());
				foreach (object item in list) copy.Add(CopyValue(item, _map));
				return copy;
			}
			object obj = Activator.CreateInstance(_value.GetType(), true);
			CopyFields(_value, obj, _map);
			return obj;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute {}
}
