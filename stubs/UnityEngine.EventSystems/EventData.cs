// Stand-ins for the engine's pointer event data: where a finger is, as the host sets it.
namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
	}

	public class PointerEventData : BaseEventData
	{
		public Vector2 position { get; set; }

		public PointerEventData(EventSystem eventSystem)
		{
		}
	}
}
