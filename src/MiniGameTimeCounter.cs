using UnityEngine;

public	class MiniGameTimeCounter : MonoBehaviour
{
	public	UILabel			timeLabel;
	public	GameObject		timeIcon;

	/// <summary>
	/// While set, the clock icon punches on every second that ticks off.
	/// </summary>
	public	bool			animateTimer;

	private	int _time = -1;

	void	Awake()
	{
		MessageManager.RegisterListener( new Listener( MessageID.MiniGameStartTimeCounterAnimation, gameObject, "StartAnimation" ) );
		MessageManager.RegisterListener( new Listener( MessageID.MiniGameStopTimeCounterAnimation, gameObject, "StopAnimation" ) );
	}

	void	OnDestroy()
	{
		MessageManager.UnregisterListeners( gameObject );
	}

	public	void	SetTime( float time )
	{
		// Whole seconds, rounded up and never below zero.
		int seconds = Mathf.Max( 0, Mathf.CeilToInt( time ) );
		if( _time != seconds )
		{
			_time = seconds;
			timeLabel.text = _time.ToString();

			if( animateTimer )
			{
				iTween.PunchScale( timeIcon, new Vector3( 1.15f, 1.15f, 1.15f ), 0.5f );
			}
		}
	}

	void	StartAnimation()
	{
		animateTimer = true;
	}

	void	StopAnimation()
	{
		animateTimer = false;
	}
}
