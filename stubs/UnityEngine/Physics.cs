// Stand-in for UnityEngine.Physics: there are no colliders to hit, so a ray hits nothing.
namespace UnityEngine
{
	public static class Physics
	{
		public static RaycastHit[] RaycastAll(Ray _ray, float _distance) { return new RaycastHit[0]; }
	}

	public struct RaycastHit
	{
		public Transform transform;
	}
}
