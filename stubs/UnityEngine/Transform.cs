// Stand-in for UnityEngine.Transform: the parent/child hierarchy of GameObjects.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				bool wasActive = gameObject.activeInHierarchy;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				if (gameObject.inScene && wasActive != gameObject.activeInHierarchy) gameObject.ActivationChanged(!wasActive);
			}
		}

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int _index) { return children[_index]; }

		public Transform Find(string _name)
		{
			Transform current = this;
			foreach (string part in _name.Split('/'))
			{
				current = current.children.Find(c => c.name == part);
				if (current == null) return null;
			}
			return current;
		}

		public Transform FindChild(string _name) { return Find(_name); }

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		internal void CopyPlacement(Transform _other) {}
	}
}
