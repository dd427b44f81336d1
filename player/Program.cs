// The player: starts the server stand-in (unless GAME_SERVER_URL is set) and the game at Logo (or the scene named), runs frames in real time and, between them,
// the typed lines: "<Handler> [int|float|text]", "tile X Y", "wait SECONDS", "quit".
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static class Program
{
	const float FrameTime = 1f / 30f;

	public static int Main(string[] _args)
	{
		// the server stand-in, unless GAME_SERVER_URL names a running server (GameDefine.ServerIP reads it)
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER_URL")))
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", GameServer.Server.Start().Address);
		PlayerLoop.SceneBuilder = SceneTable.Build;
		PlayerLoop.LoadLevel(_args.Length > 0 ? _args[0] : "Logo");
		new GameObject("EPlay").AddComponent<EPlay>();	// the first scene's EPlay object: its Awake starts EPlay's Android side and keeps it across scenes

		BlockingCollection<string> lines = new BlockingCollection<string>();
		Thread reader = new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null) lines.Add(line);
			lines.CompleteAdding();
		});
		reader.IsBackground = true;
		reader.Start();

		Stopwatch clock = Stopwatch.StartNew();
		float waitUntil = 0f;
		for (int frame = 1; !PlayerLoop.QuitRequested; frame++)
		{
			while (Time.realtimeSinceStartup >= waitUntil && lines.TryTake(out string line))
				waitUntil = Run(line.Trim(), waitUntil);
			if (lines.IsCompleted && Time.realtimeSinceStartup >= waitUntil && !PlayerLoop.QuitRequested) Application.Quit();
			PlayerLoop.Step(FrameTime);
			int sleep = (int)(frame * FrameTime * 1000f - clock.ElapsedMilliseconds);
			if (sleep > 0) Thread.Sleep(sleep);
		}
		return 0;
	}

	static float Run(string _line, float _waitUntil)
	{
		string[] words = _line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return _waitUntil;
		switch (words[0])
		{
		case "quit":
			Application.Quit();
			return _waitUntil;
		case "wait":
			return words.Length > 1 && float.TryParse(words[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float seconds) ? Time.realtimeSinceStartup + seconds : _waitUntil;
		}
		solvoLix.Scene.ZZScene sceneObject = solvoLix.Scene.ZZScene.Instance;
		if (sceneObject == null)
		{
			Console.WriteLine("Player: no scene object to send " + words[0] + " to");
			return _waitUntil;
		}
		object argument = null;
		if (words[0] == "tile")	// a touched tile, as ZZTileChecker.ProcessClickTile(Point2D) passes it on
		{
			string[] xy = words[1].Split(' ');
			words[0] = "OnClickTile";
			argument = new solvoLix.Definition.Type.ButtonClickParameter { parameter = new System.Collections.Hashtable { { "x", int.Parse(xy[0]) }, { "y", int.Parse(xy[1]) } }, buttonObject = sceneObject.gameObject };
		}
		else if (words.Length > 1) argument = int.TryParse(words[1], out int number) ? number : float.TryParse(words[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float real) ? real : (object)words[1];
		sceneObject.SendMessage(words[0], argument);
		return _waitUntil;
	}
}
