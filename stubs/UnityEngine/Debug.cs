// Stand-in for UnityEngine.Debug: every log line goes to standard output.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object _message) { Console.WriteLine(_message); }
		public static void LogWarning(object _message) { Console.WriteLine("Warning: " + _message); }
		public static void LogError(object _message) { Console.WriteLine("Error: " + _message); }

		public static void LogException(Exception _exception)
		{
			string[] lines = _exception.ToString().Split('\n');
			Console.WriteLine("Exception: " + string.Join("\n", lines, 0, Math.Min(lines.Length, 4)).TrimEnd());
		}

		public static void Break() {}
	}
}
