// Stand-in for NGUI's widgets (Tasharen NGUI 3.x: UIRect, UIWidget, UIBasicSprite, UISprite, UITexture, UI2DSprite, UILabel, UIPanel, UIRoot, UIDrawCall): keep their data; no rendering.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public abstract class UIRect : MonoBehaviour
{
	[Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative = 0f;
		public int absolute = 0;
		public AnchorPoint() { }
		public AnchorPoint(float relative) { this.relative = relative; }
		public void Set(float relative, float absolute) { this.relative = relative; this.absolute = Mathf.FloorToInt(absolute + 0.5f); }
	}
	public enum AnchorUpdate { OnEnable, OnUpdate, OnStart }

	public AnchorPoint leftAnchor = new AnchorPoint(0f);
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint(0f);
	public AnchorPoint topAnchor = new AnchorPoint(1f);
	public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;

	public GameObject cachedGameObject { get { return gameObject; } }
	public Transform cachedTransform { get { return transform; } }
	public abstract float alpha { get; set; }

	public void SetAnchor(Object go) { SetAnchor(go is GameObject ? ((GameObject)go).transform : go as Transform); }
	public void SetAnchor(Transform t)
	{
		leftAnchor.target = rightAnchor.target = bottomAnchor.target = topAnchor.target = t;
		leftAnchor.Set(0f, 0f); rightAnchor.Set(1f, 0f); bottomAnchor.Set(0f, 0f); topAnchor.Set(1f, 0f);
	}
	/// <summary>
	/// Empty here, so the anchor points are stored but never applied to the rect; in NGUI this
	/// resolves and caches each anchor's target, and ResetAndUpdateAnchors then also updates the
	/// anchors so the rect's edges follow them.
	/// </summary>
	public void ResetAnchors() { }
	public void ResetAndUpdateAnchors() { ResetAnchors(); }
	public virtual void ParentHasChanged() { }
}

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;
	public UIDrawCall drawCall;

	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int width { get { return mWidth; } set { mWidth = Mathf.Max(2, value); } }
	public int height { get { return mHeight; } set { mHeight = Mathf.Max(2, value); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }
	public Vector2 pivotOffset { get { return NGUIMath.GetPivotOffset(mPivot); } }
	public UIPanel panel { get { return NGUITools.FindInParents<UIPanel>(gameObject); } }

	public Vector3[] worldCorners
	{
		get
		{
			Vector2 po = pivotOffset;
			float x0 = -po.x * mWidth, y0 = -po.y * mHeight, x1 = x0 + mWidth, y1 = y0 + mHeight;
			Transform t = transform;
			return new[] { t.TransformPoint(new Vector3(x0, y0)), t.TransformPoint(new Vector3(x0, y1)), t.TransformPoint(new Vector3(x1, y1)), t.TransformPoint(new Vector3(x1, y0)) };
		}
	}

	public void MarkAsChanged() { }
}

public class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
	public enum Flip { Nothing, Horizontally, Vertically, Both }

	[SerializeField] protected float mFillAmount = 1f;
	public Type type = Type.Simple;
	public Flip flip = Flip.Nothing;
	public bool invert = false;
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
	public UIAtlas atlas;
	public string spriteName = "";
}

public class UITexture : UIBasicSprite
{
	public Texture mainTexture;
	public Material material;
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}

