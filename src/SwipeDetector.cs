/*
 * Adds up drag deltas from NGUI's press and drag callbacks while the pointer is held. Once the
 * total passes minSwipeDistance, it records the length, broadcasts OnSwipe, and clears the total
 * and the peak speed. TopSpeed keeps the fastest drag step, in pixels per second, since the last
 * swipe.
 */
using UnityEngine;

public class SwipeDetector : MonoBehaviour
{
	public float Length;
	bool isDown = false;
	private float lastDragTime = 0.0f;
	public float TopSpeed;
	public Vector2 deltaPos = Vector3.zero;
	public float minSwipeDistance = 150.0f;//10% of the MENU ANCHORED WINDOW Sz

	private void OnPress( bool down )
	{
		isDown = down;
		if( isDown )
		{
			lastDragTime = Time.time;
		}
	}

	private void OnDrag()
	{
		deltaPos += UICamera.currentTouch.delta;

		float deltaT = Time.time - lastDragTime;
		lastDragTime = Time.time;
		// Two drags in the same frame give deltaT 0 and skip the speed update rather than divide
		// by zero.
		if( deltaT > 0 )
		{
			TopSpeed = Mathf.Max( TopSpeed, UICamera.currentTouch.delta.magnitude / deltaT );
		}

		if( isDown && deltaPos.magnitude > minSwipeDistance )
		{
			Length = deltaPos.magnitude;
			MessageManager.SendToListeners( new Message( gameObject, MessageID.OnSwipe ) );//on swipe will be handled by SpinGame
			deltaPos = Vector3.zero;
			TopSpeed = 0.0f;
		}
	}
}
