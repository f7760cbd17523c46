/*
 * Each frame adds game time to the row's generateTime, and also to warningTime once the camp has
 * warned it. The next trigger is then looked up. A trigger is used only when its mission point has
 * no cover or the cover is free. Reload fills the cartridge at once, and Show and Hide only
 * cross-fade the animation.
 */
using System.Collections;
using Jalrinor.Cs;
using Jalrinor.Excel;

/// <summary>
/// A computer-run soldier: its AI row's timed and warning triggers that name a mission point send
/// it to that cover.
/// </summary>
public abstract class AISoldierController : AbsSoldierController, IAIInfo
{
    AIInfo aiInfo;

    public AIInfo Info
    {
        get { return aiInfo; }
        set { aiInfo = value; }
    }

    public override void Start()
    {
        base.Start();
        if (aiInfo != null)
        {
            // Timed triggers count from this fighter's Start, not from the round's start.
            aiInfo.generateTime = 0;
            aiInfo.CalcAI();
        }
    }

    public override void Update()
    {
        base.Update();
        if (aiInfo == null || CurrentEnum == CombatantStateType.Die)
        {
            return;
        }
        if (aiInfo.isWarned)
        {
            aiInfo.warningTime += SingletonScript<GameManager>.Instance.DeltaTimeGame;
        }
        aiInfo.generateTime += SingletonScript<GameManager>.Instance.DeltaTimeGame;
        AIInfo.AbsAITrigger trigger = aiInfo.NextTrigger();
        if (trigger != null)
        {
            UnityEngine.GameObject point = SingletonScript<MissionTerrain>.Instance.FindMissionPoint(trigger.actionName);
            AbsBlindage cover = point == null ? null : point.GetComponent<AbsBlindage>();
            // When the cover is taken, the trigger stays unused and is tried again in a later
            // frame.
            if (cover == null || cover.IsAvailable)
            {
                trigger.triggered = true;
                if (cover != null)
                {
                    ChangeState(CombatantStateType.Goto, cover);
                }
            }
        }
    }

    public override IEnumerator ReloadC(IWeapon weapon)
    {
        // The cartridge is refilled in the same frame, with no reload animation.
        weapon.GetWeaponInfo().currentCart = weapon.GetWeaponInfo().cart;
        yield return null;
    }

    public override IEnumerator ShowC(IBlindage blindage)
    {
        combatantAnimation.CrossFade(currentAnimInfo.shootAnim);
        yield return null;
    }

    public override IEnumerator HideC(IBlindage blindage)
    {
        combatantAnimation.CrossFade(currentAnimInfo.hideAnim);
        yield return null;
    }
}
