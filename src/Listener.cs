using System;
using UnityEngine;

/// <summary>
/// A registration on the message bus: the named method (or the given callback) on target is called for id.
/// </summary>
public class Listener
{
	public MessageID ID { get; private set; }
	public GameObject Target { get; private set; }
	public string MethodName { get; private set; }
	public Action Callback { get; private set; }

	public Listener(MessageID id, GameObject target, string methodName)
	{
		ID = id;
		Target = target;
		MethodName = methodName;
	}

	public Listener(MessageID id, GameObject target, Action callback)
	{
		ID = id;
		Target = target;
		Callback = callback;
	}

	/// <summary>
	/// Same message, target and handler: registering it twice has no effect.
	/// </summary>
	public bool Matches(Listener other)
	{
		return ID == other.ID && ReferenceEquals(Target, other.Target) && MethodName == other.MethodName && Equals(Callback, other.Callback);
	}

	public void Invoke(Message message)
	{
		if (Callback != null)
			Callback();
		else
			Target.SendMessage(MethodName, message, SendMessageOptions.DontRequireReceiver);
	}
}
