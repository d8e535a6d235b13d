// NGUI stand-in (not NGUI): tweens that move their value from `from` to `to` over `duration` seconds of Update after `delay`, then fire onFinished; and UIPlayTween, which plays the tweens of its target.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
	}

	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public AnimationCurve animationCurve;
	public float delay;
	public float duration = 1f;
	public int tweenGroup;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted;
	float mWait;
	float mFactor;
	float mDirection = 1f;

	public float tweenFactor
	{
		get { return mFactor; }
		set { mFactor = Mathf.Clamp01(value); }
	}

	protected virtual void Start() { Step(); }
	protected virtual void Update() { Step(); }

	void Step()
	{
		// Scaled Time.deltaTime drives every tween here, so a time scale of 0 stops them; NGUI's
		// tweens run on real time by default, since their ignoreTimeScale is true.
		float dt = Time.deltaTime;
		if (!mStarted)
		{
			mStarted = true;
			mWait = delay;
			dt = 0f;
		}
		if (mWait > 0f)
		{
			mWait -= dt;
			if (mWait > 0f) return;
			dt = -mWait;
		}
		mFactor += duration > 0f ? mDirection * dt / duration : mDirection * 1000f;

		if (style == Style.Loop && (mFactor > 1f || mFactor < 0f))
			mFactor -= (float)Math.Floor(mFactor);
		else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
			mFactor = Mathf.Clamp01(mFactor);
			mDirection = -mDirection;
		}

		if (style == Style.Once && (mDirection > 0f ? mFactor >= 1f : mFactor <= 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor);
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
		else Sample(mFactor);
	}

	protected void Sample(float factor)
	{
		float f = Mathf.Clamp01(factor);
		if (method == Method.EaseIn) f = 1f - (float)Math.Sin(0.5 * Math.PI * (1f - f));
		else if (method == Method.EaseOut) f = (float)Math.Sin(0.5 * Math.PI * f);
		else if (method == Method.EaseInOut) f = f - (float)(Math.Sin(2.0 * Math.PI * f) / (2.0 * Math.PI));
		// The animationCurve field is never read here. NGUI passes the eased factor through
		// animationCurve.Evaluate before OnUpdate, so a curve set on a tween changes nothing in
		// this stub.
		OnUpdate(f);
	}

	protected abstract void OnUpdate(float factor);

	public void Play(bool forward = true)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
		Step();
	}

	public void PlayForward() { Play(true); }

	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor);
	}

	internal void Rewind(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		ResetToBeginning();
	}

	public void AddOnFinished(EventDelegate.Callback del)
	{
		EventDelegate.Add(onFinished, del);
	}

	public void RemoveOnFinished(EventDelegate del)
	{
		onFinished.Remove(del);
	}

	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.duration = duration;
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}

	protected static float Lerp(float a, float b, float f) { return a + (b - a) * f; }

	protected static Vector3 Lerp(Vector3 a, Vector3 b, float f)
	{
		return new Vector3(Lerp(a.x, b.x, f), Lerp(a.y, b.y, f), Lerp(a.z, b.z, f));
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor)
	{
		UIRect rect = GetComponent<UIRect>();
		if (rect != null) rect.alpha = Lerp(from, to, factor);
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float factor)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
			widget.color = new Color(Lerp(from.r, to.r, factor), Lerp(from.g, to.g, factor),
				Lerp(from.b, to.b, factor), Lerp(from.a, to.a, factor));
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
	public bool worldSpace;

	Vector3 value
	{
		get { return worldSpace ? transform.position : transform.localPosition; }
		set { if (worldSpace) transform.position = value; else transform.localPosition = value; }
	}

	protected override void OnUpdate(float factor) { value = Lerp(from, to, factor); }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos) { return Begin(go, duration, pos, false); }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos, bool worldSpace)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.worldSpace = worldSpace;
		comp.from = comp.value;
		comp.to = pos;
		if (duration <= 0f)
		{
			comp.Sample(1f);
			comp.enabled = false;
		}
		return comp;
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor)
	{
		transform.localRotation = Quaternion.Euler(Lerp(from, to, factor));
	}

	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		TweenRotation comp = Begin<TweenRotation>(go, duration);
		comp.from = comp.transform.localRotation.eulerAngles;
		comp.to = rot.eulerAngles;
		if (duration <= 0f)
		{
			comp.Sample(1f);
			comp.enabled = false;
		}
		return comp;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor) { transform.localScale = Lerp(from, to, factor); }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = comp.transform.localScale;
		comp.to = scale;
		if (duration <= 0f)
		{
			comp.Sample(1f);
			comp.enabled = false;
		}
		return comp;
	}
}

public class UIPlayTween : MonoBehaviour
{
	public GameObject tweenTarget;
	public int tweenGroup;
	public AnimationOrTween.Trigger trigger = AnimationOrTween.Trigger.OnClick;
	public AnimationOrTween.Direction playDirection = AnimationOrTween.Direction.Forward;
	public bool resetOnPlay;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	int mActive;

	void OnClick()
	{
		if (enabled && trigger == AnimationOrTween.Trigger.OnClick) Play(true);
	}

	void OnPress(bool isPressed)
	{
		if (!enabled) return;
		if (trigger == AnimationOrTween.Trigger.OnPress) Play(isPressed);
		else if (trigger == AnimationOrTween.Trigger.OnPressTrue && isPressed) Play(true);
		else if (trigger == AnimationOrTween.Trigger.OnPressFalse && !isPressed) Play(true);
	}

	void OnHover(bool isOver)
	{
		if (!enabled) return;
		if (trigger == AnimationOrTween.Trigger.OnHover) Play(isOver);
		else if (trigger == AnimationOrTween.Trigger.OnHoverTrue && isOver) Play(true);
		else if (trigger == AnimationOrTween.Trigger.OnHoverFalse && !isOver) Play(true);
	}

	/// <summary>Plays the target's tweens of tweenGroup in playDirection (reversed when forward is false); onFinished fires once all of them have finished.</summary>
	public void Play(bool forward)
	{
		GameObject go = tweenTarget != null ? tweenTarget : gameObject;
		int dir = (int)playDirection;
		if (!forward) dir = -dir;
		List<UITweener> tweens = new List<UITweener>();
		foreach (UITweener tw in go.GetComponents<UITweener>())
			if (tw.tweenGroup == tweenGroup) tweens.Add(tw);
		mActive = tweens.Count + 1;
		foreach (UITweener tw in tweens)
		{
			bool fwd = dir == 0 ? tw.tweenFactor <= 0f : dir > 0;
			if (resetOnPlay) tw.Rewind(fwd);
			EventDelegate.Add(tw.onFinished, OnTweenFinished, true);
			tw.Play(fwd);
		}
		OnTweenFinished();
	}

	void OnTweenFinished()
	{
		if (mActive <= 0 || --mActive > 0) return;
		EventDelegate.Execute(onFinished);
	}
}
