using Jalrinor.Cs;
using UnityEngine;

/// <summary>
/// Flashes the hit indicator for half a second (real time).
/// </summary>
public class UIPlayerAttackedTask : AbsShooterNormalTask
{
    public const float SHOW_TIME = 0.5f;

    // Each flash takes the next number; only the latest one hides the indicator.
    static int sSerial;

    AbsItem from;

    public UIPlayerAttackedTask(AbsItem from)
    {
        this.from = from;
    }

    public override void OnProccess()
    {
        UISprite attacked = GameObjectPool.Instance.FindComponent<UISprite>("war_01_attacked");
        if (attacked == null)
        {
            return;
        }
        attacked.enabled = true;
        sSerial++;
        int serial = sSerial;
        SingletonScript<Handler>.Instance.HandleDelay(delegate(Handler.Message message)
        {
            if (serial == sSerial && attacked != null)
            {
                attacked.enabled = false;
            }
        }, SHOW_TIME);
    }
}
