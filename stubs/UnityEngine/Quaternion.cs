// Stand-in for UnityEngine.Quaternion: a rotation kept as Euler angles, which is all the game reads back.
namespace UnityEngine
{
	public struct Quaternion
	{
		Vector3 angles;

		public static Quaternion identity { get { return new Quaternion(); } }
		public Vector3 eulerAngles { get { return angles; } }

		public static Quaternion Euler(float _x, float _y, float _z) { return new Quaternion { angles = new Vector3(_x, _y, _z) }; }
		public static Quaternion Euler(Vector3 _euler) { return new Quaternion { angles = _euler }; }
	}
}
