// Stand-in for the game server: a reply message (the caller's user, opponents, pending weekly prize).
using System.Collections.Generic;

namespace com.veltevia.gameserver.shooter
{
    public class ShooterResponse
    {
        private UserInfo user;
        private List<UserInfo> enemyList;
        private int rewardRank;
        private Rewards rewards;

        public ShooterResponse(UserInfo user, IList<UserInfo> enemyList, int rewardRank, Rewards rewards)
        {
            this.user = user;
            this.enemyList = new List<UserInfo>(enemyList);
            this.rewardRank = rewardRank;
            this.rewards = rewards;
        }

        // The caller's user; null when there is none.
        public UserInfo User
        {
            get { return user; }
        }

        // The opponents offered; empty when the call offers none.
        public IList<UserInfo> EnemyList
        {
            get { return enemyList; }
        }

        // True while the caller has an uncollected weekly prize.
        public bool HasRewards
        {
            get { return rewards != null; }
        }

        // The 0-based leaderboard position the pending prize was for.
        public int RewardRank
        {
            get { return rewardRank; }
        }

        // The pending weekly prize; null when none.
        public Rewards Rewards
        {
            get { return rewards; }
        }
    }
}
