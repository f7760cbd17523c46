/*
 * Hostage version of the soldier controller: aiming, attacking, changing weapon and using skills
 * each just yield once, and moving toward cover plays a run animation.
 */
using System.Collections;
using UnityEngine;

public class AIHostageController : AISoldierController
{
    public string runAnim = "H1run_01";

    public override IEnumerator AimC()
    {
        //pass
        yield return null;
    }

    public override IEnumerator AttackC()
    {
        //pass
        yield return null;
    }

    public override IEnumerator ChangeC()
    {
        //pass
        yield return null;
    }

    public override IEnumerator CrouchC()
    {
        return base.CrouchC();
    }

    public override IEnumerator UseSkillC(AbsSkill skill)
    {
        yield return null;
    }

    /// <summary>
    /// Cross-fades to runAnim over 0.1 s on every OnGoto call. runAnim is a public field, so each
    /// instance can set its own clip.
    /// </summary>
    public override void OnGoto(IBlindage blindage)
    {
        combatantAnimation.CrossFade(runAnim, 0.1f);
    }

    public override void ChangeState(CombatantStateType itemStateType, params object[] messages)
    {
        base.ChangeState(itemStateType, messages);
    }
}
