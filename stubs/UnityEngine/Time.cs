// Stand-in for UnityEngine.Time: game time scaled by timeScale, advanced by the PlayerLoop.
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float timeScale = 1f;
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }

		internal static void Advance(float _realDelta)
		{
			frameCount++;
			deltaTime = _realDelta * timeScale;
			time += deltaTime;
			realtimeSinceStartup += _realDelta;
		}

		internal static void Reset()
		{
			time = deltaTime = realtimeSinceStartup = 0f;
			timeScale = 1f;
		}
	}
}
