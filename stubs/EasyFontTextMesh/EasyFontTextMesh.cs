// Stand-in for the Easy Font asset's text mesh: holds its text and colours, draws nothing.
using UnityEngine;

public class EasyFontTextMesh : MonoBehaviour
{
	public string Text;
	public Color FontColorTop = Color.white;
	public Color FontColorBottom = Color.white;
}
