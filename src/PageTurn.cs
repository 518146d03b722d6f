/*
 * Drives a page turn on the parent BookScreen from a tap or a drag. position runs from 0 at the
 * left to 1 at the right, and it sets the x position and width of the page-turn texture. Mouse
 * down starts tracking. During the hold window, Update eases the page from its rest side toward
 * the pointer, and after that the page follows the pointer. On release, a tap or a drag past the
 * middle turns the page with an iTween value tween; otherwise the page tweens back. The tween
 * calls tweenOnUpdateCallBack on every step, and its completion handler changes the page.
 */
using UnityEngine;

public class PageTurn : MonoBehaviour 
{
	private BookScreen bookScreen;
	public UITexture pageTurnTex;
	public bool forwardDirection;		// Towards left
	public float dragHoldDuration = 0.2f;
	public float pageTurnTime = 0.25f;
	public float mouseDownTime;
	
	/// <summary>
	/// The tween ends sit just outside the 0..1 range that dragging is clamped to.
	/// </summary>
	private float targetPositionRight = 1.10f;
	private float targetPositionLeft = -0.10f;
	/// <summary>
	/// This value is static, so it is shared by every instance, and Awake overwrites it from the
	/// UIRoot manual width.
	/// </summary>
	public static float uiScreenWidth = 1536f;	
	
	private float position;			// 0 = left, 1 = right
	
	private Vector3 pageTurnTexScale = Vector3.one;
	
	
	
	
	public bool isMouseDown;
	private bool isTweening;
	
	void Awake()
	{
		UIRoot root = NGUITools.FindInParents<UIRoot>(this.gameObject);
		uiScreenWidth = root.manualWidth;
		if( root.fitWidth == false )
		{
			WelteTix.DebugLog.Warning("Page turn component doesn't not currentloy support anything but fitWidth option here", WelteTix.DebugType.General );
		}
		
		bookScreen = NGUITools.FindInParents<BookScreen>(this.gameObject);
		iTween.Init( this.gameObject );

	}
	
	
	

	
	public bool IsDragging
	{
		// Becomes true only after the press is held past dragHoldDuration. For example, with a
		// press at 3.0s and a 0.2s hold, dragging starts after 3.2s.
		get{ return isMouseDown && Time.time > IsDraggingTime; }
	}
	
	
	public float Position
	{
		get { return position; }
	}
	
	public float PositionScrollOffSet
	{
		// Maps the clamped position so that 1 gives 0 and 0 gives minus the screen width. For
		// example, 0.5 with a width of 1536 gives -768.
		get{ return (Mathf.Clamp01(Position) - 1.0f) * uiScreenWidth; }
	}
	
	
	
	void OnEnable()
	{
		isMouseDown = false;
		// A forward turner rests at the right and a backward one at the left.
		position = forwardDirection ? 1.0f : 0.0f;
	}
	
	public void OnMouseDown()
	{
		if( bookScreen.IsPageTurning || bookScreen.IsInteractionBlocked )
		{
			return;
		}
		
		isMouseDown = true;
		mouseDownTime = Time.time;
	}
	
	public void OnMouseUp()
	{
		if( bookScreen.IsPageTurning || bookScreen.IsInteractionBlocked )
		{
			// Clears the press even when the release is ignored, so Update stops following the
			// pointer.
			isMouseDown = false;
			return;
		}
		
		// A release inside the hold window counts as a tap.
		if( IsDragging == false )
		{
			// A tap!
			OnTap();
			isMouseDown = false;
			return; 
		}
		
		isMouseDown = false;
		
		if( forwardDirection )
		{
			// A forward page travels leftward, so releasing left of the middle completes the turn.
			if( position < 0.5f )
			{
				TurnPage();
				return;
			}
			else
			{
				CancelTurnPage();
			}
		}
		else
		{
			if( position > 0.5f )
			{
				TurnPage();
				return;
			}
			else
			{
				CancelTurnPage();
			}			
		}
	}
	
	
	
	private void OnTap()
	{
		if( IsDragging || bookScreen.IsPageTurning )
			return;
		
		TurnPage();
	}
	
	
	private float TargetPosition
	{
		// Forward pages finish just past the left and reset just past the right; backward pages do
		// the reverse.
		get{ return forwardDirection ? targetPositionLeft : targetPositionRight; }
	}
	
