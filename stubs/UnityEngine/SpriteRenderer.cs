// Stand-in for the engine's SpriteRenderer: holds its sprite; draws nothing.
namespace UnityEngine
{
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}
}
