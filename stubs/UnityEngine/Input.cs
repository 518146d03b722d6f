// Stand-in for Unity's Input (Unity 4.6): keys pressed through the host's driving members below report Down in the
// frame after the press and Up after release; the engine calls Input.EndFrame() after each frame to clear the one-frame
// Down/Up sets. There are no touches, axes or accelerometer.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Touch
	{
		public Vector2 position { get; }
		public Vector2 deltaPosition { get; }
	}

	public enum KeyCode
	{
		Escape = 27, Space = 32, A = 97, C = 99, D = 100, V = 118,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, Mouse0 = 323
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), releaseAfterFrame = new HashSet<KeyCode>();
		static readonly Touch[] current = new Touch[0];

		public static Vector3 mousePosition { get; private set; }
		public static Vector3 acceleration { get; }
		public static int touchCount => current.Length;
		public static Touch GetTouch(int index) => current[index];

		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => up.Contains(key);
		public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
		public static float GetAxis(string axisName) => 0f;

		// Driving surface for the host.
		// A press and release: Down this frame, Up the next.
		public static void PressKey(KeyCode key) { if (held.Add(key)) down.Add(key); releaseAfterFrame.Add(key); }
		public static void SetMousePosition(Vector3 position) { mousePosition = position; }
		public static void EndFrame()
		{
			down.Clear(); up.Clear();
			foreach (var k in releaseAfterFrame) if (held.Remove(k)) up.Add(k);
			releaseAfterFrame.Clear();
		}
	}
}
