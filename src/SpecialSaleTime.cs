using System;
using UnityEngine;

/// <summary>
/// The time left of the special offer on the main menu.
/// </summary>
public class SpecialSaleTime : MonoBehaviour
{
    public UILabel time;

    public void Reset()
    {
        BgTimer.BgTimerItem item = BgTimer.Instance.GetItem(SpecialSaleAdapter.SPECIAL_SALE);
        TimeSpan left = item == null ? TimeSpan.Zero : item.time - DateTime.UtcNow;
        time.text = left > TimeSpan.Zero ? string.Format("{0:00}:{1:00}", (int)left.TotalHours, left.Minutes) : string.Empty;
    }
}
