/*
 * Handles dragging an inventory item onto the character's mouth. When cloneOnDrag is set, only
 * food items start a drag: the first check stores the mouth position in UI space, and the drag
 * then works on a copy placed on the drag panel. That copy receives the mouth position, animation
 * controller, deselect button and start position. While the copy moves, its distance to the mouth
 * feeds the controller's ProximityToMouth. On release over a MouthDropSurface where UseItem
 * succeeds, the copy shrinks and is destroyed; in every other case reject messages go out and the
 * copy slides back to InitPos and is destroyed.
 */
using UnityEngine;
using System.Collections;

public class GameItemDragDrop : UIDragDropItem 
{
	public ModelEventHandler mAnimationController;
	public GameObject DeselectButton;

	public Vector3 CalculatedMouthPos = Vector3.zero;
	public Vector3 InitPos = Vector3.zero;
	/// <summary>
	/// Set on every cloning drag as the vertical screen-space distance the sprite is lifted; it is
	/// static, so the most recent drag's value is what any reader sees.
	/// </summary>
	public static float offsetDistance;

	/// <summary>
	/// Start the drag event and perform drag-n-drop if ellgible.
	/// </summary>

	protected override void StartDragging ()
	{

		if (!mDragging)
		{
				// Without cloning, no copy or mouth setup happens and the item itself starts
				// dragging at once.
				if(cloneOnDrag)
				{

#region CLEAR-400
					if(mAnimationController == null){
						mAnimationController = GameModule.Instance.CurrentCharacter.GetComponent<ModelEventHandler>();
					}
					// The mouth is projected through the main camera to viewport coordinates, then
					// back out through the UI camera, so it sits in the same space as the dragged
					// widget. z is zeroed so later distances are measured in the UI plane only.
					if(mAnimationController != null && mAnimationController.MouthNode != null){
						CalculatedMouthPos = Camera.main.WorldToViewportPoint(mAnimationController.MouthNode.transform.position);
						CalculatedMouthPos = UICamera.mainCamera.ViewportToWorldPoint(CalculatedMouthPos);
						CalculatedMouthPos.z = 0;
					}
					GameItemButton gameItemButton = gameObject.GetComponent<GameItemButton>();
					// Non-food items, or icons without a GameItemButton, return before
					// base.StartDragging, so no copy is made and no drag begins.
					if(gameItemButton == null || gameItemButton.gameItem.baseItem.itemType != BaseItem.ItemType.Food){
						return;
					}
					//Disable idle behavior
					GameModule.Instance.CurrentCharacter.IsEating = true;
					// Looked up once from the nearest ItemList parent and cached for later drags.
					if(DeselectButton == null){					
						ItemList parentList = NGUITools.FindInParents<ItemList>(gameObject);
						DeselectButton = parentList.DeselectButton;
					}
#endregion
					
					//Clone here
					base.StartDragging();
					
					// The copy made by base.StartDragging is read back from the current touch,
					// then moved under the drag panel with this icon's position, rotation and
					// scale.
					GameObject clone = UICamera.currentTouch.dragged;
					clone.transform.parent = ScreenManager.Instance.DragDropPanel.transform;
					clone.transform.position = transform.position;
					clone.transform.localRotation = transform.localRotation;
					clone.transform.localScale = transform.localScale;



					//Pull out the sprite from the icon
					GameObject itemSprite = clone.transform.Find("ItemSprite").gameObject;
					// The sprite is moved to its raised position only long enough to measure it on
					// screen, then put back so the tween can animate the lift. For example, with
					// dpi 326 and width 1536 the lift is 0.35 × 326 = 114.1 local units.
					Vector3 localPosition = itemSprite.transform.localPosition;
					float adjust = 0.35f;
					localPosition.y += adjust*Screen.dpi*1536f/Screen.width;
					Vector3 tempPos = itemSprite.transform.position;
					itemSprite.transform.localPosition = localPosition;
					Vector2 endPoint = Camera.main.WorldToScreenPoint(itemSprite.transform.position);
					itemSprite.transform.position = tempPos;
					Vector2 startPoint = Camera.main.WorldToScreenPoint(itemSprite.transform.position);
					TweenPosition tween = TweenPosition.Begin(itemSprite, 0.2f, localPosition);
					clone.GetComponent<GameItemButton>().blockScaleUpdate = true;
					TweenScale scaleTween = TweenScale.Begin(itemSprite, 0.4f, new Vector3(0.66f, 0.66f, 0.66f));
					offsetDistance = Mathf.Abs(startPoint.y) - Mathf.Abs(endPoint.y);
					GameItemButton cloneGameItemButton = clone.GetComponent<GameItemButton>();
					cloneGameItemButton.IsDragging = true;
					NGUITools.SetActive(cloneGameItemButton.usesRemainingLabel.gameObject, false);

#region CLEAR-411
					// The copy is a separate object, so the state gathered above is copied onto
					// it. Its UIDragScrollView is removed so that dragging the copy does not
					// scroll the item list.
					GameItemDragDrop cloneDragDrop = clone.GetComponent<GameItemDragDrop>();
					UIDragScrollView dragScroll = cloneDragDrop.GetComponent<UIDragScrollView>();
					if(dragScroll != null){
						Destroy(dragScroll);
					}
					cloneDragDrop.DeselectButton = DeselectButton;
					cloneDragDrop.CalculatedMouthPos = CalculatedMouthPos;
					cloneDragDrop.mAnimationController = mAnimationController;
					// Stores this icon's world position, which the release handler uses as the
					// return target.
					cloneDragDrop.InitPos = transform.position;

					//hides the close button
					NGUITools.SetActive(DeselectButton, false);				
					// Calling Start and then OnDragDropStart on the copy marks it as dragging and
					// sends OnItemDragStart from the copy rather than from this icon.
					cloneDragDrop.Start();
					cloneDragDrop.OnDragDropStart();
#endregion	
				}
				else
				{
					OnDragDropStart();
				}
		}
	}

