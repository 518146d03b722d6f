// Stand-in for NGUI's helpers (Tasharen NGUI 3.x: NGUITools, NGUIMath, NGUIText): hierarchy/activation helpers, bounds and spring maths; no font metrics.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject();
		Attach(go, parent);
		return go;
	}

	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		Attach(go, parent);
		return go;
	}

	static void Attach(GameObject go, GameObject parent)
	{
		if (go == null || parent == null) return;
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	public static AudioSource PlaySound(AudioClip clip) { return PlaySound(clip, 1f, 1f); }
	/// <summary>
	/// PlaySound plays nothing and always returns null in this stub, unlike NGUI, which plays the
	/// clip through an AudioSource and returns that source.
	/// </summary>
	public static AudioSource PlaySound(AudioClip clip, float volume, float pitch) { return null; }

	public static T FindInParents<T>(GameObject go) where T : Component { return go == null ? null : FindInParents<T>(go.transform); }
	public static T FindInParents<T>(Transform trans) where T : Component
	{
		for (Transform t = trans; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	public static GameObject GetRoot(GameObject go)
	{
		Transform t = go.transform;
		while (t.parent != null) t = t.parent;
		return t.gameObject;
	}

	public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }
	public static bool GetActive(Behaviour mb) { return mb != null && mb.enabled && mb.gameObject.activeInHierarchy; }

	public static void SetActive(GameObject go, bool state)
	{
		if (go == null) return;
		if (state) Activate(go.transform); else go.SetActive(false);
	}

	static void Activate(Transform t)
	{
		t.gameObject.SetActive(true);
		int n = t.childCount;
		for (int i = 0; i < n; ++i) if (t.GetChild(i).gameObject.activeSelf) return;
		for (int i = 0; i < n; ++i) Activate(t.GetChild(i));
	}

	public static void SetActiveSelf(GameObject go, bool state) { go.SetActive(state); }

	public static void SetActiveChildren(GameObject go, bool state)
	{
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; ++i)
		{
			if (state) Activate(t.GetChild(i)); else t.GetChild(i).gameObject.SetActive(false);
		}
	}

	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; ++i) SetLayer(t.GetChild(i).gameObject, layer);
	}

	public static void MarkParentAsChanged(GameObject go)
	{
		foreach (UIRect r in go.GetComponentsInChildren<UIRect>()) r.ParentHasChanged();
	}

	/// <summary>
	/// NGUI calls DestroyImmediate when the game is not playing; this stub always uses
	/// Object.Destroy.
	/// </summary>
	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		if (obj is GameObject) ((GameObject)obj).transform.parent = null;
		Object.Destroy(obj);
	}

	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		foreach (UICamera uc in UICamera.list)
		{
			Camera c = uc.cachedCamera;
			if (c != null && (c.cullingMask & mask) != 0) return c;
		}
		Camera main = Camera.main;
		if (main != null && (main.cullingMask & mask) != 0) return main;
		foreach (Camera c in Object.FindObjectsOfType<Camera>()) if (c.enabled && (c.cullingMask & mask) != 0) return c;
		return null;
	}

	internal static List<Transform> ChildList(Transform t)
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < t.childCount; ++i) if (t.GetChild(i).gameObject.activeSelf) list.Add(t.GetChild(i));
		return list;
	}
}

public static class NGUIMath
{
	public static Vector2 GetPivotOffset(UIWidget.Pivot pv)
	{
		int i = (int)pv;
		return new Vector2((i % 3) * 0.5f, 1f - (i / 3) * 0.5f);
	}

	public static Vector2 ConstrainRect(Vector2 minRect, Vector2 maxRect, Vector2 minArea, Vector2 maxArea)
	{
		Vector2 offset = Vector2.zero;
		for (int a = 0; a < 2; ++a)
		{
			float content = maxRect[a] - minRect[a], area = maxArea[a] - minArea[a];
			if (content > area) { minArea[a] -= content - area; maxArea[a] += content - area; }
			if (minRect[a] < minArea[a]) offset[a] += minArea[a] - minRect[a];
			if (maxRect[a] > maxArea[a]) offset[a] -= maxRect[a] - maxArea[a];
		}
		return offset;
	}

	static Bounds WidgetBounds(Transform content, Transform relativeTo)
	{
		bool any = false;
		Vector3 min = Vector3.zero, max = Vector3.zero;
		foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>())
		{
			if (!w.enabled) continue;
			foreach (Vector3 wc in w.worldCorners)
			{
				Vector3 v = relativeTo != null ? relativeTo.InverseTransformPoint(wc) : wc;
				if (!any) { min = max = v; any = true; }
				else { min = Vector3.Min(min, v); max = Vector3.Max(max, v); }
			}
		}
		if (!any) return new Bounds(relativeTo != null ? Vector3.zero : content.position, Vector3.zero);
		return new Bounds((min + max) * 0.5f, max - min);
	}

	public static Bounds CalculateAbsoluteWidgetBounds(Transform trans) { return WidgetBounds(trans, null); }
	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content) { return WidgetBounds(content, relativeTo); }

	public static Rect ConvertToTexCoords(Rect rect, int width, int height)
	{
		if (width == 0 || height == 0) return rect;
		return new Rect(rect.xMin / width, 1f - rect.yMax / height, rect.width / width, rect.height / height);
	}

	// Exponential approach: the same result as stepping Lerp(from, to, strength/1000) once per millisecond.
	public static float SpringLerp(float from, float to, float strength, float deltaTime)
	{
		return Mathf.Lerp(from, to, SpringFactor(strength, deltaTime));
	}
	public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
	{
		return Vector3.Lerp(from, to, SpringFactor(strength, deltaTime));
	}
	static float SpringFactor(float strength, float deltaTime)
	{
		int ms = Mathf.RoundToInt(Mathf.Min(deltaTime, 1f) * 1000f);
		return 1f - Mathf.Pow(1f - Mathf.Clamp01(strength * 0.001f), ms);
	}

	// Velocity decays by (1 - strength/1000) per millisecond; returns the distance covered meanwhile.
	public static Vector3 SpringDampen(ref Vector3 velocity, float strength, float deltaTime)
	{
		int ms = Mathf.RoundToInt(Mathf.Min(deltaTime, 1f) * 1000f);
		float k = 1f - strength * 0.001f, total = Mathf.Pow(k, ms);
		Vector3 moved = velocity * ((total - 1f) / Mathf.Log(k)) * 0.06f;
		velocity *= total;
		return moved;
	}
}

public static class NGUIText
{
	public enum Alignment { Automatic, Left, Center, Right, Justified }

	public static Font dynamicFont;
	public static FontStyle fontStyle = FontStyle.Normal;
	public static int fontSize = 16;
	public static float spacingX = 0f;

	/// <summary>
	/// Both are empty here, so no characters are requested from the dynamic font and no text
	/// settings are recalculated, unlike NGUI.
	/// </summary>
	public static void Prepare(string text) { }
	public static void Update(bool request) { }

	// No glyph data without a renderer: every glyph is half the font size wide.
	public static float GetGlyphWidth(int ch, int prev) { return fontSize * 0.5f + spacingX; }

	public static string EncodeColor(Color c)
	{
		return Byte(c.r) + Byte(c.g) + Byte(c.b);
	}
	static string Byte(float v) { return Mathf.RoundToInt(Mathf.Clamp01(v) * 255f).ToString("X2"); }
}
