/// <summary>
/// Something that fights.
/// </summary>
public interface ICombatant
{
}
