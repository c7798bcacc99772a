// Stand-in for UnityEngine's Camera (the engine can't be had here): orthographic, centred on its object.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public static Camera main
		{
			get
			{
				foreach (Camera c in Engine.FindAll<Camera>()) if (c.enabled && c.CompareTag("MainCamera")) return c;
				return null;
			}
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = transform.position;
			float pixels = Screen.height / (2f * orthographicSize);
			return new Vector3((position.x - p.x) * pixels + Screen.width / 2f, (position.y - p.y) * pixels + Screen.height / 2f, position.z - p.z);
		}
	}
}
