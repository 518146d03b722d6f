using UnityEngine;

/// <summary>
/// When a drag ends, springs the child nearest the panel's top corner to that corner. Does nothing
/// while the scroll view's content needs vertical scrolling.
/// </summary>
public class UISnapItemToTopIfNeeded : MonoBehaviour
{
	public float nextPageThreshold;
	public SpringPanel.OnFinished onFinished;

	private UIScrollView mScrollView;
	private GameObject mObjectOnTop;
	public float springStrength = 8f;
	public GameObject ObjectOnTop {
		get { return mObjectOnTop; }
	}

	void OnEnable ()
	{
		Recenter();
	}

	void OnDragFinished ()
	{
		// this event can come on disabled object, not sure why, but let's check for enabled state here.
		if (enabled)
		{
			Recenter();
		}
	}

	void OnValidate ()
	{
		// Kept non-negative so one value serves as the swipe limit in both directions.
		nextPageThreshold = Mathf.Abs (nextPageThreshold);
	}

	public void Recenter ()
	{
		Transform trans = transform;
		if (trans.childCount == 0) return;

		// Subscribe to the scroll view's drag finished event
		if (mScrollView == null)
		{
			mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
			
			if (mScrollView == null)
			{
				Debug.LogWarning(GetType() + " requires " + typeof(UIScrollView) + " on a parent object in order to work", this);
				enabled = false;
				return;
			}
			// These are assignments, so they replace any drag-finished handler already set on the
			// scroll view or its bars.
			mScrollView.onDragFinished = OnDragFinished;
			if (mScrollView.horizontalScrollBar != null)
				mScrollView.horizontalScrollBar.onDragFinished = OnDragFinished;
			if (mScrollView.verticalScrollBar != null)
				mScrollView.verticalScrollBar.onDragFinished = OnDragFinished;
		}
		
		if (mScrollView.panel == null) return;
		if (mScrollView.shouldMoveVertically) return;

		// Calculate the panel's top corner in world coordinates
		Vector3[] corners = mScrollView.panel.worldCorners;
		// Index 2 of NGUI's world corners is the top-right corner.
		Vector3 panelTop = corners [2];

		// The snap point is pushed against the momentum so the drag's direction counts. With
		// momentumAmount 35, the momentum is scaled by 3.5. Momentum is then zeroed so the view
		// does not drift away from the spring target.
		Vector3 objectsWorldPos = panelTop - mScrollView.currentMomentum * (mScrollView.momentumAmount * 0.1f);
		mScrollView.currentMomentum = Vector3.zero;

		// Determine the closest child

		float min = float.MaxValue;
		Transform closest = null;
		int closestId = 0;
		for (int i = 0, imax = trans.childCount; i < imax; ++i)
		{
			Transform t = trans.GetChild(i);
			float sqrDist = Vector3.SqrMagnitude(t.position - objectsWorldPos);

			if (sqrDist < min)
			{
				min = sqrDist;
				closest = t;
				closestId = i;
			}
		}
		// If nextPageThreshold is positive, it means we want to jump to the next item
		// depending on how fast we are dragging the scroll view when the dragging stops.
		if (nextPageThreshold > 0 && UICamera.currentTouch != null && mObjectOnTop != null &&
		    mObjectOnTop.transform == closest)
		{
			Vector2 totalDelta = UICamera.currentTouch.totalDelta;
			float swipeDelta = 0;
			switch (mScrollView.movement)
			{
				case UIScrollView.Movement.Horizontal:
					swipeDelta = totalDelta.x;
					break;
				case UIScrollView.Movement.Vertical:
					swipeDelta = totalDelta.y;
					break;
				default:
					// A magnitude is never negative, so here only the backward page can be chosen.
					swipeDelta = totalDelta.magnitude;  
					break;
			}
			if (swipeDelta > nextPageThreshold)
			{
				if (closestId > 0)
					// moving one page backwards
					closest = trans.GetChild(closestId-1);
			}
			else if (swipeDelta < -nextPageThreshold)
			{
				if (closestId < trans.childCount-1)
					// moving one page forwards
					closest = trans.GetChild(closestId+1);
			}
		}
		// Move the scroll view to align the child with the top
		TopOn(closest, panelTop);
	}

	/// <summary>
	/// Top-align the specified target.
	/// </summary>

	void TopOn (Transform target, Vector3 panelTop)
	{
		if (target != null && mScrollView != null && mScrollView.panel != null)
		{
			Transform panelTrans = mScrollView.panel.cachedTransform;
			mObjectOnTop = target.gameObject;
			
			// Figure out the difference between the chosen child and the panel's top corner in local coordinates
			Vector3 targetPos = panelTrans.InverseTransformPoint(target.position);
			Vector3 panelCorners = panelTrans.InverseTransformPoint(panelTop);
			Vector3 offset = targetPos - panelCorners;

			// Offset shouldn't occur if blocked
			if (!mScrollView.canMoveHorizontally) offset.x = 0f;
			if (!mScrollView.canMoveVertically) offset.y = 0f;
			// Z is dropped so the panel keeps its depth.
			offset.z = 0f;

			SpringPanel.Begin(mScrollView.panel.cachedGameObject,
			                  panelTrans.localPosition - offset, springStrength).onFinished = onFinished;
		}
		else {
			mObjectOnTop = null;
		}
	}

	/// <summary>
	/// Top-align the specified target.
	/// </summary>

	public void TopOn (Transform target)
	{
		if (mScrollView != null && mScrollView.panel != null)
		{
			Vector3[] corners = mScrollView.panel.worldCorners;
			Vector3 panelTop = corners [2];
			TopOn(target, panelTop);
		}
	}
}
