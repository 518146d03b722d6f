// Stand-in for NGUI's UICamera (Tasharen NGUI 3.x): touch state and event notification by message; Tap/DragAndDrop replay a touch for the host. Also UICursor, UITooltip.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public enum ClickNotification { None, Always, BasedOnDelta }

	public class MouseOrTouch
	{
		public Vector2 pos, delta, totalDelta;
		public GameObject last, current, pressed, dragged;
		public ClickNotification clickNotification = ClickNotification.Always;
		public bool dragStarted = false;
	}

	public static List<UICamera> list = new List<UICamera>();
	public static MouseOrTouch currentTouch;
	public static int currentTouchID = -100;
	public static Camera currentCamera;
	public static GameObject hoveredObject;
	static GameObject mSelected;

	public Camera cachedCamera { get { return GetComponent<Camera>(); } }
	public static UICamera eventHandler { get { foreach (UICamera c in list) if (c != null && c.enabled && NGUITools.GetActive(c.gameObject)) return c; return null; } }
	public static Camera mainCamera { get { UICamera c = eventHandler; return c != null ? c.cachedCamera : null; } }

	public static GameObject selectedObject
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value) return;
			GameObject old = mSelected;
			mSelected = value;
			if (old != null) Notify(old, "OnSelect", false);
			if (value != null) Notify(value, "OnSelect", true);
		}
	}

	static readonly List<UICamera> mAll = new List<UICamera>();
	void Awake() { mAll.RemoveAll(c => c == null); mAll.Add(this); }
	void OnEnable() { list.RemoveAll(c => c == null); list.Add(this); }
	void OnDisable() { list.Remove(this); }

	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (NGUITools.GetActive(go)) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	static bool Accepts(GameObject go)
	{
		if (!NGUITools.GetActive(go)) return false;
		if (eventHandler == null && mAll.Exists(c => c != null)) return false;
		Collider c = go.GetComponent<Collider>();
		return c == null || c.enabled;
	}

	static Vector2 ScreenPos(GameObject go)
	{
		Camera cam = mainCamera;
		return cam != null ? (Vector2)cam.WorldToScreenPoint(go.transform.position) : Vector2.zero;
	}

	static MouseOrTouch Press(GameObject go)
	{
		currentCamera = mainCamera;
		currentTouchID = 0;
		currentTouch = new MouseOrTouch { pos = ScreenPos(go), current = go, last = go, pressed = go, dragged = go };
		hoveredObject = go;
		Notify(go, "OnPress", true);
		selectedObject = go;
		return currentTouch;
	}

	static void End()
	{
		currentTouch = null;
		currentTouchID = -100;
		hoveredObject = null;
	}

	/// Host input: a touch pressed and released on go, delivered as NGUI does (OnPress true, OnPress false, OnClick).
	public static bool Tap(GameObject go)
	{
		if (!Accepts(go)) return false;
		MouseOrTouch t = Press(go);
		Notify(t.pressed, "OnPress", false);
		if (t.clickNotification != ClickNotification.None && t.pressed == t.current) Notify(t.current, "OnClick", null);
		End();
		return true;
	}

	/// Host input: press item, drag it onto target in a few moves, release there (OnDragStart, OnDrag, OnDragEnd, OnPress false, OnDrop).
	public static bool DragAndDrop(GameObject item, GameObject target, int moves = 5)
	{
		if (!Accepts(item)) return false;
		MouseOrTouch t = Press(item);
		for (int i = 0; i < moves; ++i)
		{
			GameObject d = t.dragged != null ? t.dragged : item;
			UIRoot root = NGUITools.FindInParents<UIRoot>(d);
			Vector3 gap = Vector3.zero;
			if (target != null && root != null) gap = (root.transform.InverseTransformPoint(target.transform.position) - root.transform.InverseTransformPoint(d.transform.position)) / root.pixelSizeAdjustment;
			else if (target != null) gap = target.transform.position - d.transform.position;
			Vector2 step = (Vector2)gap / (moves - i);
			t.delta = step;
			t.totalDelta += step;
			t.pos += step;
			if (!t.dragStarted)
			{
				t.dragStarted = true;
				Notify(t.dragged, "OnDragStart", null);
				Notify(t.last, "OnDragOver", t.dragged);
			}
			if (i == moves - 1 && target != null && t.current != target)
			{
				Notify(t.last, "OnDragOut", t.dragged);
				t.current = target;
				hoveredObject = target;
				Notify(target, "OnDragOver", t.dragged);
				t.last = target;
			}
			Notify(t.dragged, "OnDrag", t.delta);
		}
		Notify(t.last, "OnDragOut", t.dragged);
		Notify(t.dragged, "OnDragEnd", null);
		Notify(t.pressed, "OnPress", false);
		bool click = t.dragged == t.current || (t.clickNotification != ClickNotification.None && t.totalDelta.sqrMagnitude < 40f * 40f);
		if (click) { if (t.clickNotification != ClickNotification.None && t.pressed == t.current) Notify(t.current, "OnClick", null); }
		else Notify(t.current, "OnDrop", t.dragged);
		End();
		return true;
	}
}

public static class UICursor
{
	/// <summary>
	/// Empty in this stub. NGUI's Clear resets the cursor's sprite.
	/// </summary>
	public static void Clear() { }
}

public static class UITooltip
{
	/// <summary>
	/// Empty in this stub. NGUI's Show sets the tooltip's text.
	/// </summary>
	public static void Show(string text) { }
}
