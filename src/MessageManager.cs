/*
 * Routes each message by its MessageID to the listeners registered for it. Listeners stay until
 * they are unregistered; those whose GameObject was destroyed are dropped at the next send to
 * their id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Static publish/subscribe bus: listeners registered per MessageID are called by name on their GameObject.
/// </summary>
public static class MessageManager
{
	private static readonly Dictionary<MessageID, List<Listener>> listeners = new Dictionary<MessageID, List<Listener>>();

	public static void RegisterListener(Listener listener)
	{
		List<Listener> list;
		if (!listeners.TryGetValue(listener.ID, out list))
		{
			list = new List<Listener>();
			listeners[listener.ID] = list;
		}
		// Registering a matching listener again is ignored, so it still gets one call per message.
		if (!list.Exists(l => l.Matches(listener)))
			list.Add(listener);
	}

	public static void RegisterListener(MessageID id, GameObject target, string methodName)
	{
		RegisterListener(new Listener(id, target, methodName));
	}

	public static void RegisterListener(MessageID id, GameObject target, Action callback)
	{
		RegisterListener(new Listener(id, target, callback));
	}

	public static void UnregisterListener(Listener listener)
	{
		List<Listener> list;
		if (listener != null && listeners.TryGetValue(listener.ID, out list))
			list.RemoveAll(l => l.Matches(listener));
	}

	public static void UnregisterListeners(GameObject target)
	{
		foreach (List<Listener> list in listeners.Values)
			list.RemoveAll(l => ReferenceEquals(l.Target, target));
	}

	public static void SendToListeners(MessageID id, GameObject source)
	{
		SendToListeners(new Message(source, id));
	}

	public static void SendToListeners(Message message)
	{
		List<Listener> list;
		if (!listeners.TryGetValue(message.ID, out list))
			return;
		// A copy is walked so handlers may register or unregister during a send; the Contains
		// check skips listeners removed earlier in the same send.
		foreach (Listener listener in list.ToArray())
		{
			if (!list.Contains(listener))
				continue;
			// A destroyed GameObject compares equal to null in Unity, so its listeners are dropped
			// here instead of called.
			if (listener.Target == null)
			{
				list.Remove(listener);
				continue;
			}
			listener.Invoke(message);
		}
	}
}
