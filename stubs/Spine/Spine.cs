// Stand-in for Spine's runtime namespace Spine.Unity: the game only names the namespace, so it holds a placeholder.
namespace Spine.Unity
{
	internal static class Placeholder { }
}
