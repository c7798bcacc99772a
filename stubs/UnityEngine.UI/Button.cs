// Stand-in for the UI module's Button: whether it takes taps. The host calls a tapped button's methods itself.
namespace UnityEngine.UI
{
	public class Button : MonoBehaviour
	{
		public bool interactable = true;
	}
}
