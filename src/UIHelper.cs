using System;

public static class UIHelper
{
    /// <summary>
    /// Plays an alpha tween from its start and calls back once it has ended.
    /// </summary>
    public static void Begin(TweenAlpha tween, float from, float to, float duration, UITweener.Style style, Action onFinished)
    {
        tween.from = from;
        tween.to = to;
        tween.duration = duration;
        tween.style = style;
        tween.onFinished.Clear();
        EventDelegate.Add(tween.onFinished, new EventDelegate(delegate() { onFinished(); }));
        tween.ResetToBeginning();
        tween.enabled = true;
    }
}
