using UnityEngine;

namespace solvoLix.GUI
{
	// 알파 값을 가진다
	public class ZZGUIModifierAlpha : MonoBehaviour
	{
		public float Alpha = 1f;
	}
}
