using UnityEngine;

public class UIShowAimUITask : AbsShooterNormalTask
{
    bool show;

    public UIShowAimUITask(bool show)
    {
        this.show = show;
    }

    public override void OnProccess()
    {
    }
}
