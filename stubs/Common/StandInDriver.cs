// Shared plumbing of the SDK stand-ins (no library): runs their callbacks a frame later and ticks per-frame work, as each SDK's own callback object would.
using System;
using System.Collections.Generic;
using UnityEngine;

internal class StandInDriver : MonoBehaviour
{
	static StandInDriver instance;
	readonly List<KeyValuePair<int, Action>> queue = new List<KeyValuePair<int, Action>>();
	readonly List<Action> ticks = new List<Action>();

	static StandInDriver Get()
	{
		if (instance == null)
		{
			GameObject go = new GameObject("StandInDriver");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<StandInDriver>();
		}
		return instance;
	}

	/// <summary>Runs the action on a later frame (at least one frame from now).</summary>
	internal static void Later(Action action, int frames = 1)
	{
		Get().queue.Add(new KeyValuePair<int, Action>(Time.frameCount + Math.Max(1, frames), action));
	}

	/// <summary>Calls the action every frame.</summary>
	internal static void EveryFrame(Action action)
	{
		StandInDriver driver = Get();
		if (!driver.ticks.Contains(action))
			driver.ticks.Add(action);
	}

	void Update()
	{
		foreach (Action tick in ticks.ToArray())
			tick();
		for (int i = 0; i < queue.Count;)
		{
			if (queue[i].Key > Time.frameCount)
			{
				i++;
				continue;
			}
			Action action = queue[i].Value;
			queue.RemoveAt(i);
			action();
		}
	}
}
