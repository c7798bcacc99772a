// Stand-in for the engine's MeshRenderer: only the Renderer state; draws nothing.
namespace UnityEngine
{
	public class MeshRenderer : Renderer
	{
	}
}
