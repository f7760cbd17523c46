using UnityEngine;

/// <summary>
/// Shows or hides the aiming HUD ("war_01_aimui" and its children).
/// </summary>
public class UIShowAimUITask : AbsShooterNormalTask
{
    bool show;

    public UIShowAimUITask(bool show)
    {
        this.show = show;
    }

    public override void OnProccess()
    {
        GameObject ui = GameObjectPool.Instance.Find("war_01_aimui");
        if (ui != null)
        {
            ui.SetActiveRecursively(show);
        }
    }
}
