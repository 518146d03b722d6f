// Stand-in for ootii's camera namespace com.ootii.Cameras: the game only names the namespace, so it holds a placeholder.
namespace com.ootii.Cameras
{
	internal static class Placeholder { }
}
