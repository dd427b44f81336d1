// Stand-in for UnityEngine.Camera: renders nothing; a screen point becomes a ray straight into the scene.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public static Camera[] allCameras { get { return new Camera[] { new Camera() }; } }

		public Ray ScreenPointToRay(Vector3 _position) { return new Ray(_position, new Vector3(0f, 0f, 1f)); }
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 _origin, Vector3 _direction) { origin = _origin; direction = _direction; }
	}
}
