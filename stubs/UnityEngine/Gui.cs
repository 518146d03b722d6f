// Stand-in for Unity's immediate-mode GUI (Unity 4.6): GUI/GUILayout draw nothing, buttons are never pressed,
// fields return what they were given; styles and fonts keep their settings.
namespace UnityEngine
{
	public enum FontStyle { Normal = 0, Bold = 1 }

	public class Font : Object
	{
	}

	public class GUIStyle
	{
		public FontStyle fontStyle;
		public int fontSize;
	}

	public class GUISkin : Object
	{
		public GUIStyle label = new GUIStyle();
	}

	public sealed class GUILayoutOption { internal GUILayoutOption() { } }

	public static class GUI
	{
		public static bool enabled = true;
		public static GUISkin skin = new GUISkin();
		public static bool Button(Rect position, string text) { return false; }
		public static void Label(Rect position, string text) { }
	}

	public static class GUILayout
	{
		/// <summary>
		/// The width is dropped here, because the returned option carries no value, while Unity's
		/// option stores the width for layout.
		/// </summary>
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
		public static string TextField(string text, params GUILayoutOption[] options) { return text; }
		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return value; }
		public static void Space(float pixels) { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
	}
}
