using UnityEngine;

namespace solvoLix.GUI
{
	// 슬라이더: 0 ~ 1 값
	public class ZZGUIModifierSliderBar : MonoBehaviour
	{
		public float Value;
	}
}
