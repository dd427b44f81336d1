// Runs the game as the player does: scenes built by the player's scene table, frames stepped in game time.
using System;
using System.IO;
using System.Threading.Tasks;
using GameServer;
using NtUniSdk.Unity3d;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Scenes
{
	// The game's log lines (Debug.Log, BroadCastViewMessage) while it is open.
	public sealed class Log : IDisposable
	{
		readonly TextWriter console = Console.Out;
		readonly StringWriter lines = new StringWriter();
		public Log() { Console.SetOut(lines); }
		public bool Has(string _text) { return lines.ToString().Contains(_text); }
		public void Dispose() { Console.SetOut(console); }
	}

	public const float Frame = 1f / 30f;

	public static void Start(string _sceneName)
	{
		PlayerLoop.Reset();
		PlayerLoop.SceneBuilder = SceneTable.Build;
		PlayerLoop.LoadLevel(_sceneName);
	}

	public static void Run(float _seconds)
	{
		for (float t = 0f; t < _seconds; t += Frame) PlayerLoop.Step(Frame);
	}

	// Steps frames until _done holds, awaiting between them so the HTTP exchange with the server stand-in has the thread pool.
	public static async Task RunUntil(Func<bool> _done, int _maxFrames = 900)
	{
		for (int i = 0; i < _maxFrames && !_done(); i++)
		{
			await Task.Delay(5);
			PlayerLoop.Step(Frame);
		}
		Assert.True(_done());
	}

	// Signs in the SDK user _uin from the UserRegister scene against _server, until the lobby (ModeSelect) is loaded.
	public static async Task LogIn(Server _server, string _uin, bool _sawTutorials = false)
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("SawTutorialStage", _sawTutorials ? 1 : 0);
		PlayerPrefs.SetInt("SawTutorialBlitz", _sawTutorials ? 1 : 0);
		PlayerPrefs.SetInt("IsBlitzModeOpened", _sawTutorials ? 1 : 0);
		GameDefine.ServerIP = _server.Address;
		SdkU3d.setPropStr("UIN", _uin);
		Start("UserRegister");
		await RunUntil(() => Application.loadedLevelName == "ModeSelect");
	}
}
