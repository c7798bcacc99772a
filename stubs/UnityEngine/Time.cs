// Stand-in for UnityEngine's Time (the engine can't be had here): frames of 1/targetFrameRate s, fixed steps of 0.02 s.
namespace UnityEngine
{
	public static class Time
	{
		internal static double timeD, fixedTimeD, deltaD, realTimeD;
		internal static bool inFixed;
		static float scale = 1f;

		public static float time { get { return (float)(inFixed ? fixedTimeD : timeD); } }
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : (float)deltaD; } }
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static int frameCount { get; private set; }

		public static float timeScale
		{
			get { return scale; }
			set { scale = value < 0f ? 0f : value; }
		}

		internal static void BeginFrame(double dt)
		{
			frameCount++;
			deltaD = dt * scale;
			timeD += deltaD;
			realTimeD += dt;
		}

		internal static void Reset()
		{
			timeD = fixedTimeD = deltaD = realTimeD = 0;
			inFixed = false;
			scale = 1f;
			frameCount = 0;
		}
	}
}
