// Stand-in for NGUI tweens (UITweener, TweenAlpha, TweenColor, TweenPosition, TweenRotation, TweenScale): each moves its value
// from `from` to `to` over `duration` seconds of the frame loop (after `delay`), then, in style Once, fires onFinished and disables itself.
using System.Collections.Generic;
using UnityEngine;

namespace AnimationOrTween
{
	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }
}

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
	public enum Style { Once, Loop, PingPong }

	public static UITweener current;
	public Method method = Method.Linear;
	public Style style = Style.Once;
	public AnimationCurve animationCurve;
	public bool ignoreTimeScale = true, steeperCurves;
	public float delay, duration = 1f;
	public int tweenGroup;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor, mAmountPerDelta = 1000f, mDuration, mDelayLeft;
	int mBegun;
	bool mStarted;

	public float amountPerDelta
	{
		get
		{
			if (mDuration != duration) { mDuration = duration; mAmountPerDelta = Mathf.Abs(duration > 0f ? 1f / duration : 1000f) * Mathf.Sign(mAmountPerDelta); }
			return mAmountPerDelta;
		}
	}
	public float tweenFactor { get => mFactor; set => mFactor = Mathf.Clamp01(value); }
	public AnimationOrTween.Direction direction => amountPerDelta < 0f ? AnimationOrTween.Direction.Reverse : AnimationOrTween.Direction.Forward;

	void Start() => Update();

	void Update()
	{
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!mStarted) { mStarted = true; mDelayLeft = delay; dt = 0f; }
		if (mDelayLeft > 0f) { mDelayLeft -= dt; if (mDelayLeft > 0f) return; dt = -mDelayLeft; mDelayLeft = 0f; }
		mFactor += amountPerDelta * dt;
		if (style == Style.Loop) { if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor); }
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 1f - (mFactor - Mathf.Floor(mFactor)); mAmountPerDelta = -mAmountPerDelta; }
			else if (mFactor < 0f) { mFactor = -mFactor; mFactor -= Mathf.Floor(mFactor); mAmountPerDelta = -mAmountPerDelta; }
		}
		if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			// Every callback runs, even if one restarts the tween; one-shot ones are then dropped, and all are if it was restarted.
			var before = current;
			var done = onFinished;
			int begun = mBegun;
			current = this;
			onFinished = new List<EventDelegate>();
			foreach (var del in done) del.Execute();
			if (mBegun == begun) onFinished.InsertRange(0, done.FindAll(d => !d.oneShot && !onFinished.Contains(d)));
			current = before;
		}
		else Sample(mFactor, false);
	}

	public void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		// NGUI's Sample also reshapes eased values when steeperCurves is set and passes the result
		// through animationCurve when one is set; this stub ignores both fields and hands the
		// eased value straight to OnUpdate.
		switch (method)
		{
			case Method.EaseIn: val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val)); break;
			case Method.EaseOut: val = Mathf.Sin(0.5f * Mathf.PI * val); break;
			case Method.EaseInOut: val = val - Mathf.Sin(val * 2f * Mathf.PI) / (2f * Mathf.PI); break;
			case Method.BounceIn: val = Bounce(val); break;
			case Method.BounceOut: val = 1f - Bounce(1f - val); break;
		}
		OnUpdate(val, isFinished);
	}

	static float Bounce(float val)
	{
		if (val < 0.363636f) return 7.5685f * val * val;
		if (val < 0.727272f) { val -= 0.545454f; return 7.5625f * val * val + 0.75f; }
		if (val < 0.90909f) { val -= 0.818181f; return 7.5625f * val * val + 0.9375f; }
		val -= 0.9545454f;
		return 7.5625f * val * val + 0.984375f;
	}

	public void Play(bool forward)
	{
		mAmountPerDelta = Mathf.Abs(amountPerDelta) * (forward ? 1f : -1f);
		enabled = true;
		Update();
	}
	public void PlayForward() => Play(true);
	public void PlayReverse() => Play(false);
	public void Toggle() { if (mFactor > 0f) mAmountPerDelta = -amountPerDelta; else mAmountPerDelta = Mathf.Abs(amountPerDelta); enabled = true; }
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = amountPerDelta < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	public void SetOnFinished(EventDelegate.Callback del) => EventDelegate.Set(onFinished, del);
	public void SetOnFinished(EventDelegate del) => EventDelegate.Set(onFinished, del);
	public void AddOnFinished(EventDelegate.Callback del) => EventDelegate.Add(onFinished, del);
	public void AddOnFinished(EventDelegate del) => EventDelegate.Add(onFinished, del);
	public void RemoveOnFinished(EventDelegate del) => onFinished.Remove(del);

	public virtual void SetStartToCurrentValue() { }
	public virtual void SetEndToCurrentValue() { }
	protected abstract void OnUpdate(float factor, bool isFinished);

	// Starts (or restarts) the object's tween of type T: from its current value, once, with no finish callbacks yet.
	public static T Begin<T>(GameObject go, float duration, float delay = 0f) where T : UITweener
	{
		var comp = go.GetComponent<T>();
		if (comp != null && comp.tweenGroup != 0)
		{
			comp = null;
			foreach (var t in go.GetComponents<T>()) if (t.tweenGroup == 0) { comp = t; break; }
		}
		if (comp == null) comp = go.AddComponent<T>();
		comp.mBegun++;
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.duration = comp.mDuration = duration;
		comp.delay = delay;
		comp.mAmountPerDelta = duration > 0f ? 1f / duration : 1000f;
		comp.style = Style.Once;
		comp.onFinished.Clear();
		comp.enabled = true;
		return comp;
	}
}

