// Stand-in for UnityEngine.Network: the device's own network address (loopback on this machine).
namespace UnityEngine
{
	public static class Network
	{
		public static NetworkPlayer player { get { return new NetworkPlayer(); } }
	}

	public struct NetworkPlayer
	{
		public string ipAddress { get { return "127.0.0.1"; } }
	}
}
