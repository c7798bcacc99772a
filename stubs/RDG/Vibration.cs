// Stand-in for the RDG vibration plug-in: DragButton imports the namespace and calls nothing, so it only has to exist.
namespace RDG
{
	public static class Vibration
	{
	}
}
