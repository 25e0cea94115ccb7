// Stand-in for the Unity engine's Time: the clock that EngineLoop.RunFrame advances.
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }

		internal static void Advance(float dt)
		{
			frameCount++;
			realtimeSinceStartup += dt;
			deltaTime = dt;
			time += deltaTime;
		}

		internal static void ResetTime()
		{
			time = deltaTime = realtimeSinceStartup = 0f;
			frameCount = 0;
		}
	}
}
