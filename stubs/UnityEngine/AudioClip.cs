// Stand-in for the engine's AudioClip: a named sound that only has a length.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; private set; }

		// For the host: a clip of that name lasting the given seconds.
		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}
}
