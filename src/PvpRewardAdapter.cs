/*
 * Reset builds one line for each place from 1 to ShooterServer.PRIZE_PLACES. Each line is "#" and
 * the place, followed by every reward of WeeklyPrize for the zero-based index as item id and
 * count.
 */
using System.Collections.Generic;
using com.veltevia.gameserver.shooter;
using UnityEngine;

/// <summary>
/// The weekly prizes the game server pays, by leaderboard place.
/// </summary>
public class PvpRewardAdapter : MonoBehaviour
{
    public UILabel list;

    public void Reset()
    {
        List<string> lines = new List<string>();
        for (int i = 0; i < ShooterServer.PRIZE_PLACES; i++)
        {
            string line = "#" + (i + 1);
            foreach (Reward reward in ShooterServer.WeeklyPrize(i).RewardList)
            {
                line += " " + reward.ItemId + " x" + reward.ItemCount;
            }
            lines.Add(line);
        }
        list.text = string.Join("\n", lines);
    }
}