public class TweenAlpha : UITweener
{
	[Range(0f, 1f)] public float from = 1f;
	[Range(0f, 1f)] public float to = 1f;
	float mValue = 1f;
	bool mCached;
	UIRect mRect;
	SpriteRenderer mSr;

	void Cache() { if (mCached) return; mCached = true; mRect = GetComponent<UIRect>(); if (mRect == null) mSr = GetComponent<SpriteRenderer>(); if (mRect != null) mValue = mRect.alpha; else if (mSr != null) mValue = mSr.color.a; }
	public float value
	{
		get { Cache(); return mRect != null ? mRect.alpha : mSr != null ? mSr.color.a : mValue; }
		set { Cache(); mValue = value; if (mRect != null) mRect.alpha = value; else if (mSr != null) { var c = mSr.color; c.a = value; mSr.color = c; } }
	}
	protected override void OnUpdate(float factor, bool isFinished) => value = Mathf.Lerp(from, to, factor);
	public override void SetStartToCurrentValue() => from = value;
	public override void SetEndToCurrentValue() => to = value;

	public static TweenAlpha Begin(GameObject go, float duration, float alpha, float delay = 0f)
	{
		var comp = Begin<TweenAlpha>(go, duration, delay);
		comp.from = comp.value;
		comp.to = alpha;
		// NGUI's Begin methods also set enabled to false after this zero-duration Sample; this
		// stub leaves the tween enabled, so its Update still runs afterwards, and the same holds
		// for the Begin methods of TweenColor, TweenPosition, TweenRotation and TweenScale below.
		if (duration <= 0f) comp.Sample(1f, true);
		return comp;
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;
	Color mValue = Color.white;
	bool mCached;
	UIWidget mWidget;
	SpriteRenderer mSr;

	void Cache() { if (mCached) return; mCached = true; mWidget = GetComponent<UIWidget>(); if (mWidget == null) mSr = GetComponent<SpriteRenderer>(); }
	public Color value
	{
		get { Cache(); return mWidget != null ? mWidget.color : mSr != null ? mSr.color : mValue; }
		set { Cache(); mValue = value; if (mWidget != null) mWidget.color = value; else if (mSr != null) mSr.color = value; }
	}
	protected override void OnUpdate(float factor, bool isFinished) => value = Color.Lerp(from, to, factor);
	public override void SetStartToCurrentValue() => from = value;
	public override void SetEndToCurrentValue() => to = value;

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		var comp = Begin<TweenColor>(go, duration);
		comp.from = comp.value;
		comp.to = color;
		if (duration <= 0f) comp.Sample(1f, true);
		return comp;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	public bool worldSpace;

	public Vector3 value
	{
		get => worldSpace ? transform.position : transform.localPosition;
		set { if (worldSpace) transform.position = value; else transform.localPosition = value; }
	}
	protected override void OnUpdate(float factor, bool isFinished) => value = from * (1f - factor) + to * factor;
	public override void SetStartToCurrentValue() => from = value;
	public override void SetEndToCurrentValue() => to = value;

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos) => Begin(go, duration, pos, false);
	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos, bool worldSpace)
	{
		var comp = Begin<TweenPosition>(go, duration);
		comp.worldSpace = worldSpace;
		comp.from = comp.value;
		comp.to = pos;
		if (duration <= 0f) comp.Sample(1f, true);
		return comp;
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from, to;
	public bool quaternionLerp;

	public Quaternion value { get => transform.localRotation; set => transform.localRotation = value; }
	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = quaternionLerp ? Quaternion.Slerp(Quaternion.Euler(from), Quaternion.Euler(to), factor)
			: Quaternion.Euler(new Vector3(Mathf.Lerp(from.x, to.x, factor), Mathf.Lerp(from.y, to.y, factor), Mathf.Lerp(from.z, to.z, factor)));
	}
	public override void SetStartToCurrentValue() => from = value.eulerAngles;
	public override void SetEndToCurrentValue() => to = value.eulerAngles;

	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		var comp = Begin<TweenRotation>(go, duration);
		comp.from = comp.value.eulerAngles;
		comp.to = rot.eulerAngles;
		if (duration <= 0f) comp.Sample(1f, true);
		return comp;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;

	public Vector3 value { get => transform.localScale; set => transform.localScale = value; }
	protected override void OnUpdate(float factor, bool isFinished) => value = from * (1f - factor) + to * factor;
	public override void SetStartToCurrentValue() => from = value;
	public override void SetEndToCurrentValue() => to = value;

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		var comp = Begin<TweenScale>(go, duration);
		comp.from = comp.value;
		comp.to = scale;
		if (duration <= 0f) comp.Sample(1f, true);
		return comp;
	}
}
