// Stand-in for NGUI's layout and scrolling (Tasharen NGUI 3.x: UIScrollView with the game's virtual Drag/RestrictWithinBounds, UIDragScrollView, SpringPanel, UIGrid, UITable).
using System.Collections.Generic;
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
	public enum DragEffect { None, Momentum, MomentumAndSpring }
	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public bool restrictWithinPanel = true, smoothDragStart = true, iOSDragEmulation = true;
	public float momentumAmount = 35f;
	public UIProgressBar horizontalScrollBar, verticalScrollBar;
	public Vector2 customMovement = new Vector2(1f, 0f);
	public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
	public OnDragNotification onDragFinished;

	protected Transform mTrans;
	protected UIPanel mPanel;
	protected Plane mPlane;
	protected Vector3 mLastPos;
	protected bool mPressed;
	protected Vector3 mMomentum = Vector3.zero;
	/// <summary>
	/// In this stub mScroll is only ever reset to zero; NGUI adds mouse-wheel input to it through
	/// its Scroll method.
	/// </summary>
	protected float mScroll = 0f;
	protected Bounds mBounds;
	protected bool mCalculatedBounds, mShouldMove, mDragStarted;
	protected int mDragID = -10;
	protected Vector2 mDragStartOffset = Vector2.zero;

	public UIPanel panel { get { return mPanel; } }
	public Vector3 currentMomentum { get { return mMomentum; } set { mMomentum = value; mShouldMove = true; } }
	public virtual Bounds bounds
	{
		get
		{
			if (!mCalculatedBounds) { mCalculatedBounds = true; mTrans = transform; mBounds = NGUIMath.CalculateRelativeWidgetBounds(mTrans, mTrans); }
			return mBounds;
		}
	}
	public bool canMoveHorizontally { get { return movement == Movement.Horizontal || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.x != 0f); } }
	public bool canMoveVertically { get { return movement == Movement.Vertical || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.y != 0f); } }
	public virtual bool shouldMoveVertically
	{
		get
		{
			float size = bounds.size.y;
			if (mPanel.clipping == UIDrawCall.Clipping.SoftClip) size += mPanel.clipSoftness.y * 2f;
			return Mathf.RoundToInt(size - mPanel.height) > 0;
		}
	}

	void Awake()
	{
		mTrans = transform;
		mPanel = GetComponent<UIPanel>();
		if (mPanel != null && mPanel.clipping == UIDrawCall.Clipping.None) mPanel.clipping = UIDrawCall.Clipping.ConstrainButDontClip;
	}

	public bool RestrictWithinBounds(bool instant) { return RestrictWithinBounds(instant, true, true); }
	public virtual bool RestrictWithinBounds(bool instant, bool horizontal, bool vertical)
	{
		Bounds b = bounds;
		Vector3 c = mPanel.CalculateConstrainOffset(b.min, b.max);
		if (!horizontal) c.x = 0f;
		if (!vertical) c.y = 0f;
		if (c.sqrMagnitude <= 0.1f) return false;
		if (!instant && dragEffect == DragEffect.MomentumAndSpring)
		{
			Vector3 pos = mTrans.localPosition + c;
			pos.x = Mathf.Round(pos.x); pos.y = Mathf.Round(pos.y);
			SpringPanel.Begin(mPanel.gameObject, pos, 13f);
		}
		else { MoveRelative(c); mMomentum = Vector3.zero; mScroll = 0f; }
		return true;
	}

	public void DisableSpring() { SpringPanel sp = GetComponent<SpringPanel>(); if (sp != null) sp.enabled = false; }

	/// <summary>
	/// The updateScrollbars flag here only decides whether the transform moves; this stub never
	/// updates the assigned scroll bars, unlike NGUI, which syncs them to the content position.
	/// </summary>
	public virtual void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		if (mPanel == null) mPanel = GetComponent<UIPanel>();
		DisableSpring();
		Bounds b = bounds;
		if (b.min.x == b.max.x || b.min.y == b.max.y) return;
		Vector4 clip = mPanel.finalClipRegion;
		float hx = clip.z * 0.5f, hy = clip.w * 0.5f;
		Vector2 soft = mPanel.clipping == UIDrawCall.Clipping.SoftClip ? mPanel.clipSoftness : Vector2.zero;
		float ox = Mathf.Lerp(b.min.x + hx - soft.x, b.max.x - hx + soft.x, x), oy = Mathf.Lerp(b.max.y - hy + soft.y, b.min.y + hy - soft.y, y);
		if (!updateScrollbars)
		{
			Vector3 pos = mTrans.localPosition;
			if (canMoveHorizontally) pos.x += clip.x - ox;
			if (canMoveVertically) pos.y += clip.y - oy;
			mTrans.localPosition = pos;
		}
		if (canMoveHorizontally) clip.x = ox;
		if (canMoveVertically) clip.y = oy;
		mPanel.clipOffset = new Vector2(clip.x - mPanel.baseClipRegion.x, clip.y - mPanel.baseClipRegion.y);
	}

	public void ResetPosition()
	{
		if (!NGUITools.GetActive(this)) return;
		mCalculatedBounds = false;
		Vector2 pv = NGUIMath.GetPivotOffset(contentPivot);
		SetDragAmount(pv.x, 1f - pv.y, false);
		SetDragAmount(pv.x, 1f - pv.y, true);
	}

	public virtual void MoveRelative(Vector3 relative)
	{
		mTrans.localPosition += relative;
		Vector2 co = mPanel.clipOffset;
		co.x -= relative.x; co.y -= relative.y;
		mPanel.clipOffset = co;
	}

	public void MoveAbsolute(Vector3 absolute)
	{
		MoveRelative(mTrans.InverseTransformPoint(absolute) - mTrans.InverseTransformPoint(Vector3.zero));
	}

	public void Press(bool pressed)
	{
		if (smoothDragStart && pressed) { mDragStarted = false; mDragStartOffset = Vector2.zero; }
		if (!enabled || !NGUITools.GetActive(gameObject)) return;
		if (!pressed && mDragID == UICamera.currentTouchID) mDragID = -10;
		mCalculatedBounds = false;
		mShouldMove = true;
		mPressed = pressed;
		if (pressed)
		{
			mMomentum = Vector3.zero;
			mScroll = 0f;
			DisableSpring();
			mLastPos = mTrans.position;
			mPlane = new Plane(mTrans.rotation * Vector3.back, mLastPos);
			Camera cam = UICamera.currentCamera;
			float dist;
			if (cam != null && UICamera.currentTouch != null)
			{
				Ray ray = cam.ScreenPointToRay(UICamera.currentTouch.pos);
				if (mPlane.Raycast(ray, out dist)) mLastPos = ray.GetPoint(dist);
			}
			Vector2 co = mPanel.clipOffset;
			co.x = Mathf.Round(co.x); co.y = Mathf.Round(co.y);
			mPanel.clipOffset = co;
			Vector3 v = mTrans.localPosition;
			v.x = Mathf.Round(v.x); v.y = Mathf.Round(v.y);
			mTrans.localPosition = v;
		}
		else
		{
			if (restrictWithinPanel && mPanel.clipping != UIDrawCall.Clipping.None && dragEffect == DragEffect.MomentumAndSpring)
				RestrictWithinBounds(false, canMoveHorizontally, canMoveVertically);
			if (onDragFinished != null) onDragFinished();
		}
	}

	public virtual void Drag()
	{
		if (!enabled || !NGUITools.GetActive(gameObject) || !mShouldMove || UICamera.currentCamera == null) return;
		if (mDragID == -10) mDragID = UICamera.currentTouchID;
		UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;
		if (smoothDragStart && !mDragStarted)
		{
			mDragStarted = true;
			mDragStartOffset = UICamera.currentTouch.totalDelta;
		}
		Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.currentTouch.pos - (smoothDragStart ? mDragStartOffset : Vector2.zero));
		float dist;
		if (!mPlane.Raycast(ray, out dist)) return;
		Vector3 cur = ray.GetPoint(dist);
		Vector3 offset = cur - mLastPos;
		mLastPos = cur;
		if (offset.x != 0f || offset.y != 0f || offset.z != 0f)
		{
			offset = mTrans.InverseTransformDirection(offset);
			if (movement == Movement.Horizontal) { offset.y = 0f; offset.z = 0f; }
			else if (movement == Movement.Vertical) { offset.x = 0f; offset.z = 0f; }
			else if (movement == Movement.Unrestricted) offset.z = 0f;
			else offset.Scale(customMovement);
			offset = mTrans.TransformDirection(offset);
		}
		mMomentum = Vector3.Lerp(mMomentum, mMomentum + offset * (0.01f * momentumAmount), 0.67f);
		if (!iOSDragEmulation || dragEffect != DragEffect.MomentumAndSpring) MoveAbsolute(offset);
		else if (mPanel.CalculateConstrainOffset(bounds.min, bounds.max).magnitude > 1f) { MoveAbsolute(offset * 0.5f); mMomentum *= 0.5f; }
		else MoveAbsolute(offset);
		if (restrictWithinPanel && mPanel.clipping != UIDrawCall.Clipping.None && dragEffect != DragEffect.MomentumAndSpring)
			RestrictWithinBounds(true, canMoveHorizontally, canMoveVertically);
	}

	void LateUpdate()
	{
		float delta = Time.unscaledDeltaTime;
		if (mShouldMove && !mPressed)
		{
			if (mMomentum.magnitude > 0.0001f)
			{
				MoveAbsolute(NGUIMath.SpringDampen(ref mMomentum, 9f, delta));
				if (restrictWithinPanel && mPanel.clipping != UIDrawCall.Clipping.None) RestrictWithinBounds(false, canMoveHorizontally, canMoveVertically);
			}
			else
			{
				mScroll = 0f;
				mMomentum = Vector3.zero;
				SpringPanel sp = GetComponent<SpringPanel>();
				if (sp != null && sp.enabled) return;
				mShouldMove = false;
			}
		}
		else mScroll = 0f;
		NGUIMath.SpringDampen(ref mMomentum, 9f, delta);
	}
}

