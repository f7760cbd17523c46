/*
 * Reset writes each ItemInfo whose ID contains "part_frag" into the label as its ID and count, one
 * per line. It reads the data only when called, so it must be called again to refresh.
 */
using System.Collections.Generic;
using Jalrinor.Excel;
using UnityEngine;

/// <summary>
/// The weapon part fragments the player holds.
/// </summary>
public class PartFragAdapter : MonoBehaviour
{
    public UILabel list;

    public void Reset()
    {
        List<string> lines = new List<string>();
        foreach (ItemInfo item in ShooterData.Instance.SelectAll<ItemInfo>())
        {
            if (item.ID.Contains("part_frag"))
            {
                lines.Add(item.ID + " " + item.count);
            }
        }
        list.text = string.Join("\n", lines);
    }
}
