using System.Collections.Generic;
using Jalrinor.Excel;
using Jalrinor.UI;
using UnityEngine;

/// <summary>
/// The achievements: a row each with its name, progress, reward and claim button.
/// </summary>
public class AchievementAdapter : MonoBehaviour
{
    /// <summary>
    /// Put on a row's claim button: a click takes the reward of a done achievement not yet taken.
    /// </summary>
    public class Button : UIEvent
    {
        public int index;

        public override void OnClick()
        {
            AchievementInfo info = ShooterData.Instance.SelectAll<AchievementInfo>()[index];
            if (info.IsDone() && info.IsAwailable())
            {
                info.Reward();
            }
            GameObjectPool.Instance.FindComponent<AchievementAdapter>("_UI").Reset();
        }
    }

    public List<UILabel> rows = new List<UILabel>();

    public void Reset()
    {
        List<AchievementInfo> infos = ShooterData.Instance.SelectAll<AchievementInfo>();
        for (int i = 0; i < rows.Count; i++)
        {
            AchievementInfo info = infos[i];
            int value = System.Math.Min(GameContext.Instance.GetKvPref<int>(info.gc_key), info.gc_value);
            rows[i].text = info.name + " " + value + "/" + info.gc_value + " " + info.reward_id + " x" + info.reward_count + (info.isRewarded ? " claimed" : string.Empty);
        }
    }
}
