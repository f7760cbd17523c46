// Stand-in for the game server: one prize line (an item id, how many, and the icon to show).
namespace com.veltevia.gameserver.shooter
{
    public class Reward
    {
        private string itemId;
        private int itemCount;
        private string itemIcon;

        public Reward(string itemId, int itemCount, string itemIcon)
        {
            this.itemId = itemId;
            this.itemCount = itemCount;
            this.itemIcon = itemIcon;
        }

        public string ItemId
        {
            get { return itemId; }
        }

        public int ItemCount
        {
            get { return itemCount; }
        }

        public string ItemIcon
        {
            get { return itemIcon; }
        }
    }
}
