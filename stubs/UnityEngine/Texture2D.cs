// Stand-in for UnityEngine.Texture2D and Screen: nothing is rendered, so a screen capture is a blank image.
namespace UnityEngine
{
	public class Texture2D : Texture
	{
		public Texture2D(int _width, int _height, TextureFormat _format, bool _mipmap) {}
		public void ReadPixels(Rect _source, int _destX, int _destY) {}
		public void Apply() {}
		public byte[] EncodeToPNG() { return new byte[0]; }
	}

	public enum TextureFormat { RGB24 }

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}
}
