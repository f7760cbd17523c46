/*
 * Steps a sprite's fill each frame from from to to by elapsed real time, so it keeps moving while
 * game time is paused.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Fills a progress sprite from one share to another over some real seconds.
/// </summary>
public class UISpriteProgressTask : AbsShooterCoroutineTask
{
    UISprite sprite;
    float from;
    float to;
    float time;

    public UISpriteProgressTask(UISprite sprite, float from, float to, float time)
    {
        this.sprite = sprite;
        this.from = from;
        this.to = to;
        this.time = time;
    }

    public override IEnumerator OnProccess()
    {
        float start = Time.realtimeSinceStartup;
        float t = 0f;
        while (t < 1f)
        {
            // A time of zero or less gives t = 1 at once: one final fill, then the loop ends; with
            // time 2, one second in gives t 0.5.
            t = time > 0f ? Mathf.Clamp01((Time.realtimeSinceStartup - start) / time) : 1f;
            sprite.fillAmount = Mathf.Clamp01(Mathf.Lerp(from, to, t));
            yield return null;
        }
    }
}
