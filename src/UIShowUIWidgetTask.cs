using UnityEngine;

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
    }
}
