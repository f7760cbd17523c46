/*
 * Runs the weapon screen, resetting WeaponGoList on _UI to the weapon passed as the first message.
 */
using UnityEngine;
using Jalrinor.Excel;
using Jalrinor.UI;

public class WeaponState : AbsShooterMainCoroutineUIState
{

    public WeaponState() : base()
    {
    }

    public object[] msgs;
    public override void Reset(AbsUIState fromState, params object[] messages)
    {
        // With no messages, the weapon stored in msgs by the last call that had messages is
        // reused; the first message must be a WeaponInfo, or the cast throws.
        if (messages != null && messages.Length > 0)
        {
            msgs = messages;
            WeaponInfo weapon = (WeaponInfo)messages[0];
            GameObjectPool.Instance.FindComponent<WeaponGoList>("_UI").Reset(weapon);
        }
        else
        {
            WeaponInfo weapon = (WeaponInfo)msgs[0];
            GameObjectPool.Instance.FindComponent<WeaponGoList>("_UI").Reset(weapon);
        }
    }

    public override string Key()
    {
        return "STATE_WEAPON";
    }

    public override string GoName()
    {
        return "weapon_01panel";
    }
}
