// Stand-in for the engine's TrailRenderer: only the Renderer state; draws no trail.
namespace UnityEngine
{
	public class TrailRenderer : Renderer
	{
	}
}
