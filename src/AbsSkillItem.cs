/// <summary>
/// The blast of a skill: it hurts what is within radius by damage, on behalf of skill.
/// </summary>
public abstract class AbsSkillItem : AbsItem
{
    public float radius;
    public int damage;
    public AbsSkill skill;
}
