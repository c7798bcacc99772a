// Stand-in for the engine's Sprite asset: a named image with no pixels.
namespace UnityEngine
{
	public class Sprite : Object
	{
		// For the host: a sprite asset of that name.
		public Sprite(string name)
		{
			this.name = name;
		}
	}
}
