/*
 * Drives one clickable tile in the magic mirror game: it shows a region of a texture and passes
 * clicks to MagicMirrorGame.Instance.GameButtonOnClick. Awake caches the UITexture and records its
 * starting size, which TweenToInitWidthAndHeight later restores. Vibrate starts a one-second scale
 * jitter that Update runs. PlayFailure and PlaySuccess stop that jitter, then play an iTween punch
 * rotation or a shrink tween that reverses itself. Reset stops the jitter, removes tweens and
 * restores rotation and scale.
 */
using UnityEngine;

public class MagicMirrorGameButton : MonoBehaviour
{
	private int _Sprite = 0;

	private int initWidth;
	private int initHeight;

	private Vector3 punchScale = new Vector3( 0, 0, 30 );
	private float punchTime = 0.35f;
	private string failEasingType = "easeOutQuad";
	
	public Vector3 BaseRotation = Vector3.zero;
	
	private float angle = 0;
	private float speed = 0;
	
	private bool _shaking = false;
	
	public TweenScale SucessFeedbackTween;
	
	private UITexture texture;
	
	private float timeShaking = 0f;
	
	public int Sprite{
		get{return _Sprite;}
	}
	
	public int InitWidth{
		get{return initWidth;}
	}
	
	public int InitHeight{
	
		get{return initHeight;}
	}
	
	public int Width
	{
		get{return texture.width;}
		set{texture.width = value;}
	}
	
	public int Height
	{
		get{return texture.height;}
		set{texture.height = value;}
	}

	/// <summary>
	/// iSprite is kept only as an index that callers read back through Sprite; the texture and uv
	/// rect only change what is drawn.
	/// </summary>
	public void SetButton( int iSprite, Texture tex, Rect uv ){
		_Sprite = iSprite;
		
		texture.mainTexture = tex;
		texture.uvRect = uv;
	}
	
	void Awake()
	{
		texture = GetComponent<UITexture>();
		
		initWidth = texture.width;
		initHeight = texture.height;
		
		iTween.Init( gameObject );
	}

	// Update is called once per frame
	void Update()
	{
		if(_shaking)
		{
			// The jitter range narrows as time passes: at timeShaking 0 each axis scales randomly
			// in [1, 1.1], at 0.5 in [1, 1.05], and near 1 almost 1.
			float maxAngle = 1 + (0.1f * (1-timeShaking));
			transform.localScale = new Vector3(Random.Range(1, maxAngle), Random.Range(1, maxAngle), 1 );
			
			timeShaking += Time.deltaTime;
			// Shaking ends on the first frame after one second, and the counter is reset so a
			// later Vibrate starts from full strength.
			if(timeShaking > 1)
			{
				timeShaking = 0;
				_shaking = false;
			}
		}
	}

	public void OnClick()
	{
		MagicMirrorGame.Instance.GameButtonOnClick( this );
	}
	
	public void PlayFailure()
	{
		StopVibrating();
		
		// iTween punch rotation
		transform.localScale = Vector3.one;
        // Punches a 30-degree rotation about z for 0.35 seconds with quadratic ease-out.
        iTween.PunchRotation( gameObject, iTween.Hash( "amount", punchScale, "time", punchTime, "easetype", failEasingType ) ); 
	}
	
	public void Vibrate()
	{
		timeShaking = 0f;
		_shaking = true;
	}
	
	public void StopVibrating()
	{
		timeShaking = 0f;
		_shaking = false;
	}
	
	public void Reset()
	{
        StopVibrating();
        
		// This also returns tweeners on the button itself, so the success scale tween is destroyed
		// as well.
		UITweener[] tweeners = gameObject.GetComponentsInChildren<UITweener>();
		foreach( UITweener tweener in tweeners )
		{
			GameObject.Destroy( tweener );
		}
		transform.localRotation = Quaternion.identity;
		transform.localScale = Vector3.one;
	}
	
	public void PlaySuccess()
	{
		StopVibrating();
		
		SucessFeedbackTween = TweenScale.Begin( gameObject, 0.1f, Vector3.one * 0.9f );
		SucessFeedbackTween.method = UITweener.Method.EaseInOut;
		
		// Registered as one-shot, so repeated PlaySuccess calls do not pile up reverse callbacks.
		EventDelegate.Add( SucessFeedbackTween.onFinished, OnTweenComplete, true );
	}
	
	private void OnTweenComplete()
	{
		SucessFeedbackTween.method = UITweener.Method.EaseInOut;
		// Plays the 0.9 scale-down backwards, returning the button to the scale it had when the
		// tween began.
		SucessFeedbackTween.PlayReverse();
	}
	
	public void TweenToInitWidthAndHeight( float tweenTime )
	{
		TweenWidth.Begin( texture, tweenTime, initWidth );
		TweenHeight.Begin( texture, tweenTime, initHeight );
	}
	
	public void TweenToWidthAndHeight( float tweenTime, int widthAndHeight )
	{
		TweenWidth.Begin( texture, tweenTime, widthAndHeight );
		TweenHeight.Begin( texture, tweenTime, widthAndHeight );
	}
}
