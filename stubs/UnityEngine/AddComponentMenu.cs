// Stand-in for UnityEngine.AddComponentMenu: an editor menu entry, ignored here.
using System;

namespace UnityEngine
{
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string _menuName) {}
	}
}
