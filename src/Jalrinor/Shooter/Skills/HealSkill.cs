namespace Jalrinor.Shooter.Skills
{
    /// <summary>
    /// Gives the target back the skill's value of health, never above its full health.
    /// </summary>
    public class HealSkill : AbsSkill
    {
        public AbsCombatantController target;

        public override void Start()
        {
            if (target == null || skillInfo == null)
            {
                return;
            }

            int hp = target.Get<int>("HP");
            int currentHp = target.Get<int>("CURRENT_HP");
            int amount = skillInfo.value;
            if (currentHp + amount > hp)
            {
                amount = hp - currentHp;
            }

            if (amount > 0)
            {
                new IntOperator("CURRENT_HP", amount, ValueType.Value, this).Operate(target);
            }
        }
    }
}
