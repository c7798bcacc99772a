// Stand-in for the engine's RectTransform: a UI object's transform; its anchored position is its position on the screen.
namespace UnityEngine
{
	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition
		{
			set { position = value; }
		}
	}
}
