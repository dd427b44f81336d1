// Stand-in for UnityEngine.Transform: the parent/child hierarchy of GameObjects.
using System;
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

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		// Positions add up along the parents; rotation and scale of the parents are not applied (nothing is drawn).
		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		// The rotation about z turns the axes (nothing else is drawn or simulated).
		public Vector3 up { get { double a = rotation.eulerAngles.z * Math.PI / 180; return new Vector3((float)-Math.Sin(a), (float)Math.Cos(a), 0f); } }
		public Vector3 right
		{
			get { double a = rotation.eulerAngles.z * Math.PI / 180; return new Vector3((float)Math.Cos(a), (float)Math.Sin(a), 0f); }
			set { rotation = Quaternion.Euler(0f, 0f, (float)(Math.Atan2(value.y, value.x) * 180 / Math.PI)); }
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

		internal void CopyPlacement(Transform _other)
		{
			localPosition = _other.localPosition;
			localScale = _other.localScale;
			localRotation = _other.localRotation;
		}
	}
}
