using Jalrinor.Excel;

public abstract class AbsSkill
{
    public SkillInfo skillInfo;
    public ISkillUser user;

    public virtual void Start()
    {
    }

    public virtual void Stop()
    {
    }

    public virtual void OnDestroy()
    {
    }

    public static AbsSkill CreateSkill(SkillInfo info)
    {
        return null;
    }

    public static AbsSkill CreateSkill(string id)
    {
        return null;
    }

    public static void SetSkillIcon(SkillInfo info, string iconName)
    {
    }
}
