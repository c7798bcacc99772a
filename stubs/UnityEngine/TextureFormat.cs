// Stand-in for the engine's TextureFormat: the pixel layouts the scripts ask for.
namespace UnityEngine
{
	public enum TextureFormat
	{
		RGB24 = 3
	}
}