	/// <summary>
	/// Notification sent when the drag operation begins.
	/// </summary>
	protected override void OnDragDropStart ()
	{
		MessageManager.SendToListeners(new Message(gameObject,MessageID.OnItemDragStart));
		mDragging = true;
		//Call the default functionallity of OnDragDropStart
		base.OnDragDropStart();
	}

	/// <summary>
	/// Notification sent when the drag event has ended.
	/// </summary>
	protected override void OnDragDropRelease (GameObject surface)
	{
		// The deselect button hidden at drag start is shown again on every release, whatever the
		// outcome.
		NGUITools.SetActive(DeselectButton, true);
		GameItemButton gameItemButton = gameObject.GetComponent<GameItemButton>();
		
		if(surface != null){	
			MouthDropSurface mouthSurface;
			mouthSurface = surface.GetComponent<MouthDropSurface>();
			if(mouthSurface != null){
				bool eaten = false;
				// A successful UseItem shrinks the copy over 0.2 s, destroys it when the tween
				// ends, and reports the item id. The early return skips the IsEating reset below.
				if(gameItemButton != null){
					eaten = gameItemButton.gameItem.UseItem();
					if(eaten){						
						TweenScale tween = TweenScale.Begin(gameObject, 0.2f, Vector3.zero); // Shrink to nothing
						EventDelegate.Add(tween.onFinished, DestroyClone, true); // On finished event destroy game object.
						MessageManager.SendToListeners (new Message (gameObject, MessageID.OnItemDraggedToMouth, gameItemButton.gameItem.baseItem.id16));
						return;
					}					
				} else {
					Debug.LogWarning("GameItemButton not present on dragged icon");
				}
			} else {
				// A drop on any surface that is not the mouth is treated the same as a drop on
				// nothing: a reject with DroppedOutsideMouth, then OnItemDraggedToMouth with -1.
				MessageManager.SendToListeners(new Message(gameItemButton.gameItem.gameObject, MessageID.OnRejectItem, GameItem.RejectGameItemReason.DroppedOutsideMouth.ToString()));
				MessageManager.SendToListeners(new Message(gameObject, MessageID.OnItemDraggedToMouth, -1));
			}
		}
		else
		{
			Debug.Log("Dropped outside of mouth!!!");
			MessageManager.SendToListeners(new Message(gameItemButton.gameItem.gameObject, MessageID.OnRejectItem, GameItem.RejectGameItemReason.DroppedOutsideMouth.ToString()));
			MessageManager.SendToListeners(new Message(gameObject, MessageID.OnItemDraggedToMouth, -1));
		}
		
		Debug.Log("OnDragDropRelease");
		GameModule.Instance.CurrentCharacter.IsEating = false;
		
		
		// When the item was dragged directly, it restores its button or collider and reparents to
		// a drop container if one is found, otherwise to its previous parent. It then refreshes
		// the grid and table references so they reposition.
		if (!cloneOnDrag)
		{
			// Re-enable the collider
			mTouch = UICamera.currentTouch;

			if (mButton != null)
			{
				mButton.isEnabled = true;
			}
			else if (mCollider != null)
			{
				mCollider.enabled = true;
			}
			else if (mCollider2D != null)
			{
				mCollider2D.enabled = true;
			}

			// Is there a drop container? Parent this object to it
			UIDragDropContainer container = surface ? NGUITools.FindInParents<UIDragDropContainer>(surface) : null;

			if (container != null)
			{
				// A container's reparentTarget takes priority over the container's own transform;
				// local z is zeroed after the move.
				mTrans.parent = (container.reparentTarget != null) ? container.reparentTarget : container.transform;
				Vector3 pos = mTrans.localPosition;
				pos.z = 0f;
				mTrans.localPosition = pos;
			}
			else
			{
				mTrans.parent = mParent;
			}

			// Update the grid and table references
			mParent = mTrans.parent;
			mGrid   = NGUITools.FindInParents<UIGrid>(mParent);
			mTable  = NGUITools.FindInParents<UITable>(mParent);

			// Re-enable the drag scroll view script
			if (mDragScrollView != null) StartCoroutine(EnableDragScrollView());

			// Notify the widgets that the parent has changed
			NGUITools.MarkParentAsChanged(gameObject);

			if (mTable != null) mTable.repositionNow = true;
			if (mGrid != null) mGrid.repositionNow = true;
			OnDragDropEnd();
		}
		else
		{
			// A rejected copy slides back to InitPos in world space over 0.2 s and is destroyed
			// when the tween finishes.
			TweenPosition tween = TweenPosition.Begin(gameObject, 0.2f, InitPos, true);
			EventDelegate.Add(tween.onFinished, DestroyClone, true); // On finished event destroy game object.
		}
	}


