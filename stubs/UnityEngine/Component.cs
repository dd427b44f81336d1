// Stand-in for UnityEngine.Component and Behaviour: a part of a GameObject that forwards lookups and messages to it.
namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public Animation animation { get { return owner.animation; } }
		public Collider collider { get { return owner.collider; } }
		public Renderer renderer { get { return owner.renderer; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }

		public void SendMessage(string _methodName) { owner.SendMessage(_methodName); }
		public void SendMessage(string _methodName, object _value) { owner.SendMessage(_methodName, _value); }
		public void SendMessage(string _methodName, object _value, SendMessageOptions _options) { owner.SendMessage(_methodName, _value, _options); }
		public void SendMessage(string _methodName, SendMessageOptions _options) { owner.SendMessage(_methodName, _options); }
		public void BroadcastMessage(string _methodName, object _value) { owner.BroadcastMessage(_methodName, _value); }
		public void BroadcastMessage(string _methodName, object _value, SendMessageOptions _options) { owner.BroadcastMessage(_methodName, _value, _options); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (owner != null && owner.activeInHierarchy && owner.inScene && this is MonoBehaviour mb)
					mb.CallMessage(value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
