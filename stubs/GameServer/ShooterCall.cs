// Stand-in for the game server: the calls a client can make.
namespace com.veltevia.gameserver.shooter
{
    public enum ShooterCall
    {
        AddOrUpdateUser,
        RefreshUser,
        Rewarded,
        Fight
    }
}
