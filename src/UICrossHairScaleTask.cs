using UnityEngine;

/// <summary>
/// Plays the crosshair's scale tween again from its start (a shot).
/// </summary>
public class UICrossHairScaleTask : AbsShooterNormalTask
{
    public override void OnProccess()
    {
        TweenScale tween = GameObjectPool.Instance.FindComponent<TweenScale>("war_01_crosshair");
        if (tween != null)
        {
            tween.ResetToBeginning();
            tween.enabled = true;
        }
    }
}
