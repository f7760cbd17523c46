/*
 * Reset writes one line per entry of Items, giving the item id and count, and reads Items each
 * time it is called. An empty list leaves the label blank.
 */
using System.Collections.Generic;
using com.veltevia.gameserver.shooter;
using UnityEngine;

/// <summary>
/// The items of the weekly PvP prize.
/// </summary>
public class PvpRewardedAdapter : MonoBehaviour
{
    public List<Reward> Items = new List<Reward>();
    public UILabel list;

    public void Reset()
    {
        List<string> lines = new List<string>();
        foreach (Reward reward in Items)
        {
            lines.Add(reward.ItemId + " x" + reward.ItemCount);
        }
        list.text = string.Join("\n", lines);
    }
}
