// Stand-in for UnityEngine.Debug (Unity 4.6): logs print to the console; drawing is inert.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static bool isDebugBuild { get { return Engine.DevelopmentBuild; } }
		public static void Log(object message) { Engine.Write("Log", message); }
		public static void LogWarning(object message) { Engine.Write("Warning", message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Engine.Write("Error", message); }
		public static void LogException(Exception exception) { Engine.Write("Exception", Trim(exception)); }
		// Unity shows the game's frames only; the reflection frames of the stand-in's message calls are left out.
		static string Trim(Exception e)
		{
			if (e == null) return "Null";
			var lines = e.ToString().Split('\n');
			return string.Join("\n", Array.FindAll(lines, l => !l.Contains("at System.Reflection.") && !l.Contains("at System.RuntimeMethodHandle.")));
		}
	}
}
