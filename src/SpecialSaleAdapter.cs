using System;
using Jalrinor.Excel;
using UnityEngine;

/// <summary>
/// The special offer of a weapon; the offer runs for a day from its first showing.
/// </summary>
public class SpecialSaleAdapter : MonoBehaviour
{
    public const string SPECIAL_SALE = "SPECIAL_SALE";

    public UILabel weaponName;
    public BgTimer.BgTimerItem item;

    public void Show(WeaponInfo weapon)
    {
        weaponName.text = weapon == null ? string.Empty : weapon.name;
        item = BgTimer.Instance.GetItem(SPECIAL_SALE);
        if (item == null)
        {
            item = new BgTimer.BgTimerItem();
            item.session = SPECIAL_SALE;
            item.time = DateTime.UtcNow.AddDays(1);
            BgTimer.Instance.Add(item);
        }
    }
}
