// Stand-in for the engine's Time: simulated time, advanced by EngineHost.Frame (a fixed frame length) and scaled by timeScale.
namespace UnityEngine
{
	public static class Time
	{
		internal static double scaledTime, unscaled, fixedTimeD;
		internal static bool inFixedStep;
		static float delta;

		public static float time { get { return (float)timeAsDouble; } }
		internal static double timeAsDouble { get { return inFixedStep ? fixedTimeD : scaledTime; } }
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : delta; } }
		public static float unscaledTime { get { return (float)unscaled; } }
		/// <summary>Simulated as well, so that runs repeat exactly.</summary>
		public static float realtimeSinceStartup { get { return (float)unscaled; } }
		public static float fixedTime { get { return (float)fixedTimeD; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; private set; }
		public static float timeScale { get; set; } = 1f;

		internal static void BeginFrame(float frameLength)
		{
			frameCount++;
			unscaled += frameLength;
			delta = frameLength * timeScale;
			scaledTime += delta;
		}

		/// <summary>Moves fixedTime one step on if a fixed step is due in this frame.</summary>
		internal static bool NextFixedStep()
		{
			if (fixedDeltaTime <= 0f || fixedTimeD + fixedDeltaTime > scaledTime + 1e-7) return false;
			fixedTimeD += fixedDeltaTime;
			return true;
		}

		internal static void Reset()
		{
			scaledTime = unscaled = fixedTimeD = 0;
			delta = 0;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
			frameCount = 0;
			inFixedStep = false;
		}
	}
}
