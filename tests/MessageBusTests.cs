/*
 * Checks that the message manager calls a listener's method by its string name, only for the
 * matching message ID, and stops calling it once the listener's game object is unregistered.
 */
using UnityEngine;
using Xunit;

public class MessageBusTests
{
	class Receiver : MonoBehaviour
	{
		public int calls;
		public string lastValue;
		void OnCoins(Message message) { calls++; lastValue = message.MessageValue; }
	}

	[Fact]
	public void MessageReachesHandlerByNameUntilUnregistered()
	{
		Engine.Reset();
		var receiver = new GameObject("receiver").AddComponent<Receiver>();
		MessageManager.RegisterListener(new Listener(MessageID.OnItemBought, receiver.gameObject, "OnCoins"));

		MessageManager.SendToListeners(new Message(null, MessageID.OnItemBought, "42"));
		// A different message ID must not reach the handler, so calls stays at 1.
		MessageManager.SendToListeners(new Message(null, MessageID.OnLevelUp, "other"));
		Assert.Equal(1, receiver.calls);
		Assert.Equal("42", receiver.lastValue);

		MessageManager.UnregisterListeners(receiver.gameObject);
		MessageManager.SendToListeners(new Message(null, MessageID.OnItemBought, "43"));
		Assert.Equal(1, receiver.calls);
	}
}
