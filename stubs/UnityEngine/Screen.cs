// Stand-in for UnityEngine's Screen (the engine can't be had here): a fixed window of the host.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}
}
