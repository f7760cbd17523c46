/// <summary>
/// Something that uses skills.
/// </summary>
public interface ISkillUser
{
}
