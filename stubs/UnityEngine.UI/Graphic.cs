// Stand-in for the UI module's Graphic: a UI element's colour; draws nothing.
namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		public Color color = new Color(1f, 1f, 1f, 1f);
	}
}
