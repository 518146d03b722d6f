using WelteTix;
using UnityEngine;

/// <summary>
/// Handles a text label that moves until it fades out and then returns to the pool.
/// </summary>
public class MovingFadedLabel : Poolable
{
	/// <summary>
	/// Inspector value of moveBy, kept so ResetMoveValue can restore it after callers change
	/// moveBy.
	/// </summary>
	private Vector3 ogMoveBy;
	public Vector3 moveBy;
	public UILabel label;
	public TweenAlpha alphaTween;
	public float Scaling = 2f;
	
	// Use this for initialization
	void Awake ()
	{
		ogMoveBy = moveBy;
	}
	
	// Animate the label.
	public void Animate()
	{
		// Stop tweens so we don't cause confusion
		iTween.Stop(gameObject);

		// cache our tweener if we haven't already
		if (alphaTween == null)
		{
			alphaTween = GetComponent<TweenAlpha>();
		}

		// cache our label if we haven't already
		if (label == null)
		{
			label = GetComponent<UILabel>();
		}

		iTween.MoveAdd(gameObject, iTween.Hash("amount", moveBy, "time", 10));
		// Scale grows by Scaling (2 unless the caller sets it) from the current scale over 3 s. Reset
		// puts it back to one, so each pooled use grows from 1 rather than compounding.
		iTween.ScaleTo(gameObject, iTween.Hash("scale", transform.localScale * Scaling, "time", 3f));
		// Rewind before playing so a reused label fades again from its start alpha instead of
		// staying at the end value.
		alphaTween.ResetToBeginning();
		alphaTween.PlayForward();
	}
	
	void OnDisable()
	{
		// Stop animating if we get turned off.
        iTween.Stop(gameObject);
	}

	// Pool me after fading
	public void FinishedFading()
	{
		// add me back to the pool
		PoolMe(gameObject);
	}

	// go back to the original value
	public void ResetMoveValue()
	{
		moveBy = ogMoveBy;
	}

    // sets GameObject back to default values
    public override void Reset()
    {
        // reset fade
        label.alpha = 1;

        // reset scale
        transform.localScale = Vector3.one;

    }

    // set the displayed text
    public void SetLabel(string text)
    {
        // set the label's text
        this.label.text = text;
    }
}
