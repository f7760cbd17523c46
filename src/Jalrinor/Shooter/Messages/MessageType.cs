/*
 * Names the kinds of messages items send one another through IMessageHandler.Handle.
 */
namespace Jalrinor.Shooter.Messages
{
    public enum MessageType
    {
        Aim,
        Aimed,
        UnAimed,
        AimedExtra,
        IsTarget,
        IsShow,
        CanKill,
        Hitted,
        Damaged,
        Explode,
        Warning,
        Shield,
        UseSkill1,
        UseSkill2,
        UseSkill3,
        UseSkillPassive,
        UseHeal,
        UseGrenade,
        UseRpg
    }
}
