// Stand-in for UnityEngine.AssetBundle: a downloaded bundle; holds nothing, so Load finds nothing.
namespace UnityEngine
{
	public class AssetBundle : Object
	{
		public Object Load(string _name) { return null; }
	}
}
