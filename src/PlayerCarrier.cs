using Jalrinor.Cs;

/// <summary>
/// Marks the player's carrier (the turret's moving base).
/// </summary>
public class PlayerCarrier : SingletonScript<PlayerCarrier>
{
}
