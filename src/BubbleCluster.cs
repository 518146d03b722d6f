using System;
using UnityEngine;

/// <summary>
/// Parent of a group of PussBubbles: their colliders are on only while a grooming tool is held,
/// and the bellow blows them away.
/// </summary>
public class BubbleCluster : MonoBehaviour
{
	public static float ShakeTime = .5f;

	public event Action<bool> OnToggleCollider;

	[HideInInspector]
	public CharacterGameUI_PussGrooming PussGrooming;

	void Start()
	{
		PussGrooming.OnObjectSelected.AddListener(OnObjectSelected);
		PussGrooming.OnObjectReleasedEvent.AddListener(OnObjectReleased);
	}

	void OnDestroy()
	{
		if (PussGrooming == null)
			return;
		PussGrooming.OnObjectSelected.RemoveListener(OnObjectSelected);
		PussGrooming.OnObjectReleasedEvent.RemoveListener(OnObjectReleased);
	}

	void OnObjectSelected(GameObject tool)
	{
		ToggleColliders(true);
	}

	void OnObjectReleased()
	{
		ToggleColliders(false);
	}

	void ToggleColliders(bool toggle)
	{
		if (OnToggleCollider != null)
			OnToggleCollider(toggle);
	}

	// Broadcast by the grooming UI when the bellow is used.
	void FlyBubbles()
	{
		foreach (PussBubble bubble in GetComponentsInChildren<PussBubble>())
		{
			bubble.FlyBubblesAway();
		}
	}
}
