// Stand-in for the game engine's Time (UnityEngine), part of the engine stand-in for running the game's scripts without the engine.
namespace UnityEngine
{
	// Driven only by EngineHost.RunFrame, never by the wall clock.
	public static class Time
	{
		internal static double s_Time, s_FixedTime, s_Real, s_LevelLoadTime;
		internal static bool s_InFixed;
		static float s_Delta, s_Smooth;

		public static float time { get { return (float)(s_InFixed ? s_FixedTime : s_Time); } }
		public static float deltaTime { get { return s_InFixed ? fixedDeltaTime : s_Delta; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float smoothDeltaTime { get { return s_Smooth; } }
		public static float timeScale { get; set; } = 1f;
		public static float timeSinceLevelLoad { get { return (float)((s_InFixed ? s_FixedTime : s_Time) - s_LevelLoadTime); } }
		public static float realtimeSinceStartup { get { return (float)s_Real; } }
		public static int frameCount { get; private set; }

		internal static void Advance(float dt)
		{
			frameCount++;
			s_Real += dt;
			s_Delta = dt * timeScale;
			s_Time += s_Delta;
			s_Smooth = frameCount == 1 ? s_Delta : s_Smooth + (s_Delta - s_Smooth) * 0.2f;
		}

		internal static void Reset()
		{
			s_Time = s_FixedTime = s_Real = s_LevelLoadTime = 0;
			s_InFixed = false;
			s_Delta = s_Smooth = 0f;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
			frameCount = 0;
		}
	}
}
