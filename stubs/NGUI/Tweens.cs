// Stand-in for NGUI's tweens (UITweener, TweenAlpha, TweenColor, TweenPosition, TweenRotation, TweenScale), UIPlayTween and TypewriterEffect: they run over time each frame.
using System;
using UnityEngine;

// Stand-in for NGUI's UITweener: moves a value from `from` to `to` over `duration` seconds, forward or in reverse,
// then disables itself. Like NGUI it ignores Time.timeScale by default.
public abstract class UITweener : MonoBehaviour
{
	internal enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	internal Style style = Style.Once;
	internal float delay;
	internal bool ignoreTimeScale = true;
	internal int tweenGroup;
	public float duration = 1f;
	// The handlers wired to the tween in the scene, called when a one-shot tween finishes.
	internal readonly System.Collections.Generic.List<Action> onFinished = new System.Collections.Generic.List<Action>();

	bool mStarted;
	float mDelayLeft;
	float mAmountPerDelta = 1000f;
	float mDuration;
	float mFactor;

	// Change of the factor per second; its sign is the direction.
	float amountPerDelta
	{
		get
		{
			if (mDuration != duration)
			{
				mDuration = duration;
				mAmountPerDelta = (duration > 0f ? 1f / duration : 1000f) * Math.Sign(mAmountPerDelta);
			}
			return mAmountPerDelta;
		}
	}

	// How far the tween is, 0 at `from` and 1 at `to`.
	internal float tweenFactor
	{
		get { return mFactor; }
	}

	internal bool forward
	{
		get { return amountPerDelta > 0f; }
	}

	void Update()
	{
		float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
		if (!mStarted)
		{
			delta = 0f;
			mStarted = true;
			mDelayLeft = delay;
		}
		if (mDelayLeft > 0f)
		{
			mDelayLeft -= delta;
			if (mDelayLeft > 0f)
				return;
			delta = -mDelayLeft;
			mDelayLeft = 0f;
		}
		float step = amountPerDelta;
		mFactor += duration > 0f ? step * delta : Math.Sign(step);
		if (style == Style.Loop)
		{
			if (mFactor > 1f || mFactor < 0f)
				mFactor -= MathF.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 1f - (mFactor - MathF.Floor(mFactor));
				mAmountPerDelta = -mAmountPerDelta;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mFactor -= MathF.Floor(mFactor);
				mAmountPerDelta = -mAmountPerDelta;
			}
		}
		if (style == Style.Once && (duration <= 0f || mFactor > 1f || mFactor < 0f))
		{
			mFactor = mFactor < 0f ? 0f : (mFactor > 1f ? 1f : mFactor);
			Sample(mFactor);
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
		else
		{
			Sample(mFactor);
		}
	}

	void Sample(float factor)
	{
		OnUpdate(factor < 0f ? 0f : (factor > 1f ? 1f : factor));
	}

	// Applies the value at that factor.
	internal abstract void OnUpdate(float factor);

	internal void Play(bool forward)
	{
		mAmountPerDelta = Math.Abs(amountPerDelta);
		if (!forward)
			mAmountPerDelta = -mAmountPerDelta;
		if (!enabled)
		{
			enabled = true;
			mStarted = false;
		}
		Update();
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	// Back to the start of the current direction (`from` forward, `to` in reverse), applied at once.
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = amountPerDelta < 0f ? 1f : 0f;
		Sample(mFactor);
	}

	internal static float Lerp(float from, float to, float factor)
	{
		return from + (to - from) * factor;
	}
}

// Stand-in for NGUI's TweenAlpha: the alpha of the UIRect (widget or panel) on the same object.
public class TweenAlpha : UITweener
{
	internal float from = 1f;
	public float to = 1f;

	internal override void OnUpdate(float factor)
	{
		UIRect rect = GetComponent<UIRect>();
		if (rect != null)
			rect.alpha = Lerp(from, to, factor);
	}
}

// Stand-in for NGUI's TweenColor: the colour of the UIWidget on the same object.
public class TweenColor : UITweener
{
	internal Color from = Color.white;
	internal Color to = Color.white;

	internal override void OnUpdate(float factor)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
			widget.color = new Color(Lerp(from.r, to.r, factor), Lerp(from.g, to.g, factor), Lerp(from.b, to.b, factor), Lerp(from.a, to.a, factor));
	}
}

