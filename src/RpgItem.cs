public class RpgItem : AbsSkillItem
{
}
