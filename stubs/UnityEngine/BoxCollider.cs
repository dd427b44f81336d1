// Stand-in for UnityEngine.BoxCollider: a collider with a box size.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}
}
