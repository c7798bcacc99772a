// Stand-in for the engine's QualitySettings: the chosen level and vsync, kept; nothing renders.
namespace UnityEngine
{
	public static class QualitySettings
	{
		static int level;

		public static int vSyncCount;

		public static void SetQualityLevel(int index)
		{
			level = index;
		}

		public static int GetQualityLevel()
		{
			return level;
		}

		internal static void Reset()
		{
			level = 0;
			vSyncCount = 0;
		}
	}
}
