namespace Jalrinor.Shooter.Skills
{
    public abstract class AbsPassiveSkill : AbsSkill
    {
    }
}
