// Stand-in for NGUI's animation scripts: UITweener and its tweens (alpha, colour, position, rotation, scale, transform), SpringPanel, SpringPosition, UISpriteAnimation.
using System;
using System.Collections.Generic;
using UnityEngine;

// Moves a value from its start to its end over duration seconds, once, looping or back and forth, on each Update.
public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
	public enum Style { Once, Loop, PingPong }

	public static UITweener current;

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public AnimationCurve animationCurve;
	public bool ignoreTimeScale = true;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	public GameObject eventReceiver;
	public string callWhenFinished;

	[NonSerialized] bool mStarted;
	[NonSerialized] float mStartTime;
	[NonSerialized] float mDirection = 1f;
	[NonSerialized] float mFactor;

	public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); } }
	float amountPerDelta { get { return (duration > 0f ? 1f / duration : 1000f) * mDirection; } }

	protected virtual void Start() { Update(); }

	void Update()
	{
		float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
		float time = ignoreTimeScale ? RealTime.time : Time.time;
		if (!mStarted)
		{
			mStarted = true;
			mStartTime = time + delay;
			delta = 0f;
		}
		if (time < mStartTime) return;

		mFactor += amountPerDelta * delta;
		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 1f - (mFactor - Mathf.Floor(mFactor)); mDirection = -mDirection; }
			else if (mFactor < 0f) { mFactor = -mFactor; mFactor -= Mathf.Floor(mFactor); mDirection = -mDirection; }
		}

		if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			UITweener before = current;
			current = this;
			try
			{
				EventDelegate.Execute(onFinished);
				if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
					eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
			}
			finally { current = before; }
		}
		else Sample(mFactor, false);
	}

	public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(onFinished, del); }
	public void AddOnFinished(EventDelegate.Callback del) { EventDelegate.Add(onFinished, del); }

	public void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		switch (method)
		{
			case Method.EaseIn: val = 1f - MathF.Sin(0.5f * MathF.PI * (1f - val)); break;
			case Method.EaseOut: val = MathF.Sin(0.5f * MathF.PI * val); break;
			case Method.EaseInOut:
				val -= MathF.Sin(val * 2f * MathF.PI) / (2f * MathF.PI);
				break;
			case Method.BounceIn: val = Bounce(val); break;
			case Method.BounceOut: val = 1f - Bounce(1f - val); break;
		}
		OnUpdate(animationCurve != null ? animationCurve.Evaluate(val) : val, isFinished);
	}

	static float Bounce(float val)
	{
		if (val < 0.363636f) return 7.5685f * val * val;
		if (val < 0.727272f) { val -= 0.545454f; return 7.5625f * val * val + 0.75f; }
		if (val < 0.909090f) { val -= 0.818181f; return 7.5625f * val * val + 0.9375f; }
		val -= 0.9545454f;
		return 7.5625f * val * val + 0.984375f;
	}

	public void Play() { Play(true); }
	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = NGUITools.Own<T>(go);
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float value
	{
		get
		{
			UIWidget w = NGUITools.Own<UIWidget>(gameObject);
			if (w != null) return w.alpha;
			UIPanel p = NGUITools.Own<UIPanel>(gameObject);
			return p != null ? p.alpha : 1f;
		}
		set
		{
			UIWidget w = NGUITools.Own<UIWidget>(gameObject);
			if (w != null) { w.alpha = value; return; }
			UIPanel p = NGUITools.Own<UIPanel>(gameObject);
			if (p != null) p.alpha = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
		return comp;
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	/// <summary>
	/// Only a UIWidget on the object is coloured here; NGUI's TweenColor also colours a Light or a
	/// renderer's material.
	/// </summary>
	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIWidget w = NGUITools.Own<UIWidget>(gameObject);
		if (w != null) w.color = Color.Lerp(from, to, factor);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished) { transform.localPosition = from * (1f - factor) + to * factor; }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = go.transform.localPosition;
		comp.to = pos;
		if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
		return comp;
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished) { transform.localEulerAngles = Vector3.Lerp(from, to, factor); }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor, bool isFinished) { transform.localScale = from * (1f - factor) + to * factor; }
}

// Moves its object from one transform's place, turn and size to another's.
public class TweenTransform : UITweener
{
	public Transform from;
	public Transform to;

