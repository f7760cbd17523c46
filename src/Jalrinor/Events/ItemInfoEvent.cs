using Jalrinor.Excel;

namespace Jalrinor.Events
{
    /// <summary>
    /// Something happened to an item the player looked at or tried to pay with.
    /// </summary>
    public class ItemInfoEvent
    {
        public enum Type
        {
            Lock,
            NotEnough,
            NoShop,
            Info,
            Dismiss
        }

        public ItemInfo itemInfo;
        public Type type;

        public ItemInfoEvent(ItemInfo itemInfo, Type type)
        {
            this.itemInfo = itemInfo;
            this.type = type;
        }
    }
}
