using UnityEngine;

namespace solvoLix.GUI
{
	// 스프라이트: 이름, 색, 알파, 크기를 가진다
	public class ZZGUIModifierSprite : MonoBehaviour
	{
		public string SpriteName { get; set; }
		public Color Color { get; set; } = Color.white;
		public Vector2 Dimensions { get; set; }
		public Vector3 Size { get; set; } = Vector3.one;
		public Vector3 Bound { get { return Dimensions; } }

		public float Alpha
		{
			get { return Color.a; }
			set { Color = new Color(Color.r, Color.g, Color.b, value); }
		}
	}
}
