// Stand-in for UnityEngine.Debug (Unity 4.6): logs print to the console; drawing is inert.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static bool isDebugBuild { get { return Engine.DevelopmentBuild; } }
		public static void Log(object message) { Engine.Write("Log", message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Engine.Write("Warning", message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Engine.Write("Error", message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { Engine.Write("Exception", Trim(exception)); }
		public static void LogException(Exception exception, Object context) { LogException(exception); }
		// Unity shows the game's frames only; the reflection frames of the stand-in's message calls are left out.
		static string Trim(Exception e)
		{
			if (e == null) return "Null";
			var lines = e.ToString().Split('\n');
			return string.Join("\n", Array.FindAll(lines, l => !l.Contains("at System.Reflection.") && !l.Contains("at System.RuntimeMethodHandle.")));
		}
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void Break() { }
	}
}