// Stand-in for NGUI's TweenPosition: the local position of the object.
public class TweenPosition : UITweener
{
	internal Vector3 from;
	internal Vector3 to;

	internal override void OnUpdate(float factor)
	{
		transform.localPosition = from * (1f - factor) + to * factor;
	}
}

// Stand-in for NGUI's TweenRotation: the local rotation of the object, from Euler angles.
public class TweenRotation : UITweener
{
	internal Vector3 from;
	internal Vector3 to;

	internal override void OnUpdate(float factor)
	{
		transform.localRotation = Quaternion.Euler(Lerp(from.x, to.x, factor), Lerp(from.y, to.y, factor), Lerp(from.z, to.z, factor));
	}
}

// Stand-in for NGUI's TweenScale: the local scale of the object.
public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	internal override void OnUpdate(float factor)
	{
		transform.localScale = from * (1f - factor) + to * factor;
	}
}

// Stand-in for NGUI's UIPlayTween: plays the tweens of its target object forward or in reverse.
public class UIPlayTween : MonoBehaviour
{
	internal enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	// The object whose tweens are played; its own object when null.
	internal GameObject tweenTarget;
	internal int tweenGroup;
	internal bool includeChildren;
	internal bool resetOnPlay;
	internal bool resetIfDisabled;
	// NGUI's "EnableThenPlay": an inactive target is activated; otherwise it is left alone.
	internal bool enableIfDisabled;
	internal DisableCondition disableWhenFinished = DisableCondition.DoNotDisable;

	UITweener[] mTweens;
	GameObject mTarget;
	bool mForward;

	public void Play(bool forward)
	{
		GameObject go = tweenTarget == null ? gameObject : tweenTarget;
		if (!NGUITools.GetActive(go))
		{
			if (!enableIfDisabled)
				return;
			NGUITools.SetActive(go, true);
		}
		UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>();
		foreach (UITweener tw in tweens)
		{
			if (tw.tweenGroup != tweenGroup)
				continue;
			if (resetOnPlay || (resetIfDisabled && !tw.enabled))
			{
				tw.Play(forward);
				tw.ResetToBeginning();
			}
			tw.Play(forward);
		}
		mTweens = tweens;
		mTarget = go;
		mForward = forward;
	}

	// Once the played tweens are done, disables the target if asked to for that direction.
	void Update()
	{
		if (mTweens == null)
			return;
		foreach (UITweener tw in mTweens)
			if (tw != null && tw.tweenGroup == tweenGroup && tw.enabled)
				return;
		mTweens = null;
		if (disableWhenFinished != DisableCondition.DoNotDisable && (disableWhenFinished == DisableCondition.DisableAfterForward) == mForward)
			NGUITools.SetActive(mTarget, false);
	}
}

// Stand-in for NGUI's TypewriterEffect: on a UILabel, shows the label's text a few characters at a time from when it
// is enabled or reset; Finish shows the whole text at once.
public class TypewriterEffect : MonoBehaviour
{
	internal int charsPerSecond = 20;

	string mFullText = "";
	int mOffset;
	float mTimer;
	bool mReset = true;
	bool mActive;

	void OnEnable()
	{
		mReset = true;
		mActive = true;
	}

	void Update()
	{
		if (!mActive)
			return;
		UILabel label = GetComponent<UILabel>();
		if (label == null)
		{
			mActive = false;
			return;
		}
		float delay = charsPerSecond > 0 ? 1f / charsPerSecond : 0f;
		if (mReset)
		{
			mReset = false;
			mFullText = label.text;
			mOffset = 0;
			// The first character shows at once.
			mTimer = delay;
		}
		else
		{
			mTimer += RealTime.deltaTime;
		}
		while (mOffset < mFullText.Length && mTimer >= delay)
		{
			mOffset++;
			mTimer -= delay;
			if (delay <= 0f)
				mOffset = mFullText.Length;
		}
		label.text = mFullText.Substring(0, mOffset);
		if (mOffset >= mFullText.Length)
			mActive = false;
	}

	public void Finish()
	{
		if (!mActive)
			return;
		mActive = false;
		if (!mReset)
		{
			mOffset = mFullText.Length;
			UILabel label = GetComponent<UILabel>();
			if (label != null)
				label.text = mFullText;
		}
	}

	// Types the label's current text again from its first character.
	public void ResetToBeginning()
	{
		Finish();
		mReset = true;
		mActive = true;
	}
}
