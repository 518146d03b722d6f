// Stand-in for NGUI's drag and drop (Tasharen NGUI 3.x: UIDragDropItem with the game's protected virtual StartDragging, UIDragDropContainer).
using System.Collections;
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
	public bool cloneOnDrag = false;

	protected Transform mTrans;
	protected Transform mParent;
	protected Collider mCollider;
	protected Collider2D mCollider2D;
	protected UIButton mButton;
	protected UIRoot mRoot;
	protected UIGrid mGrid;
	protected UITable mTable;
	protected UICamera.MouseOrTouch mTouch;
	protected UIDragScrollView mDragScrollView;
	protected bool mDragging = false;

	protected virtual void Start()
	{
		mTrans = transform;
		mCollider = GetComponent<Collider>();
		mCollider2D = GetComponent<Collider2D>();
		mButton = GetComponent<UIButton>();
		mDragScrollView = GetComponent<UIDragScrollView>();
	}

	protected virtual void Update() { }

	void OnDragStart() { if (enabled && mTouch == null) StartDragging(); }

	protected virtual void StartDragging()
	{
		if (mDragging) return;
		if (cloneOnDrag)
		{
			GameObject clone = NGUITools.AddChild(transform.parent.gameObject, gameObject);
			clone.transform.localPosition = transform.localPosition;
			clone.transform.localRotation = transform.localRotation;
			clone.transform.localScale = transform.localScale;
			UICamera.currentTouch.dragged = clone;
		}
		else
		{
			mDragging = true;
			OnDragDropStart();
		}
	}

	void OnDrag(Vector2 delta)
	{
		if (!mDragging || !enabled || mTouch != UICamera.currentTouch) return;
		OnDragDropMove(delta * (mRoot != null ? mRoot.pixelSizeAdjustment : 1f));
	}

	void OnDragEnd()
	{
		if (!enabled || mTouch != UICamera.currentTouch) return;
		StopDragging(UICamera.hoveredObject);
	}

	public void StopDragging(GameObject go)
	{
		if (!mDragging) return;
		mDragging = false;
		OnDragDropRelease(go);
	}

	protected virtual void OnDragDropStart()
	{
		if (mDragScrollView != null) mDragScrollView.enabled = false;
		if (mButton != null) mButton.isEnabled = false;
		else if (mCollider != null) mCollider.enabled = false;
		else if (mCollider2D != null) mCollider2D.enabled = false;
		mTouch = UICamera.currentTouch;
		mParent = mTrans.parent;
		mRoot = NGUITools.FindInParents<UIRoot>(mParent);
		mGrid = NGUITools.FindInParents<UIGrid>(mParent);
		mTable = NGUITools.FindInParents<UITable>(mParent);
		Vector3 pos = mTrans.localPosition;
		pos.z = 0f;
		mTrans.localPosition = pos;
		TweenPosition tp = GetComponent<TweenPosition>();
		if (tp != null) tp.enabled = false;
		NGUITools.MarkParentAsChanged(gameObject);
		if (mTable != null) mTable.repositionNow = true;
		if (mGrid != null) mGrid.repositionNow = true;
	}

	protected virtual void OnDragDropMove(Vector2 delta) { mTrans.localPosition += (Vector3)delta; }

	protected virtual void OnDragDropRelease(GameObject surface)
	{
		if (cloneOnDrag) { NGUITools.Destroy(gameObject); return; }
		mTouch = null;
		if (mButton != null) mButton.isEnabled = true;
		else if (mCollider != null) mCollider.enabled = true;
		else if (mCollider2D != null) mCollider2D.enabled = true;
		UIDragDropContainer container = surface ? NGUITools.FindInParents<UIDragDropContainer>(surface) : null;
		if (container != null)
		{
			mTrans.parent = container.reparentTarget != null ? container.reparentTarget : container.transform;
			Vector3 pos = mTrans.localPosition;
			pos.z = 0f;
			mTrans.localPosition = pos;
		}
		else mTrans.parent = mParent;
		mParent = mTrans.parent;
		mGrid = NGUITools.FindInParents<UIGrid>(mParent);
		mTable = NGUITools.FindInParents<UITable>(mParent);
		if (mDragScrollView != null) StartCoroutine(EnableDragScrollView());
		NGUITools.MarkParentAsChanged(gameObject);
		if (mTable != null) mTable.repositionNow = true;
		if (mGrid != null) mGrid.repositionNow = true;
		OnDragDropEnd();
	}

	protected virtual void OnDragDropEnd() { }

	protected IEnumerator EnableDragScrollView()
	{
		yield return new WaitForEndOfFrame();
		if (mDragScrollView != null) mDragScrollView.enabled = true;
	}
}

public class UIDragDropContainer : MonoBehaviour
{
	public Transform reparentTarget;
}
