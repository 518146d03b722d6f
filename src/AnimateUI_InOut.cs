using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Slides the children of a mini-game UI in from off screen and back out. SaveData records each
/// child's rest position; out positions lie outDistance beyond it, away from the centre.
/// </summary>
public class AnimateUI_InOut : MonoBehaviour
{
	public float duration = 0.5f;
	public float outDistance = 1000f;

	List<Transform> items = new List<Transform>();
	List<Vector3> restPositions = new List<Vector3>();
	List<GameObject> disabledChildren = new List<GameObject>();

	public void SaveData()
	{
		items.Clear();
		restPositions.Clear();
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform child = transform.GetChild(i);
			items.Add(child);
			restPositions.Add(child.localPosition);
		}
	}

	/// <summary>
	/// Turns back on the children that DisableAll turned off; children that were already off stay off.
	/// </summary>
	public void EnableAll()
	{
		foreach (GameObject child in disabledChildren)
		{
			NGUITools.SetActive(child, true);
		}
		disabledChildren.Clear();
	}

	public void DisableAll()
	{
		for (int i = 0; i < transform.childCount; ++i)
		{
			GameObject child = transform.GetChild(i).gameObject;
			if (child.activeSelf)
			{
				disabledChildren.Add(child);
				NGUITools.SetActive(child, false);
			}
		}
	}

	public void InAll()
	{
		for (int i = 0; i < items.Count; ++i)
		{
			if (items[i] == null) continue;
			items[i].localPosition = GetOutPosition(restPositions[i]);
			TweenPosition.Begin(items[i].gameObject, duration, restPositions[i]);
		}
	}

	public void OutAll()
	{
		for (int i = 0; i < items.Count; ++i)
		{
			if (items[i] == null) continue;
			TweenPosition.Begin(items[i].gameObject, duration, GetOutPosition(restPositions[i]));
		}
	}

	// Moves along the larger axis, so a child near the top leaves through the top edge.
	Vector3 GetOutPosition(Vector3 rest)
	{
		if (Mathf.Abs(rest.x) > Mathf.Abs(rest.y))
		{
			return rest + new Vector3(rest.x < 0 ? -outDistance : outDistance, 0, 0);
		}
		return rest + new Vector3(0, rest.y < 0 ? -outDistance : outDistance, 0);
	}
}
