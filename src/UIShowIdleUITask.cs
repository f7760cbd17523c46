using UnityEngine;

/// <summary>
/// Shows or hides the hip-fire HUD ("war_01_idleui" and its children).
/// </summary>
public class UIShowIdleUITask : AbsShooterNormalTask
{
    bool show;

    public UIShowIdleUITask(bool show)
    {
        this.show = show;
    }

    public override void OnProccess()
    {
        GameObject ui = GameObjectPool.Instance.Find("war_01_idleui");
        if (ui != null)
        {
            ui.SetActiveRecursively(show);
        }
    }
}
