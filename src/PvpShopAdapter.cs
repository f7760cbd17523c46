using System.Collections.Generic;
using Jalrinor.Excel;
using UnityEngine;

/// <summary>
/// The fragments sold in the PvP shop, with the player's holdings.
/// </summary>
public class PvpShopAdapter : MonoBehaviour
{
    public UILabel list;

    public void Reset()
    {
        List<string> lines = new List<string>();
        foreach (ItemInfo item in ShooterData.Instance.SelectAll<ItemInfo>())
        {
            if (item.ID.StartsWith("Fragment"))
            {
                lines.Add(item.ID + " " + item.count);
            }
        }
        list.text = string.Join("\n", lines);
    }
}