	private float ResetPosition
	{
		get{ return forwardDirection ? targetPositionRight : targetPositionLeft; }
	}
	
	
	private bool IsLastPage
	{
		get{ return GameModule.Instance.CurrentPage >= StoryBookDataManager.Instance.GetHighestPageNumber(); }
	}
	
	private bool IsFirstPage
	{
		get{ return GameModule.Instance.CurrentPage <= 1; }
	}
	
	
	
	private void TurnPage()
	{
		// At either end of the book, the turn becomes a cancel, so the page springs back.
		if( ( forwardDirection && IsLastPage ) || ( !forwardDirection && IsFirstPage ) )
		{
			CancelTurnPage();
			return;
		}

		
		EnablePage();
		UpdatePageTurnTexturePosition();
		isTweening = true;
		// iTween calls the onupdate and oncomplete handlers by their names as strings, so renaming
		// those methods breaks the tween.
		iTween.ValueTo( this.gameObject, iTween.Hash( 
			  "from", position, "to", TargetPosition, "time", pageTurnTime, "onupdatetarget", gameObject, "onupdate", "tweenOnUpdateCallBack", "easetype", iTween.EaseType.easeOutQuad,
			  "oncomplete", "OnFinishedTurnPage"  ));
		
		bookScreen.PlayPageTurnSound();
		
			
	}
	
	private void CancelTurnPage()
	{		
		UpdatePageTurnTexturePosition();
		isTweening = true;
		iTween.ValueTo( this.gameObject, iTween.Hash( 
			  "from", position, "to", ResetPosition, "time", pageTurnTime, "onupdatetarget", gameObject, "onupdate", "tweenOnUpdateCallBack", "easetype", iTween.EaseType.easeOutQuad,
			  "oncomplete", "OnFinishedCancelTurnPage"  ));
		
		bookScreen.PlayPageTurnSound();
	}
	
		
	/// <summary>
	/// Hides the page that was revealed during the drag.
	/// </summary>
	private void OnFinishedCancelTurnPage()
	{	
		isTweening = false;
		EnablePage( false );
	}
	
	public bool IsTweening
	{
		get{return isTweening;}
	}
	
	
	
	private void OnFinishedTurnPage()
	{
		isTweening = false;
		isMouseDown = false;
		if( forwardDirection )
		{
			NGUITools.FindInParents<BookScreen>(this.gameObject).SetNextPage();
			// Puts position back on the rest side so that the next turn starts from there.
			position = 1f;
		}
		else
		{
			NGUITools.FindInParents<BookScreen>(this.gameObject).SetPreviousPage();
			position = 0f;
		}	
	}
	
	
	
	
	private void tweenOnUpdateCallBack( float newValue )
	{
		position = newValue;
		UpdatePageTurnTexturePosition();
	}
	
	
	
	private void UpdatePageTurnTexturePosition()
	{
		// Set page turn texture x position
		float xPosition = (position - 0.5f) * uiScreenWidth;
		Vector3 posistion = pageTurnTex.transform.localPosition;
		posistion.x = xPosition;
		pageTurnTex.transform.localPosition = posistion;
		
		// Set scale of texture
		pageTurnTexScale.x = 2f-position;
		pageTurnTex.transform.localScale = pageTurnTexScale;
	}
	
	
	
	
	private float IsDraggingTime
	{
		get{ return mouseDownTime + dragHoldDuration; }
	}
	
	void Update()
	{
		if( isMouseDown )
		{
			if( IsDragging == false )
			{
				// Held but not long enough yet to be a drag
				float positionFade = (IsDraggingTime - Time.time)/dragHoldDuration;
				positionFade = 1f - Mathf.Clamp01( positionFade );
				float targetPosition = Mathf.Clamp01(Input.mousePosition.x / Screen.width);
				position = Mathf.Lerp( ResetPosition, targetPosition, positionFade );
			}
			else
			{
				// Dragging page turn
				position = Input.mousePosition.x;
				position = Mathf.Clamp01( position / Screen.width );
			}
			
			// Keeps the target page revealed for as long as the press is held.
			EnablePage();
			UpdatePageTurnTexturePosition();
			
		}
		
		
		
	}
	
	
	private void EnablePage( bool onOff = true )
	{
		if( forwardDirection )
		{
			bookScreen.SetNextPageActive( onOff );
		}
		else
		{
			bookScreen.SetPrevPageActive( onOff );
		}
	}
}
