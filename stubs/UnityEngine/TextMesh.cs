// Stand-in for UnityEngine.TextMesh: holds its text, colour and size, draws nothing.
namespace UnityEngine
{
	public class TextMesh : Component
	{
		public string text { get; set; }
		public Color color { get; set; } = Color.white;
		public float characterSize { get; set; } = 1f;
	}
}
