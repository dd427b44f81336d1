// Stand-in for UnityEngine.Application: scene loading through the PlayerLoop, quitting, and the folder kept between runs.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static string persistentDataPath { get { return Path.Combine(AppContext.BaseDirectory, "PersistentData"); } }

		public static void LoadLevel(string _name) { PlayerLoop.RequestLoad(_name); }
		public static void Quit() { PlayerLoop.Quit(); }
		public static void OpenURL(string _url) {}
		public static void CaptureScreenshot(string _fileName) {}
	}
}
