/// <summary>
/// A grenade (or a bomb) going off.
/// </summary>
public class GrenadeItem : AbsSkillItem
{
}
