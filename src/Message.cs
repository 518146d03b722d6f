using UnityEngine;

/// <summary>
/// Payload passed to the listeners of a MessageID: the sender and an optional string or int value.
/// </summary>
public class Message
{
	public GameObject Source { get; private set; }
	public MessageID ID { get; private set; }
	public string MessageValue { get; private set; }
	public int intMessageValue { get; private set; }

	public Message(GameObject source, MessageID id)
	{
		Source = source;
		ID = id;
	}

	public Message(GameObject source, MessageID id, string value) : this(source, id)
	{
		MessageValue = value;
	}

	public Message(GameObject source, MessageID id, int value) : this(source, id)
	{
		intMessageValue = value;
	}
}
