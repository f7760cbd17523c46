using UnityEngine;

public class UIPlayerReloadTask : AbsShooterNormalTask
{
    bool show;
    float time;

    public UIPlayerReloadTask(bool show, float time)
    {
        this.show = show;
        this.time = time;
    }

    public override void OnProccess()
    {
    }
}
