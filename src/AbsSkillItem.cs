public abstract class AbsSkillItem : AbsItem
{
    public float radius;
    public int damage;
    public AbsSkill skill;
}