	/// <summary>
	/// Shrinks in steps to 0.75, 0.5, 0.25 and then zero scale, about 0.55 s in total, and then
	/// destroys the object.
	/// </summary>
	private IEnumerator EatSequence()
	{

		TweenScale.Begin(gameObject, 0.1f, Vector3.one*0.75f); //tween to smaller size
		yield return new WaitForSeconds(0.15f);
		TweenScale.Begin(gameObject, 0.1f, Vector3.one*0.5f); //tween again
		yield return new WaitForSeconds(0.15f);
		TweenScale.Begin(gameObject, 0.1f, Vector3.one*0.25f); //tween again
		yield return new WaitForSeconds(0.15f);
		TweenScale.Begin(gameObject, 0.1f, Vector3.zero); // Tween small to invisible
		yield return new WaitForSeconds(0.1f);
		DestroyClone();
	}

	private void DestroyClone()
	{
		Debug.Log("DestroyClone");
		NGUITools.Destroy(gameObject);
	}

	protected override void OnDragDropMove(Vector2 delta)
	{
		// The mouth distance is clamped to 0–1 and inverted, so 0.25 units away gives 0.75 and 1
		// unit or more gives 0.
		float proximity = Mathf.Clamp01((transform.position - CalculatedMouthPos).magnitude);
		mAnimationController.ProximityToMouth = 1f - proximity;
		base.OnDragDropMove(delta);
	}


	protected override void Update()
	{
		base.Update();		
	}
	
}
