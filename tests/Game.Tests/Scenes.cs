// Runs the game as the player does: scenes built by the player's scene table, frames stepped in game time.
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Scenes
{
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
}
