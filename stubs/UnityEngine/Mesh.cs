// Stand-in for UnityEngine.Mesh: holds its vertices (a quad's four corners by default), draws nothing.
namespace UnityEngine
{
	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[4];
	}
}
