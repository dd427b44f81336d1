using UnityEngine;

namespace solvoLix.GUI
{
	[ExecuteInEditMode]
	public class ZZTk2dGUIModifierSpriteVertex : MonoBehaviour
	{
		public Vector3 leftTop;
		public Vector3 rightTop;
		public Vector3 leftBottom;
		public Vector3 rightBottom;

		private MeshFilter meshFilter;	
		private Vector3[] originalVertices;

		private void Awake()
		{
			meshFilter = GetComponent<MeshFilter>();
			originalVertices = meshFilter.mesh.vertices;
		}

		private void Update()
		{
			Vector3[] modifiedVertices = new Vector3[] { leftTop, rightTop, leftBottom, rightBottom };
			Vector3[] vertices = meshFilter.mesh.vertices;
			
			for( int i = 0; i < modifiedVertices.Length; ++ i )
			{
				vertices[i] = originalVertices[i] + modifiedVertices[i];
			}
			
			meshFilter.mesh.vertices = vertices;
		}
	}
}
