using UnityEngine;

namespace solvoLix.View
{
	public static class ZZExt_Transform
	{
		// 자손 가운데 이름이 같은 첫 Transform
		public static Transform FindChildWithName(this Transform _parent, string _name)
		{
			foreach (Transform child in _parent)
			{
				Transform found = child.name == _name ? child : FindChildWithName(child, _name);
				if (found != null) return found;
			}
			return null;
		}
	}
}
