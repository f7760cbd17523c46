using UnityEngine;

public class UIShowIdleUITask : AbsShooterNormalTask
{
    bool show;

    public UIShowIdleUITask(bool show)
    {
        this.show = show;
    }

    public override void OnProccess()
    {
    }
}
