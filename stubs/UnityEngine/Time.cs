// Stand-in for UnityEngine.Time (Unity 4.6): a frame is 1/30 s of game time, scaled by timeScale; nothing waits on a clock.
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return (float)(Engine.inFixed ? Engine.fixedTime : Engine.time); } }
		public static float deltaTime { get { return Engine.inFixed ? Engine.fixedDelta : Engine.FrameTime * Engine.timeScale; } }
		public static float unscaledDeltaTime { get { return Engine.FrameTime; } }
		/// <summary>
		/// Unlike Unity, which reads the wall clock here, this stub returns the engine's unscaled
		/// frame-time count.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)Engine.unscaledTime; } }
		public static float timeSinceLevelLoad { get { return (float)(Engine.time - Engine.levelTime); } }
		public static float fixedTime { get { return (float)Engine.fixedTime; } }
		public static float fixedDeltaTime { get { return Engine.fixedDelta; } set { Engine.fixedDelta = value > 0.0001f ? value : 0.0001f; } }
		public static float timeScale { get { return Engine.timeScale; } set { Engine.timeScale = value > 0f ? value : 0f; } }
		public static int frameCount { get { return Engine.frame; } }
	}
}
