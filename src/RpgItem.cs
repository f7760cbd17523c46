/// <summary>
/// An RPG missile going off.
/// </summary>
public class RpgItem : AbsSkillItem
{
}
