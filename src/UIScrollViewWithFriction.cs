/*
 * Extends the NGUI scroll view so that, with iOS drag emulation and momentum-and-spring, a drag
 * past the panel's limits moves the content less the further it is out of bounds. Drag turns each
 * touch movement into a world offset on the panel's plane, filters it by the movement mode, adds
 * it to momentum and moves the view. RestrictWithinBounds is the correction that Drag calls in the
 * other drag modes; it springs or jumps the content back by the panel's constrain offset.
 */
using UnityEngine;
using System.Xml.Serialization;

public class UIScrollViewWithFriction : UIScrollView
{
    /// <summary>
    /// Divided by the out-of-bounds distance and clamped to 0..1 to give the fraction of each drag
    /// step applied; larger values resist less.
    /// </summary>
    public float Friction = 10;

	public override void Drag ()
	{
		if (enabled && NGUITools.GetActive(gameObject) && mShouldMove)
		{
			// Records the touch driving this drag the first time through, while mDragID still
			// holds -10.
			if (mDragID == -10) mDragID = UICamera.currentTouchID;
			UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;

			if (smoothDragStart && !mDragStarted)
			{
				mDragStarted = true;
				// Touch delta already gathered before the drag began; subtracting it from the
				// touch position keeps the content from jumping by that amount.
				mDragStartOffset = UICamera.currentTouch.totalDelta;
			}

			Ray ray = smoothDragStart ?
				UICamera.currentCamera.ScreenPointToRay(UICamera.currentTouch.pos - mDragStartOffset) :
				UICamera.currentCamera.ScreenPointToRay(UICamera.currentTouch.pos);

			float dist = 0f;

			if (mPlane.Raycast(ray, out dist))
			{
				Vector3 currentPos = ray.GetPoint(dist);
				Vector3 offset = currentPos - mLastPos;
				mLastPos = currentPos;

				if (offset.x != 0f || offset.y != 0f || offset.z != 0f)
				{
					// Filtered in the scroll view's local space so the movement axes follow its
					// own orientation, then converted back to world space.
					offset = mTrans.InverseTransformDirection(offset);

					if (movement == Movement.Horizontal)
					{
						offset.y = 0f;
						offset.z = 0f;
					}
					else if (movement == Movement.Vertical)
					{
						offset.x = 0f;
						offset.z = 0f;
					}
					else if (movement == Movement.Unrestricted)
					{
						offset.z = 0f;
					}
					else
					{
						offset.Scale(customMovement);
					}
					offset = mTrans.TransformDirection(offset);
				}

				// Adjust the momentum
				mMomentum = Vector3.Lerp(mMomentum, mMomentum + offset * (0.01f * momentumAmount), 0.67f);

				// Move the scroll view
				if (!iOSDragEmulation || dragEffect != DragEffect.MomentumAndSpring)
				{
					MoveAbsolute(offset);
				}
				else
				{
					Vector3 constraint = mPanel.CalculateConstrainOffset(bounds.min, bounds.max);
                    if (!shouldMoveVertically)
                    {
                        // When the view can't move vertically, the clip offset is the distance
                        // used. E.g. Friction 10 and magnitude 40 give 0.25, so a quarter of the
                        // step is applied and momentum drops to a quarter. A zero magnitude gives
                        // infinity, which clamps to 1.
                        float calc = Mathf.Clamp01(1.0f / (mPanel.clipOffset.magnitude) * Friction);
                        MoveAbsolute(offset * calc);
                        mMomentum *= calc;
                    }
                    else
                    {
                        // Within one unit of the bounds the drag is applied in full.
                        if (constraint.magnitude > 1f)
                        {
                            float calc = Mathf.Clamp01(1.0f/(constraint.magnitude) * Friction);

                            MoveAbsolute(offset * calc);
                            mMomentum *= calc;
                        }
                        else
                        {
                            MoveAbsolute(offset);
                        }
                    }
				}

				// We want to constrain the UI to be within bounds
				if (restrictWithinPanel &&
				    mPanel.clipping != UIDrawCall.Clipping.None &&
				    dragEffect != DragEffect.MomentumAndSpring)
				{
					RestrictWithinBounds(true, canMoveHorizontally, canMoveVertically);
				}
			}
		}
	}

    public override bool RestrictWithinBounds(bool instant, bool horizontal, bool vertical)
    {
        Bounds b = bounds;
        Vector3 constraint = mPanel.CalculateConstrainOffset(b.min, b.max);

        if (!horizontal) constraint.x = 0f;
        if (!vertical) constraint.y = 0f;

        // Views that can't move vertically and use the spring effect first spring the panel toward
        // the local origin.
        if (!instant && !shouldMoveVertically && dragEffect == DragEffect.MomentumAndSpring)
        {
            SpringPanel.Begin(mPanel.gameObject, Vector3.zero, 13f);
        }

        // Offsets under about 0.32 units (0.1 squared magnitude) count as in bounds and return
        // false.
        if (constraint.sqrMagnitude > 0.1f)
        {

            if (!instant && dragEffect == DragEffect.MomentumAndSpring)
            {
                // Spring back into place
                Vector3 pos = (mTrans.localPosition + constraint);
                // The spring target is rounded to whole units on x and y.
                pos.x = Mathf.Round(pos.x);
                pos.y = Mathf.Round(pos.y);
                SpringPanel.Begin(mPanel.gameObject, pos, 13f);
            }
            else
            {
                // Jump back into place
                MoveRelative(constraint);
                // Momentum and scroll are cleared so continued motion doesn't undo the jump.
                mMomentum = Vector3.zero;
                mScroll = 0;
            }
            return true;
        }
        return false;
    }
}
