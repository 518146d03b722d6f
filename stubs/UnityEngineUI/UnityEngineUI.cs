// Stand-in for Unity's UI namespace UnityEngine.UI: the game only names the namespace, so it holds a placeholder.
namespace UnityEngine.UI
{
	internal static class Placeholder { }
}