	[NonSerialized] Vector3 mPos, mScale;
	[NonSerialized] Quaternion mRot;
	[NonSerialized] bool mCached;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		if (to == null) return;
		if (!mCached) { mPos = transform.position; mRot = transform.rotation; mScale = transform.localScale; mCached = true; }
		Vector3 p0 = from != null ? from.position : mPos, s0 = from != null ? from.localScale : mScale;
		Quaternion r0 = from != null ? from.rotation : mRot;
		transform.position = p0 * (1f - factor) + to.position * factor;
		transform.localScale = s0 * (1f - factor) + to.localScale * factor;
		transform.rotation = factor >= 1f ? to.rotation : factor <= 0f ? r0 : Quaternion.Euler(Vector3.Lerp(r0.eulerAngles, to.rotation.eulerAngles, factor));
	}
}

// Springs a scroll view's panel to a place, moving its clip region the other way so the view stays put.
public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	void Update()
	{
		UIPanel panel = NGUITools.Own<UIPanel>(gameObject);
		UIScrollView sv = NGUITools.Own<UIScrollView>(gameObject);
		Transform t = transform;
		Vector3 before = t.localPosition;
		Vector3 after = Vector3.Lerp(before, target, NGUIMath.SpringLerp(strength, RealTime.deltaTime));
		bool done = (after - target).sqrMagnitude < 0.01f;
		if (done) after = target;
		Vector3 offset = after - before;
		t.localPosition = after;
		if (panel != null)
		{
			Vector2 co = panel.clipOffset;
			co.x -= offset.x;
			co.y -= offset.y;
			panel.clipOffset = co;
		}
		if (sv != null) sv.UpdateScrollbars(false);
		if (done)
		{
			enabled = false;
			if (onFinished != null) onFinished();
		}
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = NGUITools.Own<SpringPanel>(go);
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}

// Springs an object's local position to a target.
public class SpringPosition : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	/// <summary>
	/// Always works on local position with unscaled time and calls nothing when it arrives; NGUI's
	/// SpringPosition can use scaled time or world space and raises onFinished.
	/// </summary>
	void Update()
	{
		Transform t = transform;
		Vector3 next = Vector3.Lerp(t.localPosition, target, NGUIMath.SpringLerp(strength, RealTime.deltaTime));
		if ((next - target).sqrMagnitude < 0.01f)
		{
			next = target;
			enabled = false;
		}
		t.localPosition = next;
	}

	public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPosition sp = NGUITools.Own<SpringPosition>(go);
		if (sp == null) sp = go.AddComponent<SpringPosition>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}
}

// Shows the atlas sprites whose names start with namePrefix one after another.
public class UISpriteAnimation : MonoBehaviour
{
	[SerializeField] protected int mFPS = 30;
	[SerializeField] protected string mPrefix = "";
	[SerializeField] protected bool mLoop = true;

	[NonSerialized] protected float mDelta;
	[NonSerialized] protected int mIndex;
	[NonSerialized] protected bool mActive = true;
	[NonSerialized] protected readonly List<string> mSpriteNames = new List<string>();

	public int framesPerSecond { get { return mFPS; } set { mFPS = value; } }
	public string namePrefix { get { return mPrefix; } set { if (mPrefix != value) { mPrefix = value; RebuildSpriteList(); } } }
	public bool loop { get { return mLoop; } set { mLoop = value; } }

	protected virtual void Start()
	{
		RebuildSpriteList();
		if (mSpriteNames.Count > 0) ShowFrame();
	}

	protected virtual void Update()
	{
		if (!mActive || mSpriteNames.Count < 2 || mFPS <= 0) return;
		mDelta += RealTime.deltaTime;
		float rate = 1f / mFPS;
		while (rate < mDelta)
		{
			mDelta = rate > 0f ? mDelta - rate : 0f;
			if (++mIndex >= mSpriteNames.Count)
			{
				mIndex = 0;
				mActive = mLoop;
			}
			if (mActive) ShowFrame();
		}
	}

	/// <summary>
	/// The sprite's name is swapped without resizing it; NGUI's UISpriteAnimation by default also
	/// makes each frame pixel-perfect.
	/// </summary>
	protected virtual void ShowFrame()
	{
		UISprite sprite = NGUITools.Own<UISprite>(gameObject);
		if (sprite != null) sprite.spriteName = mSpriteNames[mIndex];
	}

	protected virtual void RebuildSpriteList()
	{
		mSpriteNames.Clear();
		UISprite sprite = NGUITools.Own<UISprite>(gameObject);
		if (sprite == null || sprite.atlas == null) return;
		foreach (UISpriteData sp in sprite.atlas.spriteList)
			if (sp != null && (string.IsNullOrEmpty(mPrefix) || sp.name.StartsWith(mPrefix))) mSpriteNames.Add(sp.name);
		mSpriteNames.Sort(StringComparer.Ordinal);
		mIndex = 0;
	}

	public void Play() { mActive = true; }
}
