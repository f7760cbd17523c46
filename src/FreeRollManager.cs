/// <summary>
/// Runs a 12-hour background timer under the FREE_ROLL session that adds one free roll on each
/// expiry. It re-arms until the free roll count reaches its limit, then clears both the timer and
/// the cached item.
/// </summary>
public class FreeRollManager : Jalrinor.Cs.SingletonScript<FreeRollManager>
{
	public const string FREE_ROLL = "FREE_ROLL";

	[UnityEngine.HideInInspector]
	public BgTimer.BgTimerItem item = null;

    public void Start()
    {
        Jalrinor.Events.EventManager.Instance.Register<BgTimer.BgTimerItem>(OnFreeRoll);
		// Caches whatever FREE_ROLL timer BgTimer already holds, or null.
		item = Jalrinor.Cs.SingletonScript<BgTimer>.Instance.GetItem(FREE_ROLL);
    }

    void OnFreeRoll(BgTimer.BgTimerItem bgTimerItem)
    {
        if (FREE_ROLL.Equals(bgTimerItem.session))
        {
            ShooterData.Instance.UpdateItemInfo("Use", "free_roll", 1, false, true);
			var info = ShooterData.Instance.GetItemInfo("free_roll");
			if (info.count >= info.count_limit)
			{
				Jalrinor.Cs.SingletonScript<BgTimer>.Instance.Remove(bgTimerItem);
				item = null;
			}
			else
			{
            	Trigger();
			}
        }
    }

	public void Trigger()
	{
		item = new BgTimer.BgTimerItem();
		item.session = FREE_ROLL;
		item.time = System.DateTime.UtcNow.AddHours(12);
		Jalrinor.Cs.SingletonScript<BgTimer>.Instance.Add(item);
	}
}
