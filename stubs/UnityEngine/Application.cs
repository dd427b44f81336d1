// Stand-in for UnityEngine.Application: scene loading through the PlayerLoop, quitting, the folder kept between runs; OpenURL writes the address.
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
		public static void OpenURL(string _url) { Debug.Log("OpenURL : " + _url); }
		public static void CaptureScreenshot(string _fileName) {}
	}
}
