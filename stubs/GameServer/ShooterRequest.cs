// Stand-in for the game server: a request message (the call and its arguments).
namespace com.veltevia.gameserver.shooter
{
    public class ShooterRequest
    {
        public ShooterCall call;
        // The caller's PublicId; null when this device has no user yet.
        public string userId;
        // AddOrUpdateUser: the new name, or null to just fetch the user.
        public string name;
        // Fight: the opponent's PublicId.
        public string enemyId;
        // Fight: "Win" or "Lose".
        public string result;
    }
}
