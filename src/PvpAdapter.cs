using System.Collections.Generic;
using com.veltevia.gameserver.shooter;
using Jalrinor.Excel;
using UnityEngine;

/// <summary>
/// The player and the opponents of the last server reply; a duel is fought against one of them.
/// </summary>
public class PvpAdapter : MonoBehaviour
{
    public ShooterResponse response;
    public UILabel player;
    public List<UILabel> enemies = new List<UILabel>();

    public void Reset()
    {
        if (response == null || response.User == null)
        {
            return;
        }
        player.text = Line(response.User);
        for (int i = 0; i < enemies.Count; i++)
        {
            string text = string.Empty;
            if (i < response.EnemyList.Count)
            {
                text = Line(response.EnemyList[i]);
                foreach (Reward reward in response.EnemyList[i].Rewards.RewardList)
                {
                    text += " " + reward.ItemId + " x" + reward.ItemCount;
                }
            }
            enemies[i].text = text;
        }
    }

    /// <summary>
    /// Sets the duel against the opponent at index; false when none is offered there.
    /// </summary>
    public bool Choose(PlayingSceneParam param, int index)
    {
        if (response == null || index >= response.EnemyList.Count)
        {
            return false;
        }
        param.playerInfo = response.User;
        param.enemyInfo = response.EnemyList[index];
        param.missionInfo = ShooterData.Instance.GetDataItem<MissionInfo>("pvp_1");
        return true;
    }

    static string Line(UserInfo user)
    {
        return user.Name + " rank " + user.Rank + " score " + user.Score;
    }
}
