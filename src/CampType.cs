/// <summary>
/// The two sides a combatant can be on: Player or Enemy.
/// </summary>
public enum CampType
{
    Player,
    Enemy
}
