/*
 * Turns taps on the swamp sign and rocks into broadcast messages that carry this GameObject, each
 * with its own message ID, for listeners elsewhere to act on.
 */
using UnityEngine;

public class SwampEventHandler : MonoBehaviour {

	public AudioClip doorknockClip;

	// Touch events
	public void TapDoor() {      
	}
	
	public void TapSign() {
		MessageManager.SendToListeners( new Message( this.gameObject, MessageID.EnvironamentTapSign ) );
	}
	
	public void TapForegroundRock() {
		MessageManager.SendToListeners( new Message( this.gameObject, MessageID.EnvironamentTapForegroundRock ) );		
	}
	
	public void TapBackgroundRock() {
		MessageManager.SendToListeners( new Message( this.gameObject, MessageID.EnvironamentTapBackgroundRock ) );
		
	}
}
