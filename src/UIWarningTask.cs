using UnityEngine;

public class UIWarningTask : AbsShooterNormalTask
{
    string goName;
    float duration;

    public UIWarningTask(string goName, float duration)
    {
        this.goName = goName;
        this.duration = duration;
    }

    public override void OnProccess()
    {
    }
}
