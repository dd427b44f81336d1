// Stand-in for UnityEngine.Texture: an image asset, held and never drawn.
namespace UnityEngine
{
	public class Texture : Object {}
}
