using System.Collections;
using UnityEngine;
using Jalrinor.Cs;
using Jalrinor.Shooter.Messages;
using Jalrinor.Shooter.Skills;

/// <summary>
/// 运输兵种的统一处理
/// </summary>
public abstract class AbsCarrierController : AbsCombatantController
{
    /// <summary>
    /// Carriers keep the base combatant start-up unchanged; soldier-specific behaviour is removed
    /// by the empty overrides below.
    /// </summary>
    public override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// 处理消息
    /// </summary>
    public override void Handle<T>(IMessageHandler source, SwitchMessage<MessageType, T> switchMessage, params object[] messages)
    {
        //受伤了
        switchMessage.Case<AbsItem, AbsShooterHit>(MessageType.Hitted,
                                                    (item, hit) =>
                                                    {
                                                        //显示一个火花特效
                                                        SingletonScript<EffectsManager>.Instance.Effect(hit.point, hit.gameObject.transform.rotation, EffectsManager.EffectType.WFXM_BImpactMetalHoleLit, 0.3f);
                                                    });


        // The hit spark is registered first, then the base handler still runs so other message
        // cases and shared damage handling are not lost.
        base.Handle(source, switchMessage, messages);

    }

    /// <summary>
    /// Transport units have no soldier poses, so each of these coroutines finishes after a single
    /// frame instead of playing a stance animation.
    /// </summary>
    public override IEnumerator IdleC()
    {
        yield return null;
    }
    /// <summary>
    /// 站立
    /// </summary>
    public override IEnumerator StandC()
    {
        yield return null;
    }
    /// <summary>
    /// 蹲下
    /// </summary>
    public override IEnumerator CrouchC()
    {
        yield return null;
    }

    /// <summary>
    /// 切换武器
    /// </summary>
    public override IEnumerator ChangeC()
    {
        yield return null;
    }

    /// <summary>
    /// 装弹
    /// </summary>
    /// <param name="weapon"></param>
    /// <returns></returns>
    public override IEnumerator ReloadC(IWeapon weapon)
    {
        // Reloading is a no-op for carriers; callers waiting on this coroutine resume on the next
        // frame.
        yield return null;
    }

    /// <summary>
    /// 冒头
    /// </summary>
    /// <param name="blindage"></param>
    public override IEnumerator ShowC(IBlindage blindage)
    {
        // Carriers never peek out of or duck behind cover, so showing and hiding return
        // immediately.
        yield return null;
    }

    /// <summary>
    /// 收身
    /// </summary>
    /// <param name="blindage"></param>
    public override IEnumerator HideC(IBlindage blindage)
    {
        yield return null;
    }

    /// <summary>
    /// 离开掩体
    /// </summary>
    /// <param name="blindage"></param>
    public override void OnLeave(IBlindage blindage)
    {
    }

    /// <summary>
    /// 开始移动
    /// </summary>
    /// <param name="blindage"></param>
    public override void OnGoto(IBlindage blindage)
    {
    }

    /// <summary>
    /// 即将到达掩体
    /// </summary>
    public override IEnumerator OnPreArrive(IBlindage blindage)
    {
        yield return null;
    }

    /// <summary>
    /// 到达掩体
    /// </summary>
    /// <param name="blindage"></param>
    public override void OnArrive(IBlindage blindage)
    {
    }
    /// <summary>
    /// 攻击
    /// </summary>
    /// <returns></returns>
    public override IEnumerator AttackC()
    {
        // Subclasses such as the drone run this base attack as a nested coroutine, so it must stay
        // a valid enumerator even when empty.
        yield return null;
    }

    /// <summary>
    /// 瞄准
    /// </summary>
    public override IEnumerator AimC()
    {
        yield return null;
    }
    /// <summary>
    /// 播放技能效果
    /// </summary>
    /// <param name="skill"></param>
    /// <returns></returns>
    public override IEnumerator UseSkillC(AbsSkill skill)
    {
        yield return null;
    }

}
