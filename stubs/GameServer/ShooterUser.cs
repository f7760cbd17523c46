// Stand-in for the game server: a player as the server stores it in memory.
namespace com.veltevia.gameserver.shooter
{
    internal class ShooterUser
    {
        public string publicId;
        public string name;
        // The weekly score; reset to 0 when a week is settled.
        public int score;
        // The uncollected weekly prize (null when none) and the 0-based position it was for.
        public Rewards prize;
        public int prizeRank;
    }
}
