// Stand-in for the engine's TextMesh: holds the text and its look; draws nothing.
namespace UnityEngine
{
	public class TextMesh : Component
	{
		public string text;
		public Color color = new Color(1f, 1f, 1f, 1f);
		public int fontSize;
		public FontStyle fontStyle;
	}
}
