using Jalrinor.Excel;
using UnityEngine;

/// <summary>
/// One of the player's two weapon slots: its icon, and its button carries the weapon.
/// </summary>
public class WeaponAdapter : MonoBehaviour
{
    public int slot = 1;
    public UISprite icon;
    public NGUIClick button;

    public void Reset()
    {
        WeaponInfo weapon = slot == 1 ? ShooterData.Instance.Weapon1() : ShooterData.Instance.Weapon2();
        icon.spriteName = weapon.icon_id;
        button.obj = weapon;
    }
}
