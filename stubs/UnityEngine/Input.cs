// Stand-in for Unity's Input (Unity 4.6): state the host sets (keys, mouse, touches, axes, accelerometer). Keys and
// buttons pressed through the driving members below report Down in the frame after the press and Up after release;
// the engine calls Input.EndFrame() after each frame to clear the one-frame Down/Up sets.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public Touch(int fingerId, Vector2 position, TouchPhase phase, Vector2 deltaPosition = default(Vector2), int tapCount = 1)
		{ this.fingerId = fingerId; this.position = position; this.phase = phase; this.deltaPosition = deltaPosition; this.tapCount = tapCount; deltaTime = Time.deltaTime; }
		public int fingerId { get; }
		public Vector2 position { get; }
		public Vector2 deltaPosition { get; }
		public float deltaTime { get; }
		public int tapCount { get; }
		public TouchPhase phase { get; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		Menu = 319, Mouse0 = 323, Mouse1, Mouse2
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), releaseAfterFrame = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static Touch[] current = new Touch[0];

		public static Vector3 mousePosition { get; private set; }
		public static Vector3 acceleration { get; private set; }
		public static bool multiTouchEnabled = true;
		public static int touchCount => current.Length;
		public static Touch[] touches => (Touch[])current.Clone();
		public static Touch GetTouch(int index) => current[index];

		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => up.Contains(key);
		public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;

		// Driving surface for the host.
		public static void SetKeyDown(KeyCode key) { if (held.Add(key)) down.Add(key); }
		public static void SetKeyUp(KeyCode key) { if (held.Remove(key)) up.Add(key); }
		// A press and release: Down this frame, Up the next.
		public static void PressKey(KeyCode key) { SetKeyDown(key); releaseAfterFrame.Add(key); }
		public static void SetMouseButton(int button, bool pressed) { if (pressed) SetKeyDown(KeyCode.Mouse0 + button); else SetKeyUp(KeyCode.Mouse0 + button); }
		public static void SetMousePosition(Vector3 position) { mousePosition = position; }
		public static void SetTouches(params Touch[] touches) { current = touches ?? new Touch[0]; }
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
		public static void SetAcceleration(Vector3 value) { acceleration = value; }
		public static void EndFrame()
		{
			down.Clear(); up.Clear();
			foreach (var k in releaseAfterFrame) SetKeyUp(k);
			releaseAfterFrame.Clear();
		}
	}
}
