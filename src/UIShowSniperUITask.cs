using UnityEngine;

public class UIShowSniperUITask : AbsShooterNormalTask
{
    bool show;

    public UIShowSniperUITask(bool show)
    {
        this.show = show;
    }

    public override void OnProccess()
    {
    }
}
