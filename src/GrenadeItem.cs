public class GrenadeItem : AbsSkillItem
{
}
