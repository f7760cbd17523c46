using UnityEngine;

/// <summary>
/// Shows or hides the sniper scope HUD ("war_01_sniperui" and its children).
/// </summary>
public class UIShowSniperUITask : AbsShooterNormalTask
{
    bool show;

    public UIShowSniperUITask(bool show)
    {
        this.show = show;
    }

    public override void OnProccess()
    {
        GameObject ui = GameObjectPool.Instance.Find("war_01_sniperui");
        if (ui != null)
        {
            ui.SetActiveRecursively(show);
        }
    }
}
