// Stand-in for NGUI's tweens (Tasharen NGUI 3.x: UITweener, Tween*, UIPlayTween): values move over game time, onFinished fires.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
	public enum Style { Once, Loop, PingPong }

	public static UITweener current;
	public Method method = Method.Linear;
	public Style style = Style.Once;
	public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
	public bool ignoreTimeScale = true;
	public float delay = 0f;
	public float duration = 1f;
	public int tweenGroup = 0;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	[System.NonSerialized] bool mStarted;
	[System.NonSerialized] float mStartTime, mFactor;
	float mDir = 1f;

	public float tweenFactor { get { return mFactor; } }
	float amountPerDelta { get { return (duration > 0f ? 1f / duration : 1000f) * mDir; } }

	protected virtual void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		float time = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
		if (!mStarted) { mStarted = true; mStartTime = time + delay; }
		if (time < mStartTime) return;
		mFactor += amountPerDelta * delta;
		if (style == Style.Loop) { if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor); }
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 1f - (mFactor - Mathf.Floor(mFactor)); mDir = -mDir; }
			else if (mFactor < 0f) { mFactor = -mFactor; mFactor -= Mathf.Floor(mFactor); mDir = -mDir; }
		}
		// When a tween ends, only the onFinished list runs here; NGUI also sends the
		// callWhenFinished message to an eventReceiver, and this stub has no fields for those.
		if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			if (current == null)
			{
				current = this;
				List<EventDelegate> run = onFinished;
				onFinished = new List<EventDelegate>();
				EventDelegate.Execute(run);
				foreach (EventDelegate ed in run) if (ed != null && !ed.oneShot && !onFinished.Contains(ed)) onFinished.Add(ed);
				current = null;
			}
		}
		else Sample(mFactor, false);
	}

	protected virtual void OnDisable() { mStarted = false; }

	public void Sample(float factor, bool isFinished)
	{
		float v = Mathf.Clamp01(factor);
		const float tau = Mathf.PI * 2f;
		switch (method)
		{
			case Method.EaseIn: v = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - v)); break;
			case Method.EaseOut: v = Mathf.Sin(0.5f * Mathf.PI * v); break;
			case Method.EaseInOut: v -= Mathf.Sin(v * tau) / tau; break;
			case Method.BounceIn: v = Bounce(v); break;
			case Method.BounceOut: v = 1f - Bounce(1f - v); break;
		}
		OnUpdate(animationCurve != null ? animationCurve.Evaluate(v) : v, isFinished);
	}

	static float Bounce(float v)
	{
		if (v < 0.363636f) return 7.5625f * v * v;
		if (v < 0.727272f) { v -= 0.545454f; return 7.5625f * v * v + 0.75f; }
		if (v < 0.90909f) { v -= 0.818181f; return 7.5625f * v * v + 0.9375f; }
		v -= 0.9545454f; return 7.5625f * v * v + 0.984375f;
	}

	public void Play() { Play(true); }
	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }
	public void Play(bool forward)
	{
		mDir = forward ? 1f : -1f;
		enabled = true;
		Update();
	}

	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDir < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(onFinished, del); }

	protected abstract void OnUpdate(float factor, bool isFinished);

	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = null;
		foreach (T c in go.GetComponents<T>()) if (c.tweenGroup == 0) { comp = c; break; }
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mDir = 1f;
		comp.style = Style.Once;
		comp.animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
		comp.enabled = true;
		return comp;
	}

	protected static T Finish<T>(T comp, float duration) where T : UITweener
	{
		if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
		return comp;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;
	UIRect mRect;
	UIRect rect { get { if (mRect == null) mRect = GetComponent<UIRect>() ?? GetComponentInChildren<UIRect>(); return mRect; } }
	public float value { get { return rect != null ? rect.alpha : 1f; } set { if (rect != null) rect.alpha = value; } }
	protected override void OnUpdate(float f, bool done) { value = Mathf.Lerp(from, to, f); }
	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha c = Begin<TweenAlpha>(go, duration);
		c.from = c.value; c.to = alpha;
		return Finish(c, duration);
	}
}

