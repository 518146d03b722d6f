/*
 * Shows gold on a label and skips repeated values; the -1 start makes the first call always
 * update, and nonzero values punch-scale the icon.
 */
using UnityEngine;

public	class MiniGameGoldCounter : MonoBehaviour
{
	public	UILabel			goldLabel;
	public	GameObject		goldIcon;

	private	int _gold = -1;
	
	public	void	SetGold( int gold )
	{
		if( _gold != gold )
		{
			_gold = gold;
			goldLabel.text = _gold.ToString();
			
			OnGoldChangedValue();
		}
	}
	
	private	void	OnGoldChangedValue()
	{
		if( _gold != 0 )
		{
			iTween.PunchScale( goldIcon, new Vector3( 1.15f, 1.15f, 1.15f ), 0.5f );
		}
	}
}
