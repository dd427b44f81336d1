// The scenes of the game as the Unity project places them: each scene has one object holding the scene's controllers,
// named after the first one (Scene_StageSelect for ZZScene_StageSelect), as the SDK's callback module names show.
// Scenes themselves (views, art) are not written.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class SceneTable
{
	static readonly Dictionary<string, string[]> scenes = new Dictionary<string, string[]>
	{
		{ "Logo", new[] { "ZZScene_Logo", "ZZScene_Common" } },
		{ "UserRegister", new[] { "ZZScene_UserRegister", "ZZScene_Common" } },
		{ "Title", new[] { "ZZScene_UserRegister", "ZZScene_Common" } },
		{ "ModeSelect", new[] { "ZZScene_ModeSelect", "ZZScene_Common" } },
		{ "StageMenu", new[] { "ZZScene_StageSelect", "ZZScene_BaseMenu", "ZZScene_Common" } },
		{ "BlitzMenu", new[] { "ZZScene_BlitzMenu", "ZZScene_BaseMenu", "ZZScene_Common" } },
		{ "Stage", new[] { "ZZScene_Stage", "ZZScene_BaseStage", "ZZScene_Common" } },
		{ "Blitz", new[] { "ZZScene_Blitz", "ZZScene_BaseStage", "ZZScene_Common" } },
		{ "TestFMOD", new[] { "ZZScene_TestFMOD" } },
		{ "TestUniSDK", new[] { "ZZScene_TestUniSDK" } },
	};

	public static void Build(string _sceneName)
	{
		if (!scenes.TryGetValue(_sceneName, out string[] controllers))
		{
			Console.WriteLine("Player: no scene named " + _sceneName);
			return;
		}
		GameObject sceneObject = new GameObject(controllers[0].Replace("ZZScene_", "Scene_"));
		sceneObject.SetActive(false);
		foreach (string controller in controllers)
		{
			Type type = typeof(solvoLix.Scene.ZZScene).Assembly.GetType(controller);
			if (type == null) Console.WriteLine("Player: " + controller + " of scene " + _sceneName + " is not in the build");
			else sceneObject.AddComponent(type);
		}
		sceneObject.SetActive(true);
	}
}
