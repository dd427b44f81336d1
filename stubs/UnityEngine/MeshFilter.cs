// Stand-in for UnityEngine.MeshFilter: holds its mesh.
namespace UnityEngine
{
	public class MeshFilter : Component
	{
		public Mesh mesh { get; set; } = new Mesh();
	}
}
