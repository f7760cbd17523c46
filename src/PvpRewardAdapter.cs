using System.Collections.Generic;
using Jalrinor.Excel;
using UnityEngine;

/// <summary>
/// What a PvP chest may hold.
/// </summary>
public class PvpRewardAdapter : MonoBehaviour
{
    public string rewardId = "PVP_chest1";
    public UILabel list;

    public void Reset()
    {
        List<string> lines = new List<string>();
        foreach (RewardInfo info in ShooterData.Instance.SelectAll<RewardInfo>())
        {
            if (rewardId.Equals(info.reward_id))
            {
                lines.Add(info.ItemInfo_ID + " x" + info.rewardCount);
            }
        }
        list.text = string.Join("\n", lines);
    }
}
