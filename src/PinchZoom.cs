/*
 * Scales this object uniformly in each physics step, from a two-finger pinch or, when there is no
 * pinch, from the mouse scroll wheel. The scale is clamped between fScaleMin and fScaleMax.
 */
using UnityEngine;


public class PinchZoom : MonoBehaviour 
{
   	public float zoomSpeed = -0.05f;
   	public float fScaleMin = 0.25f;
   	public float fScaleMax = 4f;
   	public float fCurrentScale = 1f;
   	
	float screenHeight = 2048f;

	void Start()
	{
		UIRoot root = NGUITools.FindInParents<UIRoot>(this.gameObject);
		screenHeight = root.manualHeight;
		float minRes = 1024f;
		// The minimum scale follows the UI height. For example, a manual height of 2048 gives 1.0
		// and 1536 gives 0.75.
		fScaleMin = screenHeight / ( 2f * minRes );
	}
	
   	void FixedUpdate () 
   	{
		// Pinch Zoom
		float zoomDirection = Input.GetAxis("Mouse ScrollWheel");
		// A pinch takes precedence over the wheel in the same step.
		if( Input.touchCount == 2 )
		{
			Touch touchZero = Input.GetTouch (0);
			Touch touchOne = Input.GetTouch (1);

			Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
			Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
		
			float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
			float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

			// Positive when the fingers move together. For example, 200 to 180 pixels gives 20,
			// and 20 times -0.05 takes 1 off the scale, so pinching in shrinks.
			float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;


			fCurrentScale += deltaMagnitudeDiff * zoomSpeed;
			fCurrentScale = Mathf.Clamp (fCurrentScale, fScaleMin, fScaleMax );
    		transform.localScale = new Vector3 (fCurrentScale, fCurrentScale, fCurrentScale);
		}
		
		// Mouse wheel zoom for in editor
		else if( zoomDirection != 0f )
		{
			// always scale at same rate independent of res
			fCurrentScale += zoomDirection * zoomSpeed * 5f;
			fCurrentScale = Mathf.Clamp (fCurrentScale, fScaleMin, fScaleMax );
			transform.localScale = new Vector3 (fCurrentScale, fCurrentScale, fCurrentScale);
		}
	}
}
