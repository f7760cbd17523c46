using System.Collections;
using Jalrinor.Cs;
using UnityEngine;

/// <summary>
/// Shows the reload ring and fills it over the reload time (game time), or hides it.
/// </summary>
public class UIPlayerReloadTask : AbsShooterNormalTask
{
    // Each task takes the next number; a running fill stops once a later task has run.
    static int sSerial;

    bool show;
    float time;

    public UIPlayerReloadTask(bool show, float time)
    {
        this.show = show;
        this.time = time;
    }

    public override void OnProccess()
    {
        sSerial++;
        UISprite ring = GameObjectPool.Instance.FindComponent<UISprite>("war_01_reload");
        if (ring == null)
        {
            return;
        }
        ring.enabled = show;
        if (show)
        {
            SingletonScript<Handler>.Instance.StartCoroutine(Fill(ring, time, sSerial));
        }
    }

    static IEnumerator Fill(UISprite ring, float time, int serial)
    {
        if (time <= 0f)
        {
            ring.fillAmount = 1f;
            yield break;
        }
        float elapsed = 0f;
        ring.fillAmount = 0f;
        while (elapsed < time)
        {
            yield return null;
            if (serial != sSerial || ring == null)
            {
                yield break;
            }
            elapsed += Time.deltaTime;
            ring.fillAmount = Mathf.Clamp01(elapsed / time);
        }
    }
}
