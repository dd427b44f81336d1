// Stand-in for UnityEngine.Collider: can be switched on and off; its bounds are its box (if any) around its position.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;

		public Bounds bounds { get { return new Bounds(transform.position, this is BoxCollider box ? box.size : Vector3.zero); } }
	}
}
