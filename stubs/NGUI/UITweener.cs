// Stand-in for NGUI: the base of tweens; plays a factor from 0 to 1 over duration in real time.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once
    }

    public float duration = 1f;
    public Style style = Style.Once;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor;
    bool mStarted;
    float mLastTime;

    public void ResetToBeginning()
    {
        mFactor = 0f;
        mStarted = false;
        OnUpdate(0f);
    }

    // Real time is used, so tweens play on while the game's time scale is 0.
    void Update()
    {
        float now = Time.realtimeSinceStartup;
        if (!mStarted)
        {
            mStarted = true;
            mLastTime = now;
        }
        float delta = now - mLastTime;
        mLastTime = now;
        mFactor += duration > 0f ? delta / duration : 1f;

        // Within a thousandth counts as the end, so clock rounding does not add a frame.
        if (mFactor >= 0.999f)
        {
            mFactor = 1f;
            mStarted = false;
            OnUpdate(1f);
            enabled = false;
            EventDelegate.Execute(onFinished);
            return;
        }
        OnUpdate(mFactor);
    }

    protected abstract void OnUpdate(float factor);

}
