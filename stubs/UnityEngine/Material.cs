// Stand-in for UnityEngine.Material: holds the colours set on it.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public void SetColor(string _name, Color _color) { colors[_name] = _color; }
	}
}
