// Stand-in for UnityEngine.SystemInfo: what the device says of itself.
namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string deviceModel { get { return "Player stand-in"; } }
	}
}
