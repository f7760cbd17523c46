using System;
using System.Collections;
using Jalrinor.Excel;
using UnityEngine;

public abstract class AbsWeapon : MonoBehaviour, IWeapon
{
    public WeaponInfo weaponInfo;
    public Transform firePosition;
    public bool isRandomTrajectory;

    public WeaponInfo GetWeaponInfo()
    {
        return weaponInfo;
    }

    public bool CartEnough()
    {
        return weaponInfo.currentCart > 0;
    }

    public virtual IEnumerator Use(IWeaponHolder user)
    {
        yield return null;
    }

    public static void CreateWeapon(string id, Action<AbsWeapon> callback)
    {
    }
}
