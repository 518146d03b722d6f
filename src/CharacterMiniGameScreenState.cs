/*
 * Screen state that also carries a game item. Two such states are equal only when their gameItem
 * fields are not different under != and the base comparison also holds.
 */
using UnityEngine;

public class CharacterMiniGameScreenState : ScreenState
{
	public GameItem gameItem;

	public CharacterMiniGameScreenState( int data ) : base( data )
	{}
	
	public override bool Equals( ScreenState other )
	{
		if( other == null )
		{
			return false;
		}
		
		CharacterMiniGameScreenState state = other as CharacterMiniGameScreenState;
		
		if( state == null )
		{
			return false;
		}
		
		if( state.gameItem != this.gameItem )
		{
			return false;
		}
		
		return base.Equals( other );
	}
}
