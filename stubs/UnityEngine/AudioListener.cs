// Stand-in for the engine's AudioListener: the master volume, kept; nothing is heard.
namespace UnityEngine
{
	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}
}
