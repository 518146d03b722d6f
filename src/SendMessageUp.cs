/*
 * Sends the configured message to this object and every ancestor; missing receivers are ignored.
 */
using UnityEngine;

public class SendMessageUp : MonoBehaviour {

	public string message;

	public void SendUpwards () {
		gameObject.SendMessageUpwards(message, SendMessageOptions.DontRequireReceiver);
	}
}
