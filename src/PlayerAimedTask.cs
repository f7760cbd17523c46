using UnityEngine;

/// <summary>
/// Turns the crosshair red while it is on a target, white otherwise.
/// </summary>
public class PlayerAimedTask : AbsShooterNormalTask
{
    bool aimed;

    public PlayerAimedTask(bool aimed)
    {
        this.aimed = aimed;
    }

    public override void OnProccess()
    {
        UISprite crossHair = GameObjectPool.Instance.FindComponent<UISprite>("war_01_crosshair");
        if (crossHair != null)
        {
            crossHair.color = aimed ? Color.red : Color.white;
        }
    }
}
