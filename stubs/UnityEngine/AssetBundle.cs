// Stand-in for UnityEngine.AssetBundle: the downloaded bundle's assets ship in the Resources folder, so Load reads them there.
namespace UnityEngine
{
	public class AssetBundle : Object
	{
		public Object Load(string _name) { return Resources.Load(_name); }
	}
}
