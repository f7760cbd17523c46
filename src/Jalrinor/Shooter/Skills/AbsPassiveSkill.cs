namespace Jalrinor.Shooter.Skills
{
    /// <summary>
    /// A skill that works by itself: it starts as soon as a fighter gets it.
    /// </summary>
    public abstract class AbsPassiveSkill : AbsSkill
    {
    }
}
