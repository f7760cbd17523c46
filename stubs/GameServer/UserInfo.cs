// Stand-in for the game server: a player as the server reports it (a copy taken at reply time).
namespace com.veltevia.gameserver.shooter
{
    public class UserInfo
    {
        private string publicId;
        private string name;
        private int score;
        private int rank;
        private Rewards rewards;

        public UserInfo(string publicId, string name, int score, int rank, Rewards rewards)
        {
            this.publicId = publicId;
            this.name = name;
            this.score = score;
            this.rank = rank;
            this.rewards = rewards;
        }

        public string PublicId
        {
            get { return publicId; }
        }

        public string Name
        {
            get { return name; }
        }

        // The weekly score.
        public int Score
        {
            get { return score; }
        }

        // The military rank, 1 to 10, from the score (1 + score / 100, capped at 10).
        public int Rank
        {
            get { return rank; }
        }

        // The three prizes for beating this player: score, gold, then a medal or a "PVP" chest.
        public Rewards Rewards
        {
            get { return rewards; }
        }
    }
}
