/// <summary>
/// Commands the player's camp.
/// </summary>
public class PlayerCampCommader : AbsCampCommander
{
    public PlayerCampCommader()
    {
        camp = CampType.Player;
    }
}
