/*
 * Toggles the time, gold and XP counter widgets and forwards values to them; each toggle
 * repositions the child UITable so the visible counters are laid out again.
 */
using UnityEngine;

public class MiniGameCounters : MonoBehaviour 
{
	public	MiniGameTimeCounter	TimeCounter;
	public MiniGameGoldCounter	GoldCounter;
	public MiniGameXPCounter	XPCounter;

	UITable table;

	/// <summary>
	/// The Enable methods depend on this lookup, so they must not run before Awake.
	/// </summary>
	void Awake()
	{
		table = gameObject.GetComponentInChildren<UITable>();
	}
	
	public	void	EnableTimeCounter( bool onOff )
	{
		NGUITools.SetActive( TimeCounter.gameObject, onOff );
		UpdateTable();
	}
	
	public	void	EnableGoldCounter( bool onOff )
	{
		NGUITools.SetActive( GoldCounter.gameObject, onOff );
		UpdateTable();
	}
	
	public	void	EnableXPCounter( bool onOff )
	{
		NGUITools.SetActive( XPCounter.gameObject, onOff );
		UpdateTable();
	}

	private void UpdateTable()
	{
		table.Reposition();
	}
	
	public void		SetTime( float time )
	{
		TimeCounter.SetTime(time);
	}

	public void		SetXP( int XP )
	{
		XPCounter.SetXP(XP);
	}

	public	void	SetGold( int gold )
	{
		GoldCounter.SetGold(gold);
	}
}
