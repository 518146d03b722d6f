using UnityEngine;

public	class MiniGameXPCounter : MonoBehaviour
{
	public	UILabel			xpLabel;
	public	GameObject		xpIcon;

	/// <summary>
	/// Starts at -1, so the first SetXP call always updates the label, even for 0.
	/// </summary>
	private	int _xp = -1;
	
	public	void	SetXP( int xp )
	{
		if( _xp != xp )
		{
			_xp = xp;
			xpLabel.text = _xp.ToString();

			// A change to zero updates the label without the punch animation.
			if( _xp != 0 )
			{
				iTween.PunchScale( xpIcon, new Vector3( 1.15f, 1.15f, 1.15f ), 0.5f );
			}
		}
	}
}
