using UnityEngine;

public class UIPlayerAttackedTask : AbsShooterNormalTask
{
    AbsItem from;

    public UIPlayerAttackedTask(AbsItem from)
    {
        this.from = from;
    }

    public override void OnProccess()
    {
    }
}
