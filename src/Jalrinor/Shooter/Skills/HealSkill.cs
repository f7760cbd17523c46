namespace Jalrinor.Shooter.Skills
{
    public class HealSkill : AbsSkill
    {
        public AbsCombatantController target;
    }
}
