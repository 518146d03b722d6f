/*
 * Runs a poke minigame on a fixed set of body spots. After the tutorial it sends a start animation
 * event and loops in DoStuff. Each round, every spot gets a negative button and one random spot
 * gets a positive one instead; the layout stays up, then all buttons are destroyed and a new
 * layout follows after a gap. HandleHit flies a throwable from below the screen onto the tapped
 * button. HandleReaction clears the buttons, sends a laugh or poke animation event and lengthens
 * the next pause by failureTime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterGameUI_AngryPokePrototype : BaseCharacterGameUI {
	
	[Header("Buttons")]
    public GameObject positive;
    public GameObject negative;
	
	[Header("Positions")]
	public List<Positions> possiblePositions;
	
	[Header("Throwable")]
	public GameObject positiveThrow;
	public GameObject negativeThrow;
	
	[Header("Timers")]
	public float intervalBetweenChanges;
	
	/// <summary>
	/// Set by HandleReaction; DoStuff then waits failureTime extra, once, before clearing.
	/// </summary>
	public bool waitForreaction;
	public float failureTime;
	
	Message message;
	
	public ButtonPlacement lastPlacement;
	public AngryTouchButton lastatb;
	
	public AnimationCurve yCurve;
	
	[System.Serializable]
	public class Positions
	{
		public Transform pos;
		public GameObject button;
		public ButtonPlacement placement;
	}	
	
	IEnumerator Start()
	{
		yield return StartCoroutine(ShowTutorial());
		
		message = new Message(this.gameObject,MessageID.AnimEvent,Character.AnimEvent.ANGRYTOUCH_V1_START.ToString());
        MessageManager.SendToListeners(message);
		
		StartCoroutine("DoStuff");
	}
	
	/// <summary>
	/// Change places the first layout 0.4 s in. Each loop keeps the layout for
	/// intervalBetweenChanges, adds failureTime if a reaction happened, clears, leaves the spots
	/// empty for another interval and lays out again. With interval 1 and no reaction, buttons show
	/// for 1 s and the spots stay empty for 1 s.
	/// </summary>
	IEnumerator DoStuff()
	{
		ClearAll();
		
		StartCoroutine("Change");
		
		while(true)
		{
			yield return new WaitForSeconds(intervalBetweenChanges);
			
			if(waitForreaction == true)
			{
				yield return new WaitForSeconds(failureTime);
				waitForreaction = false;
			}
			ClearAll();
			yield return new WaitForSeconds(intervalBetweenChanges);
			Randomize();
			yield return null;
		}
	}
	
	/// <summary>
	/// Destroys each slot's button but leaves the reference in the slot; Unity carries out Destroy
	/// at the end of the frame.
	/// </summary>
	void ClearAll()
	{
		foreach(Positions p in possiblePositions)
		{
			Destroy(p.button);
		}
	}
	
	IEnumerator Change()
	{
		yield return new WaitForSeconds(0.4f);
		Randomize();
	}
	
	/// <summary>
	/// Every slot first gets a negative button, then one random slot's button is swapped for a
	/// positive one, so each layout has a single positive button.
	/// </summary>
	void Randomize()
	{
		foreach(Positions p in possiblePositions)
		{
			p.button = NGUITools.AddChild(this.gameObject,negative);
			p.button.transform.position = p.pos.position;
			p.button.GetComponent<AngryTouchButton>().controller = this;
			p.button.GetComponent<AngryTouchButton>().placement = p.placement;
		}
		
		
		int rand = Random.Range(0,possiblePositions.Count);
		Destroy(possiblePositions[rand].button);
		possiblePositions[rand].button = NGUITools.AddChild(this.gameObject,positive);
		possiblePositions[rand].button.transform.position = possiblePositions[rand].pos.position;
		possiblePositions[rand].button.GetComponent<AngryTouchButton>().controller = this;
		possiblePositions[rand].button.GetComponent<AngryTouchButton>().placement = possiblePositions[rand].placement;
	}
	
	
	public void HandleHit(AngryTouchButton atb)
	{
		lastatb = atb;
		
		ShootItem(atb.transform);
	}
	
	/// <summary>
	/// The throwable's type follows the tapped button's btype; it starts at the button's x, 1500
	/// units below, in this object's local space.
	/// </summary>
	void ShootItem(Transform t)
	{
		GameObject throwable = null;
		
		if(lastatb.btype == ButtonType.GOOD)
		{
			throwable = NGUITools.AddChild(this.gameObject,positiveThrow);
		}
		else
		{
			throwable = NGUITools.AddChild(this.gameObject,negativeThrow);
		}
		
		throwable.transform.localPosition = new Vector3(t.localPosition.x,-1500,0);
		
		throwable.GetComponent<AngryTouchThrowable>().controller = this.gameObject;
		throwable.GetComponent<AngryTouchThrowable>().button = lastatb;
		
		Animate(throwable,t);
	}
	
	/// <summary>
	/// Flies to the button in 0.5 s with an overshooting ease, shrinks to half size, and calls
	/// FinishObject on the throwable when it arrives.
	/// </summary>
	void Animate(GameObject g, Transform target)
	{	
		iTween.MoveTo(g,iTween.Hash("position", target.transform.position,
			"time", 0.5f,
			"easetype",iTween.EaseType.easeOutBack,
			"oncompletetarget",g,
			"oncomplete","FinishObject"));
		
		
		iTween.ScaleTo(g,iTween.Hash("scale",new Vector3(0.5f,0.5f,0.5f),
		"speed",0.5f));
	}
	
	/// <summary>
	/// failureTime is the extra pause DoStuff adds before the next layout: 0.7 s after a bad
	/// button, 2 s after a good one.
	/// </summary>
	public void HandleReaction(AngryTouchButton atb)
	{
		lastPlacement = atb.placement;
		
		waitForreaction = true;
		
		ClearAll();
		
		StartCoroutine("InternalHandleReaction", atb);
		
		if(atb.btype == ButtonType.BAD)
		{
			failureTime = 0.7f;
		}
		else
		{
			failureTime = 2f;
		}
	}
	
	/// <summary>
	/// After 0.6 s, a bad button makes the character laugh; a good one sends the poke event for its
	/// placement, with LEFT_FOOT using the foot poke.
	/// </summary>
	IEnumerator InternalHandleReaction(AngryTouchButton atb)
	{
		yield return new WaitForSeconds(0.6f);
		
		if(atb.btype == ButtonType.BAD)
		{
			message = new Message(this.gameObject,MessageID.AnimEvent,Character.AnimEvent.ANGRYTOUCH_LAUGH.ToString());
        	MessageManager.SendToListeners(message);
		}
		else
		{
			switch(atb.placement)
			{
			case ButtonPlacement.BELLY:
			{
				message = new Message(this.gameObject,MessageID.AnimEvent,
					Character.AnimEvent.ANGRYTOUCH_BELLYPOKE.ToString());
       				MessageManager.SendToListeners(message);
				break;
			}
			
			case ButtonPlacement.HEAD:
			{
				message = new Message(this.gameObject,MessageID.AnimEvent,
					Character.AnimEvent.ANGRYTOUCH_HEADPOKE.ToString());
       				MessageManager.SendToListeners(message);
				break;
			}
			case ButtonPlacement.LEFT_FOOT:
			{
				message = new Message(this.gameObject,MessageID.AnimEvent,
					Character.AnimEvent.ANGRYTOUCH_FOOTPOKE.ToString());
       				MessageManager.SendToListeners(message);
				break;
			}
			case ButtonPlacement.LEFT_SHOULDER:
			{
				message = new Message(this.gameObject,MessageID.AnimEvent,
					Character.AnimEvent.ANGRYTOUCH_LEFTSHOULDERPOKE.ToString());
       				MessageManager.SendToListeners(message);
				break;
			}
			case ButtonPlacement.RIGHT_SHOULDER:
			{
				message = new Message(this.gameObject,MessageID.AnimEvent,
					Character.AnimEvent.ANGRYTOUCH_RIGHTSHOULDERPOKE.ToString());
       				MessageManager.SendToListeners(message);
				break;
			}
			}
		}
	}
	
	/// <summary>
	/// The game has no end of its own: leaving goes back to the character screen in its idle mood,
	/// as the poke trigger's way back does.
	/// </summary>
	public void CancelPlaying()
	{
		ScreenManager.Instance.SetScreen(ScreenType.CharacterScreen);
		GameModule.Instance.CurrentCharacter.GetComponent<ModelEventHandler>().ForceIdleState();
	}
	
	public bool shouldEvaluate;
	
	void Update()
	{
		if(shouldEvaluate)
		{
			
		}
	}
	
	/// <summary>
	/// Draws a 0.05-unit sphere at every slot in the editor.
	/// </summary>
	void OnDrawGizmos()
	{
		foreach(Positions p in possiblePositions)
		{
			Gizmos.DrawSphere(p.pos.position,0.05f);
		}
	}
	
	public enum ButtonPlacement
	{
		LEFT_FOOT, 
		HEAD,
		LEFT_SHOULDER,
		RIGHT_SHOULDER,
		BELLY
	}
	
	public enum ButtonType
	{
		GOOD, 
		BAD,
	}
}
