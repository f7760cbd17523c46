// Stand-in for the game server: a list of prize lines (an opponent's prizes or a weekly prize).
using System.Collections.Generic;

namespace com.veltevia.gameserver.shooter
{
    public class Rewards
    {
        private List<Reward> rewardList;

        public Rewards(IList<Reward> rewards)
        {
            rewardList = new List<Reward>(rewards);
        }

        public IList<Reward> RewardList
        {
            get { return rewardList; }
        }

        public Reward GetReward(int index)
        {
            return rewardList[index];
        }
    }
}
