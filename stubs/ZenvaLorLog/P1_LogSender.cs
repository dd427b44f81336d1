// Stand-in for the ZenvaLorLog analytics log: accepts the calls and sends nothing.
namespace ZenvaLorLog
{
	public static class P1_LogSender
	{
		public static void Log_Load() {}
		public static void Log_LogoutRole() {}
		public static void SetUserInfo(string _uid, string _name, int _level) {}
	}
}
