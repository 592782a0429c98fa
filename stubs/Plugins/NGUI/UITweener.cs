// Stand-in for NGUI's UITweener: a factor run from 0 to 1 (or back) over the duration by the frame loop's Update, eased and applied by the subclass.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn }
	public enum Style { Once, Loop }

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public AnimationCurve animationCurve;
	public bool ignoreTimeScale;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	// Receives callWhenFinished (by SendMessage) when a Once tween ends.
	public GameObject eventReceiver;
	public string callWhenFinished;

	float mFactor;
	float mDirection = 1f;
	bool mStarted;
	float mWait;

	// Signed change of the factor per second: positive playing forward, negative playing back.
	public float amountPerDelta { get { return mDirection * (duration > 0f ? 1f / duration : 1000f); } }

	public void SetOnFinished(EventDelegate del)
	{
		onFinished.Clear();
		if (del != null) onFinished.Add(del);
	}

	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	// Back to the start of the current direction, waiting out the delay again.
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!mStarted) { mStarted = true; mWait = delay; }
		if (mWait > 0f) { mWait -= delta; return; }
		mFactor += amountPerDelta * delta;
		if (style == Style.Loop && (mFactor > 1f || mFactor < 0f)) mFactor -= Mathf.Floor(mFactor);
		if (style == Style.Once && (duration <= 0f || (mDirection > 0f ? mFactor >= 1f : mFactor <= 0f)))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			EventDelegate.Execute(onFinished);
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
			return;
		}
		Sample(mFactor, false);
	}

	public void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		switch (method)
		{
			case Method.EaseIn: val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val)); break;
			case Method.EaseOut: val = Mathf.Sin(0.5f * Mathf.PI * val); break;
			case Method.EaseInOut: val = val - Mathf.Sin(2f * Mathf.PI * val) / (2f * Mathf.PI); break;
			case Method.BounceIn: val = 1f - BounceOut(1f - val); break;
		}
		if (animationCurve != null) val = animationCurve.Evaluate(val);
		OnUpdate(val, isFinished);
	}

	static float BounceOut(float t)
	{
		if (t < 1f / 2.75f) return 7.5625f * t * t;
		if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	// Adds the tween to go (or reuses one there) and starts it forward from the beginning; a zero duration applies the end at once.
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.style = Style.Once;
		comp.mDirection = 1f;
		comp.mFactor = 0f;
		comp.mStarted = false;
		comp.eventReceiver = null;
		comp.callWhenFinished = null;
		comp.onFinished.Clear();
		comp.enabled = true;
		return comp;
	}

	protected void FinishIfInstant()
	{
		if (duration > 0f) return;
		Sample(1f, true);
		enabled = false;
	}
}
