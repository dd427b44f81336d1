// Stand-in for UnityEngine.Rigidbody: accepts forces, simulates nothing.
namespace UnityEngine
{
	public enum ForceMode { Impulse }

	public class Rigidbody : Component
	{
		public bool isKinematic;

		public void AddForce(Vector3 _force, ForceMode _mode) {}
		public void AddTorque(Vector3 _torque, ForceMode _mode) {}
	}
}
