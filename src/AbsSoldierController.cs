/*
 * Maps a foot soldier's cover states onto its animation clips. Idle and arrival play the current
 * hold's crouch clip, and standing plays its shoot clip. Running between covers plays a fixed run
 * clip. Awake falls back to the right-hand clip set when none is assigned, and asks for the RPG,
 * which it parents to the soldier and hides.
 */
using System.Collections;

/// <summary>
/// A fighter on foot: crouches behind its cover, stands to shoot, runs between covers, with the
/// clips of the hand its weapon is in; it also carries an RPG for the skill.
/// </summary>
public abstract class AbsSoldierController : AbsCombatantController
{
    public const string RPG = "w_rpg";

    public AnimInfo rightInfo = new AnimInfo();
    public AnimInfo currentAnimInfo;
    public AbsWeapon rpg;

    public override void Awake()
    {
        base.Awake();
        if (currentAnimInfo == null)
        {
            currentAnimInfo = rightInfo;
        }
        if (rpg == null)
        {
            // CreateWeapon calls back at once when it builds the weapon; for an id it cannot find
            // it never calls back, and rpg stays null.
            AbsWeapon.CreateWeapon(RPG, delegate(AbsWeapon weapon)
            {
                rpg = weapon;
                rpg.transform.parent = transform;
                rpg.gameObject.SetActiveRecursively(false);
            });
        }
    }

    /// <summary>
    /// IdleC, StandC and OnArrive read currentAnimInfo when they run, so swapping it changes the
    /// clips they play from then on.
    /// </summary>
    public virtual void SetAnimInfo(AnimInfo animInfo)
    {
        currentAnimInfo = animInfo;
    }

    public override IEnumerator IdleC()
    {
        combatantAnimation.CrossFade(currentAnimInfo.hideAnim);
        yield return null;
    }

    public override IEnumerator StandC()
    {
        combatantAnimation.CrossFade(currentAnimInfo.shootAnim);
        yield return null;
    }

    public override IEnumerator CrouchC()
    {
        // Runs HideC to the end inside this coroutine, passing on each value it yields so the
        // caller waits on the same steps.
        IEnumerator coroutine = HideC(CurrentBlindage);
        while (coroutine.MoveNext())
        {
            yield return coroutine.Current;
        }
    }

    public override void OnLeave(IBlindage blindage)
    {
    }

    public override void OnGoto(IBlindage blindage)
    {
        combatantAnimation.CrossFade("stand_run");
    }

    public override IEnumerator OnPreArrive(IBlindage blindage)
    {
        yield return null;
    }

    public override void OnArrive(IBlindage blindage)
    {
        combatantAnimation.CrossFade(currentAnimInfo.hideAnim);
    }
}