/// <summary>
/// There is no OnScroll handler here, so mouse-wheel input never reaches the scroll view, unlike
/// NGUI's UIDragScrollView, which forwards it.
/// </summary>
public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
	void Start() { if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject); }
	void OnPress(bool pressed) { if (scrollView != null && enabled && NGUITools.GetActive(gameObject)) scrollView.Press(pressed); }
	void OnDrag(Vector2 delta) { if (scrollView != null && NGUITools.GetActive(this)) scrollView.Drag(); }
}

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();
	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	void Update()
	{
		UIPanel panel = GetComponent<UIPanel>();
		Transform t = transform;
		Vector3 before = t.localPosition;
		Vector3 after = NGUIMath.SpringLerp(before, target, strength, Time.unscaledDeltaTime);
		bool done = (after - target).sqrMagnitude < 0.01f;
		if (done) { after = target; enabled = false; }
		t.localPosition = after;
		if (panel != null) { Vector2 co = panel.clipOffset; co.x -= after.x - before.x; co.y -= after.y - before.y; panel.clipOffset = co; }
		if (done && onFinished != null) onFinished();
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}

/// <summary>
/// NGUI's UIGrid arranges children in rows or columns by cellWidth, cellHeight and maxPerLine, with
/// optional sorting; this stub puts every active child in one horizontal row, cellWidth apart in
/// child order, so three children land at x = 0, 200 and 400.
/// </summary>
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	bool mReposition;

	public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

	void Start() { Reposition(); }
	void Update() { if (mReposition) Reposition(); }

	public void Reposition()
	{
		mReposition = false;
		int x = 0;
		foreach (Transform t in NGUITools.ChildList(transform))
			t.localPosition = new Vector3(cellWidth * x++, 0f, t.localPosition.z);
	}
}

