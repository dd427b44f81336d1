// Stand-in for UnityEngine.Renderer: holds whether it draws and its material; draws nothing.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
	}
}
