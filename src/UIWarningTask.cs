using System.Collections.Generic;
using Jalrinor.Cs;
using UnityEngine;

/// <summary>
/// Shows a warning widget for some real seconds.
/// </summary>
public class UIWarningTask : AbsShooterNormalTask
{
    // The latest showing of each widget; an earlier one does not hide a later one.
    static Dictionary<string, int> sSerials = new Dictionary<string, int>();

    string goName;
    float duration;

    public UIWarningTask(string goName, float duration)
    {
        this.goName = goName;
        this.duration = duration;
    }

    public override void OnProccess()
    {
        UIWidget widget = GameObjectPool.Instance.FindComponent<UIWidget>(goName);
        if (widget == null)
        {
            return;
        }
        widget.enabled = true;
        int serial;
        sSerials.TryGetValue(goName, out serial);
        serial++;
        sSerials[goName] = serial;
        SingletonScript<Handler>.Instance.HandleDelay(delegate(Handler.Message message)
        {
            int latest;
            sSerials.TryGetValue(goName, out latest);
            if (latest == serial && widget != null)
            {
                widget.enabled = false;
            }
        }, duration);
    }
}
