using System.Collections;
using UnityEngine;

namespace solvoLix.Definition.Type
{
	public class ButtonClickParameter
	{
		public GameObject buttonObject;
		public Hashtable parameter;
	}
}
