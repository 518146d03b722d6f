using UnityEngine;

namespace WelteTix
{
	/// <summary>
	/// Measures how fast the touch (or mouse) moves across the screen, in pixels per second.
	/// </summary>
	public class InputUtility
	{
		static InputUtility instance;

		public static InputUtility Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new InputUtility();
				}
				return instance;
			}
		}

		Vector3 lastPosition;
		int lastFrame = -1;
		float speed;

		/// <summary>
		/// Speed since the previous frame. The first frame of a run of calls has nothing to compare
		/// with and reads 0; further calls in the same frame return the same value.
		/// </summary>
		public float GetTouchMoveSpeed()
		{
			if (lastFrame == Time.frameCount)
			{
				return speed;
			}

			Vector3 position = Input.touchCount > 0 ? (Vector3)Input.GetTouch(0).position : Input.mousePosition;
			speed = (lastFrame == Time.frameCount - 1 && Time.deltaTime > 0f) ? (position - lastPosition).magnitude / Time.deltaTime : 0f;
			lastPosition = position;
			lastFrame = Time.frameCount;
			return speed;
		}
	}
}
