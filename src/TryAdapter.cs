using Jalrinor.Excel;
using UnityEngine;

/// <summary>
/// The weapon offered for a try.
/// </summary>
public class TryAdapter : MonoBehaviour
{
    public UILabel weaponName;

    public void Show(WeaponInfo weapon)
    {
        weaponName.text = weapon.name;
    }
}
