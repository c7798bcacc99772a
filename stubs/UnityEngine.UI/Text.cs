// Stand-in for the UI module's Text: holds the string; draws nothing.
namespace UnityEngine.UI
{
	public class Text : Graphic
	{
		public string text;
	}
}
