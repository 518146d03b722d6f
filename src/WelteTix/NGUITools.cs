using UnityEngine;

namespace WelteTix
{
	/// <summary>
	/// The library's shortcuts to NGUI's NGUITools.
	/// </summary>
	public static class NGUITools
	{
		public static void SetActive(GameObject go, bool state)
		{
			global::NGUITools.SetActive(go, state);
		}

		public static T FindInParents<T>(GameObject go) where T : Component
		{
			return global::NGUITools.FindInParents<T>(go);
		}
	}
}
