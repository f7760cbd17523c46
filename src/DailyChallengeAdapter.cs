using System.Collections.Generic;
using Jalrinor.Excel;
using Jalrinor.UI;
using UnityEngine;

/// <summary>
/// The daily challenges: a row each with its name, progress, reward and claim button.
/// </summary>
public class DailyChallengeAdapter : MonoBehaviour
{
    /// <summary>
    /// Put on a row's claim button: a click takes the reward of a done challenge not yet taken.
    /// </summary>
    public class Button : UIEvent
    {
        public int index;

        public override void OnClick()
        {
            DailyChallengeInfo info = ShooterData.Instance.SelectAll<DailyChallengeInfo>()[index];
            if (info.isDone && !info.is_rewarded)
            {
                info.Reward();
            }
            GameObjectPool.Instance.FindComponent<DailyChallengeAdapter>("_UI").Reset();
        }
    }

    public List<UILabel> rows = new List<UILabel>();

    public void Reset()
    {
        List<DailyChallengeInfo> infos = ShooterData.Instance.SelectAll<DailyChallengeInfo>();
        for (int i = 0; i < rows.Count; i++)
        {
            DailyChallengeInfo info = infos[i];
            rows[i].text = info.name + " " + info.GetProgressStr() + " " + info.reward_id + " x" + info.reward_count + (info.is_rewarded ? " claimed" : string.Empty);
        }
    }
}
