// Stand-in for the NGUI UI kit's UITweener: the base of the tweens. While enabled it moves its
// factor by Time.deltaTime / duration each frame, applies the value and, at the end, disables
// itself and runs its onFinished delegates.
using System.Collections.Generic;
using UnityEngine;
using AnimationOrTween;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public Style style = Style.Once;
    public float delay;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    bool mStarted;
    float mStartTime;
    float mFactor;
    Direction mDirection = Direction.Forward;

    public float tweenFactor
    {
        get { return mFactor; }
        set { mFactor = Mathf.Clamp01(value); }
    }

    public void Update()
    {
        float delta = Time.deltaTime;
        if (!mStarted)
        {
            mStarted = true;
            mStartTime = Time.time + delay;
        }
        if (Time.time < mStartTime) return;

        mFactor += duration > 0f ? (int)mDirection * delta / duration : (int)mDirection;
        if (style == Style.Loop)
        {
            mFactor = Mathf.Repeat(mFactor, 1f);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f) { mFactor = 1f - (mFactor - 1f); mDirection = Direction.Reverse; }
            else if (mFactor < 0f) { mFactor = -mFactor; mDirection = Direction.Forward; }
        }

        if (style == Style.Once && (mFactor > 1f || mFactor < 0f || duration <= 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            OnUpdate(mFactor);
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
        else
        {
            OnUpdate(mFactor);
        }
    }

    public void Play(bool forward = true)
    {
        mDirection = forward ? Direction.Forward : Direction.Reverse;
        if (!enabled)
        {
            enabled = true;
            mStarted = false;
        }
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    // Back to the start of the current direction (factor 0 forward, 1 reverse) and shows that value.
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection == Direction.Reverse ? 1f : 0f;
        OnUpdate(mFactor);
    }

    public void SetOnFinished(EventDelegate.Callback del)
    {
        EventDelegate.Set(onFinished, del);
    }

    public void AddOnFinished(EventDelegate.Callback del)
    {
        EventDelegate.Add(onFinished, del);
    }

    protected abstract void OnUpdate(float factor);
}
