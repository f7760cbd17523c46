using UnityEngine;

/// <summary>
/// Shows the icons of the gun in hand and of the other gun.
/// </summary>
public class UIPlayerUpdateGun : AbsShooterNormalTask
{
    string current;
    string other;

    public UIPlayerUpdateGun(string current, string other)
    {
        this.current = current;
        this.other = other;
    }

    public override void OnProccess()
    {
        UISprite currentSprite = GameObjectPool.Instance.FindComponent<UISprite>("war_01_gun01");
        if (currentSprite != null)
        {
            currentSprite.spriteName = current;
        }
        UISprite otherSprite = GameObjectPool.Instance.FindComponent<UISprite>("war_01_gun02");
        if (otherSprite != null)
        {
            otherSprite.spriteName = other;
        }
    }
}
