using System.Collections;
using UnityEngine;

/// <summary>
/// Counts a label up from one number to another over some real seconds, then shows the final
/// text.
/// </summary>
public class UILabelRandomTask : AbsShooterCoroutineTask
{
    UILabel label;
    int from;
    int to;
    string finalText;
    string format;
    float time;

    public UILabelRandomTask(UILabel label, int from, int to, string finalText, string format, float time)
    {
        this.label = label;
        this.from = from;
        this.to = to;
        this.finalText = finalText;
        this.format = format;
        this.time = time;
    }

    public override IEnumerator OnProccess()
    {
        float start = Time.realtimeSinceStartup;
        float t = 0f;
        while (t < 1f)
        {
            t = time > 0f ? Mathf.Clamp01((Time.realtimeSinceStartup - start) / time) : 1f;
            label.text = string.Format(format, (int)Mathf.Lerp(from, to, t));
            yield return null;
        }
        label.text = finalText;
    }
}
