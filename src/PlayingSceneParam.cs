using com.veltevia.gameserver.shooter;
using Jalrinor.Excel;

/// <summary>
/// The mission to play; for PvP also the player and the opponent.
/// </summary>
public class PlayingSceneParam : ShooterSceneParam
{
    public MissionInfo missionInfo;
    public UserInfo enemyInfo;
    public UserInfo playerInfo;
}
