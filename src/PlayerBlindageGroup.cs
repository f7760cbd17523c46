/// <summary>
/// The player's covers.
/// </summary>
public class PlayerBlindageGroup : AbsSingletonBlindageGroup<PlayerBlindageGroup>
{
}
