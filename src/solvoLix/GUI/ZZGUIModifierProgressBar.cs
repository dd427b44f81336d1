using UnityEngine;

namespace solvoLix.GUI
{
	// 진행 막대: 0 ~ 1 값
	public class ZZGUIModifierProgressBar : MonoBehaviour
	{
		public float Value;
	}
}