/// <summary>
/// NGUI's TweenScale can also make a parent UITable reposition while scaling; this stub only sets
/// localScale.
/// </summary>
public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }
	protected override void OnUpdate(float f, bool done) { value = from * (1f - f) + to * f; }
	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale c = Begin<TweenScale>(go, duration);
		c.from = c.value; c.to = scale;
		return Finish(c, duration);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	public bool worldSpace = false;
	public Vector3 value
	{
		get { return worldSpace ? transform.position : transform.localPosition; }
		set { if (worldSpace) transform.position = value; else transform.localPosition = value; }
	}
	protected override void OnUpdate(float f, bool done) { value = from * (1f - f) + to * f; }
	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos) { return Begin(go, duration, pos, false); }
	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos, bool worldSpace)
	{
		TweenPosition c = Begin<TweenPosition>(go, duration);
		c.worldSpace = worldSpace;
		c.from = c.value; c.to = pos;
		return Finish(c, duration);
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from, to;
	public Quaternion value { get { return transform.localRotation; } set { transform.localRotation = value; } }
	protected override void OnUpdate(float f, bool done)
	{
		value = Quaternion.Euler(new Vector3(Mathf.Lerp(from.x, to.x, f), Mathf.Lerp(from.y, to.y, f), Mathf.Lerp(from.z, to.z, f)));
	}
	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		TweenRotation c = Begin<TweenRotation>(go, duration);
		c.from = c.value.eulerAngles; c.to = rot.eulerAngles;
		return Finish(c, duration);
	}
}

/// <summary>
/// NGUI's TweenColor also tints lights and materials and has a static Begin; this stub only tints a
/// UIWidget.
/// </summary>
public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;
	UIWidget mWidget;
	UIWidget widget { get { if (mWidget == null) mWidget = GetComponent<UIWidget>() ?? GetComponentInChildren<UIWidget>(); return mWidget; } }
	public Color value { get { return widget != null ? widget.color : Color.white; } set { if (widget != null) widget.color = value; } }
	protected override void OnUpdate(float f, bool done) { value = Color.Lerp(from, to, f); }
}

public class TweenVolume : UITweener
{
	public float from = 1f, to = 1f;
	AudioSource mSource;
	AudioSource source { get { if (mSource == null) mSource = GetComponent<AudioSource>(); return mSource; } }
	public float value { get { return source != null ? source.volume : 0f; } set { if (source != null) source.volume = value; } }
	protected override void OnUpdate(float f, bool done)
	{
		value = Mathf.Lerp(from, to, f);
		if (source != null) source.enabled = source.volume > 0.01f;
	}
	public static TweenVolume Begin(GameObject go, float duration, float targetVolume)
	{
		TweenVolume c = Begin<TweenVolume>(go, duration);
		c.from = c.value; c.to = targetVolume;
		return Finish(c, duration);
	}
}

public class TweenWidth : UITweener
{
	public int from = 100, to = 100;
	UIWidget mWidget;
	UIWidget widget { get { if (mWidget == null) mWidget = GetComponent<UIWidget>(); return mWidget; } }
	public int value { get { return widget != null ? widget.width : 0; } set { if (widget != null) widget.width = value; } }
	protected override void OnUpdate(float f, bool done) { value = Mathf.RoundToInt(from * (1f - f) + to * f); }
	public static TweenWidth Begin(UIWidget widget, float duration, int width)
	{
		TweenWidth c = Begin<TweenWidth>(widget.gameObject, duration);
		c.from = widget.width; c.to = width;
		return Finish(c, duration);
	}
}

public class TweenHeight : UITweener
{
	public int from = 100, to = 100;
	UIWidget mWidget;
	UIWidget widget { get { if (mWidget == null) mWidget = GetComponent<UIWidget>(); return mWidget; } }
	public int value { get { return widget != null ? widget.height : 0; } set { if (widget != null) widget.height = value; } }
	protected override void OnUpdate(float f, bool done) { value = Mathf.RoundToInt(from * (1f - f) + to * f); }
	public static TweenHeight Begin(UIWidget widget, float duration, int height)
	{
		TweenHeight c = Begin<TweenHeight>(widget.gameObject, duration);
		c.from = widget.height; c.to = height;
		return Finish(c, duration);
	}
}

/// <summary>
/// NGUI's UIPlayTween plays the tweens on a chosen target, filtered by tweenGroup, with triggers
/// and reset options; this stub plays every tweener on its own object in the given direction,
/// whatever its group.
/// </summary>
public class UIPlayTween : MonoBehaviour
{
	public void Play(bool forward) { foreach (UITweener t in GetComponents<UITweener>()) t.Play(forward); }
}