/// <summary>
/// NGUI's UITable also applies padding, sorting, direction and pivot; this stub packs active
/// children left to right and top down into columns and rows with none of these.
/// </summary>
public class UITable : MonoBehaviour
{
	public int columns = 0;
	bool mReposition;

	public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

	void Start() { Reposition(); }
	void LateUpdate() { if (mReposition) Reposition(); }

	public void Reposition()
	{
		mReposition = false;
		List<Transform> list = NGUITools.ChildList(transform);
		int n = list.Count, cols = columns > 0 ? Mathf.Min(columns, n) : n, rows = cols > 0 ? (n + cols - 1) / cols : 0;
		Bounds[] b = new Bounds[n];
		float[] colMin = new float[cols], colMax = new float[cols], rowMin = new float[rows], rowMax = new float[rows];
		for (int i = 0; i < n; ++i)
		{
			Bounds bi = NGUIMath.CalculateRelativeWidgetBounds(list[i], list[i]);
			Vector3 s = list[i].localScale;
			bi = new Bounds(Vector3.Scale(bi.center, s), Vector3.Scale(bi.size, s));
			b[i] = bi;
			int c = i % cols, r = i / cols;
			colMin[c] = Mathf.Min(colMin[c], bi.min.x); colMax[c] = Mathf.Max(colMax[c], bi.max.x);
			rowMin[r] = Mathf.Min(rowMin[r], bi.min.y); rowMax[r] = Mathf.Max(rowMax[r], bi.max.y);
		}
		float xOff = 0f, yOff = 0f;
		for (int i = 0; i < n; ++i)
		{
			int c = i % cols, r = i / cols;
			if (c == 0 && i > 0) { xOff = 0f; yOff += rowMax[r - 1] - rowMin[r - 1]; }
			Vector3 pos = list[i].localPosition;
			pos.x = xOff - b[i].min.x;
			pos.y = -yOff - b[i].max.y;
			list[i].localPosition = pos;
			xOff += colMax[c] - colMin[c];
		}
	}
}
