/*
 * Swaps the two weapon ids held in GameContext, then resets every WeaponAdapter on the "_UI"
 * object so the slots are redrawn.
 */
using UnityEngine;

/// <summary>
/// Swaps the player's first and second weapons.
/// </summary>
public class UIWeaponSwap : AbsShooterNormalTask
{
    public override void OnProccess()
    {
        // The first id is kept in a local because the next line overwrites it.
        string weapon1 = GameContext.Instance.player_weapon1;
        GameContext.Instance.player_weapon1 = GameContext.Instance.player_weapon2;
        GameContext.Instance.player_weapon2 = weapon1;
        foreach (WeaponAdapter adapter in GameObjectPool.Instance.Find("_UI").GetComponents<WeaponAdapter>())
        {
            adapter.Reset();
        }
    }
}
