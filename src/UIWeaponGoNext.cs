using System.Collections.Generic;
using Jalrinor.Excel;

/// <summary>
/// Shows the next or the previous weapon of the showroom, wrapping around.
/// </summary>
public class UIWeaponGoNext : AbsShooterNormalTask
{
    bool next;

    public UIWeaponGoNext(bool next)
    {
        this.next = next;
    }

    public override void OnProccess()
    {
        WeaponGoList list = GameObjectPool.Instance.FindComponent<WeaponGoList>("_UI");
        List<WeaponInfo> weapons = ShooterData.Instance.SelectAll<WeaponInfo>();
        int index = (list.currentIndex + (next ? 1 : -1) + weapons.Count) % weapons.Count;
        list.Reset(weapons[index]);
    }
}
