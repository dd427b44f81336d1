using UnityEngine;

namespace solvoLix.GUI
{
	// 라벨: 글자, 색, 알파, 크기를 가진다
	public class ZZGUIModifierLabel : GZLabel
	{
		public virtual Color Color { get; set; } = Color.white;
		public virtual Color ShadowColor { get; set; }
		public virtual Color OutlineColor { get; set; }
		public virtual Vector3 Size { get; set; } = Vector3.one;
		public virtual int MaxCharacter { get; set; }

		public virtual float Alpha
		{
			get { return Color.a; }
			set { Color = new Color(Color.r, Color.g, Color.b, value); }
		}
	}
}