public class UI2DSprite : UIBasicSprite { }

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline, Outline8 }
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }
	public enum Crispness { Never, OnDesktop, Always }

	[SerializeField] string mText = "";
	public UIFont bitmapFont;
	public int fontSize = 16;
	public FontStyle fontStyle = FontStyle.Normal;
	public NGUIText.Alignment alignment = NGUIText.Alignment.Automatic;
	public Effect effectStyle = Effect.None;
	public Color effectColor = Color.black;
	public Vector2 effectDistance = Vector2.one;
	public bool applyGradient = false;
	public Color gradientTop = Color.white, gradientBottom = new Color(0.7f, 0.7f, 0.7f);
	public Crispness keepCrispWhenShrunk = Crispness.OnDesktop;
	public Overflow overflowMethod = Overflow.ShrinkContent;
	public int spacingX = 0;

	public string text { get { return mText; } set { mText = value ?? ""; } }
	/// <summary>
	/// Does nothing here, so width and height keep their set values under every overflowMethod;
	/// NGUI's ProcessText fits the text to the widget and, with ResizeFreely or ResizeHeight,
	/// resizes the widget to the printed text.
	/// </summary>
	public void ProcessText() { }
}

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping { None, TextureMask, SoftClip, ConstrainButDontClip }
	public Material dynamicMaterial;
}

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	public int depth = 0;
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
	public Vector4 baseClipRegion = Vector4.zero;
	public Vector2 clipOffset = Vector2.zero;
	public Vector2 clipSoftness = new Vector2(4f, 4f);

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

	public Vector4 finalClipRegion
	{
		get
		{
			if (clipping == UIDrawCall.Clipping.None) { Vector2 s = GetViewSize(); return new Vector4(clipOffset.x, clipOffset.y, s.x, s.y); }
			return new Vector4(baseClipRegion.x + clipOffset.x, baseClipRegion.y + clipOffset.y, baseClipRegion.z, baseClipRegion.w);
		}
	}
	public float width { get { return GetViewSize().x; } }
	public float height { get { return GetViewSize().y; } }

	public Vector2 GetViewSize()
	{
		if (clipping != UIDrawCall.Clipping.None) return new Vector2(baseClipRegion.z, baseClipRegion.w);
		UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
		float adj = root != null ? root.pixelSizeAdjustment : 1f;
		return new Vector2(Screen.width * adj, Screen.height * adj);
	}

	public Vector3[] worldCorners
	{
		get
		{
			Vector4 cr = finalClipRegion;
			float x0 = cr.x - 0.5f * cr.z, y0 = cr.y - 0.5f * cr.w, x1 = x0 + cr.z, y1 = y0 + cr.w;
			Transform t = transform;
			return new[] { t.TransformPoint(new Vector3(x0, y0)), t.TransformPoint(new Vector3(x0, y1)), t.TransformPoint(new Vector3(x1, y1)), t.TransformPoint(new Vector3(x1, y0)) };
		}
	}

	public virtual Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
	{
		Vector4 cr = finalClipRegion;
		Vector2 areaMin = new Vector2(cr.x - cr.z * 0.5f, cr.y - cr.w * 0.5f), areaMax = new Vector2(cr.x + cr.z * 0.5f, cr.y + cr.w * 0.5f);
		if (clipping == UIDrawCall.Clipping.SoftClip) { areaMin += clipSoftness; areaMax -= clipSoftness; }
		return NGUIMath.ConstrainRect(min, max, areaMin, areaMax);
	}
}

public class UIRoot : MonoBehaviour
{
	public static List<UIRoot> list = new List<UIRoot>();

	public int manualWidth = 1280, manualHeight = 720;
	public int minimumHeight = 320, maximumHeight = 1536;
	public bool fitWidth = false;

	/// <summary>
	/// Always uses NGUI's Flexible rule (screen height clamped between minimumHeight and
	/// maximumHeight); manualWidth, manualHeight and fitWidth are never read here, while NGUI uses
	/// them under its Constrained scaling style.
	/// </summary>
	public int activeHeight { get { return Mathf.Clamp(Screen.height, minimumHeight, maximumHeight); } }
	public float pixelSizeAdjustment { get { return (float)activeHeight / Mathf.Max(2, Screen.height); } }

	void OnEnable() { list.RemoveAll(r => r == null); list.Add(this); }
	void OnDisable() { list.Remove(this); }
	void Start() { Update(); }
	void Update()
	{
		float s = 2f / activeHeight;
		if (transform.localScale.x != s) transform.localScale = new Vector3(s, s, s);
	}
}
