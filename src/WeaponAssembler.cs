/*
 * The constructor subscribes OnAssembled to BgTimer items and restores any pending upgrade from
 * the pref. UpdateWeapon charges gold at upgrade_gold times the part's next level, stores the
 * weapon and part in the fields and the pref, and schedules a BgTimer item; when that item
 * arrives, Deliver applies Upgrade and clears the timer, fields and pref. Only one timed upgrade
 * can be pending, since UpdateWeapon refuses while weapon is set. UpdateWeaponOption pays cash at
 * the same level-scaled rate and upgrades at once without touching the pending state.
 */
using System;
using Jalrinor.Cs;
using Jalrinor.Events;
using Jalrinor.Excel;

/// <summary>
/// Weapon upgrades: a part is upgraded for item01 and delivered after the weapon's upgrade
/// minutes, or at once for item02; DeliveryNow delivers the pending upgrade for item02.
/// </summary>
public class WeaponAssembler : Singleton<WeaponAssembler>
{
    /// <summary>
    /// Serves both as the pref key holding the pending pair and as the BgTimer session, so
    /// OnAssembled and Deliver can match it.
    /// </summary>
    public const string ASSEMBLY = "WEAPON_ASSEMBLY";

    /// <summary>
    /// The weapon and part waiting for delivery; a null weapon means nothing is pending.
    /// </summary>
    public WeaponInfo weapon;
    public string part;

    public WeaponAssembler()
    {
        EventManager.Instance.Register<BgTimer.BgTimerItem>(OnAssembled);
        // The pending upgrade is saved as "weapon id,part", so a restart still delivers it.
        string[] pending = (GameContext.Instance.GetKvPref<string>(ASSEMBLY) ?? string.Empty).Split(',');
        // Anything other than exactly two comma-separated cells, such as the empty string Deliver
        // writes, leaves nothing pending.
        if (pending.Length == 2)
        {
            weapon = ShooterData.Instance.GetWeaponInfo(pending[0]);
            part = pending[1];
        }
    }

    public void UpdateWeapon(WeaponInfo weaponInfo, string weaponPart)
    {
        // The checks run left to right, so gold is taken only once the part is named, the weapon
        // owned and nothing else pending; upgrade_gold 200 at level 2 costs 600.
        if (string.IsNullOrEmpty(weaponPart) || !weaponInfo.isOwned || weapon != null || !Pay("item01", weaponInfo.upgrade_gold * (Level(weaponInfo, weaponPart) + 1)))
        {
            return;
        }
        weapon = weaponInfo;
        part = weaponPart;
        GameContext.Instance.SetKvPref<string>(ASSEMBLY, weapon.ID + "," + part);
        BgTimer.BgTimerItem item = new BgTimer.BgTimerItem();
        item.session = ASSEMBLY;
        // The due time is in UTC; 30 upgrade minutes makes it due 30 minutes from now.
        item.time = DateTime.UtcNow.AddMinutes(weaponInfo.upgrade_minutes);
        BgTimer.Instance.Add(item);
    }

    public void UpdateWeaponOption(WeaponInfo weaponInfo, string weaponPart)
    {
        if (!string.IsNullOrEmpty(weaponPart) && weaponInfo.isOwned && Pay("item02", weaponInfo.upgrade_cash * (Level(weaponInfo, weaponPart) + 1)))
        {
            Upgrade(weaponInfo, weaponPart);
        }
    }

    public void DeliveryNow()
    {
        // Costs a flat upgrade_cash, not scaled by the part's level.
        if (weapon != null && Pay("item02", weapon.upgrade_cash))
        {
            Deliver();
        }
    }

    void OnAssembled(BgTimer.BgTimerItem item)
    {
        if (ASSEMBLY.Equals(item.session))
        {
            Deliver();
        }
    }

    void Deliver()
    {
        // The timer entry is removed whether delivery came from it or from DeliveryNow.
        BgTimer.Instance.Remove(ASSEMBLY);
        if (weapon != null)
        {
            Upgrade(weapon, part);
        }
        weapon = null;
        part = null;
        GameContext.Instance.SetKvPref<string>(ASSEMBLY, string.Empty);
    }

    /// <summary>
    /// Pays with a currency; when short, tells so through an ItemInfoEvent, which opens its
    /// top-up screen.
    /// </summary>
    static bool Pay(string currency, int price)
    {
        ItemInfo money = ShooterData.Instance.GetItemInfo(currency);
        // When short by any amount nothing is taken, and the event's item carries only the
        // currency id in its price field.
        if (money.count < price)
        {
            ItemInfo wanted = new ItemInfo();
            wanted.price = currency;
            EventManager.Instance.Post<ItemInfoEvent>(new ItemInfoEvent(wanted, ItemInfoEvent.Type.NotEnough));
            return false;
        }
        ShooterData.Instance.UpdateItemInfo("Use", money, -price, true, true);
        return true;
    }

    /// <summary>
    /// Any part other than the three named ones counts as accuracy, matching Upgrade's default.
    /// </summary>
    static int Level(WeaponInfo weaponInfo, string weaponPart)
    {
        switch (weaponPart)
        {
            case Constants.Part.PART_ATT: return weaponInfo.att_level;
            case Constants.Part.PART_CRI: return weaponInfo.cri_level;
            case Constants.Part.PART_RLD: return weaponInfo.rld_level;
            default: return weaponInfo.acc_level;
        }
    }

    /// <summary>
    /// One level of a part: damage +10%, critical chance +2, reload time -10%, accuracy +0.05.
    /// </summary>
    static void Upgrade(WeaponInfo weaponInfo, string weaponPart)
    {
        switch (weaponPart)
        {
            case Constants.Part.PART_ATT:
                weaponInfo.att_level++;
                // Multiplicative, so two levels give 1.21 times the damage; reload time likewise
                // falls to 0.81 of itself.
                weaponInfo.dmg *= 1.1f;
                break;
            case Constants.Part.PART_CRI:
                weaponInfo.cri_level++;
                weaponInfo.cri += 2f;
                break;
            case Constants.Part.PART_RLD:
                weaponInfo.rld_level++;
                weaponInfo.rld *= 0.9f;
                break;
            default:
                weaponInfo.acc_level++;
                weaponInfo.acc += 0.05f;
                break;
        }
        // The changed stats are written back through ShooterData.
        ShooterData.Instance.Update(weaponInfo);
    }
}
