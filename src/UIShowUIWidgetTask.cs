using UnityEngine;

/// <summary>
/// Shows or hides the widget (sprite or label) on a named HUD object.
/// </summary>
public class UIShowUIWidgetTask : AbsShooterNormalTask
{
    string goName;
    bool show;

    public UIShowUIWidgetTask(string goName, bool show)
    {
        this.goName = goName;
        this.show = show;
    }

    public override void OnProccess()
    {
        UIWidget widget = GameObjectPool.Instance.FindComponent<UIWidget>(goName);
        if (widget != null)
        {
            widget.enabled = show;
        }
    }
}
