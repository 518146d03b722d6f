/*
 * Lets any GameObject call NGUI's FindInParents as an extension method.
 */
using UnityEngine;

public static class GameObjectExtensions
{
	public static T FindInParents<T>(this GameObject go) where T : Component
	{
		return NGUITools.FindInParents<T>(go);
	}
}
