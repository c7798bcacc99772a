// Stand-in for the engine's Rect: a plain rectangle.
namespace UnityEngine
{
	public struct Rect
	{
		public float width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.width = width;
			this.height = height;
		}
	}
}
