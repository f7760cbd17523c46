using System;
using System.Collections;
using Jalrinor.Excel;
using Jalrinor.Res;
using UnityEngine;

/// <summary>
/// A weapon on its own object: its row of the weapon table (with the rounds left) and the muzzle
/// the shots leave from. Each Use fires one shot through the holder and waits the weapon's
/// interval.
/// </summary>
public abstract class AbsWeapon : MonoBehaviour, IWeapon
{
    public const string FIRE_POSITION = "fire";
    public const string LASER = "laser";
    public const string MISSILE = "Prefabs/Skill/WP_RPG_missle";

    public WeaponInfo weaponInfo;
    public Transform firePosition;
    public bool isRandomTrajectory;

    /// <summary>
    /// Seconds of game time between two shots.
    /// </summary>
    public virtual float Interval
    {
        get { return 0f; }
    }

    public WeaponInfo GetWeaponInfo()
    {
        return weaponInfo;
    }

    public bool CartEnough()
    {
        return weaponInfo.currentCart > 0;
    }

    /// <summary>
    /// Fires one shot: an empty weapon asks the holder to reload instead.
    /// </summary>
    public virtual IEnumerator Use(IWeaponHolder user)
    {
        if (!CartEnough())
        {
            user.Reload(this);
            yield break;
        }

        weaponInfo.currentCart--;
        user.Recoil(this);
        user.Damage(this);

        yield return new WaitForSeconds(Interval);
    }

    /// <summary>
    /// Builds the weapon of a weapon row, loaded, and hands it over at once; an unknown id gives
    /// nothing.
    /// </summary>
    public static void CreateWeapon(string id, Action<AbsWeapon> callback)
    {
        WeaponInfo info = string.IsNullOrEmpty(id) ? null : ShooterData.Instance.GetWeaponInfo(id);
        if (info == null)
        {
            return;
        }

        GameObject go = new GameObject(id);
        AbsWeapon weapon;
        switch (info.type)
        {
            case 2:
                weapon = go.AddComponent<SniperGun>();
                break;
            case 3:
                weapon = go.AddComponent<Rpg>();
                break;
            default:
                weapon = go.AddComponent<AbsGun>();
                break;
        }

        weapon.weaponInfo = info;
        weapon.weaponInfo.currentCart = weapon.weaponInfo.cart;

        GameObject fire = new GameObject(FIRE_POSITION);
        fire.transform.parent = go.transform;
        fire.transform.localPosition = Vector3.zero;
        weapon.firePosition = fire.transform;

        if (weapon is Rpg)
        {
            Rpg rpg = (Rpg)weapon;
            rpg.missile = ResManager.Instantiate(MISSILE) as GameObject;
            rpg.missile.transform.parent = go.transform;
            rpg.missile.transform.localPosition = Vector3.zero;
            rpg.missile.SetActiveRecursively(false);
        }
        else if (weapon is SniperGun)
        {
            SniperGun sniperGun = (SniperGun)weapon;
            sniperGun.laserLine = new GameObject(LASER);
            sniperGun.laserLine.transform.parent = go.transform;
            sniperGun.laserLine.transform.localPosition = Vector3.zero;
        }

        if (callback != null)
        {
            callback(weapon);
        }
    }
}
