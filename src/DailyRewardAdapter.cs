using Jalrinor.Achievements;
using Jalrinor.UI;
using UnityEngine;

/// <summary>
/// The daily reward panel: the day that can be taken, and btnGo, which takes it.
/// </summary>
public class DailyRewardAdapter : MonoBehaviour
{
    /// <summary>
    /// Put on btnGo: a click takes the reward of the day available.
    /// </summary>
    public class Button : UIEvent
    {
        public override void OnClick()
        {
            ShooterDailyBonus bonus = ShooterDailyBonus.Instance;
            if (bonus.IsAvailable())
            {
                int day = bonus.GetAvailableDay() - 1;
                bonus.SetDailyState(day, DailyState.REWARDED);
                bonus.OnReward(day);
                FlurryLogger.Instance.DailyBonus_Open(day + 1);
                GameObjectPool.Instance.FindComponent<DailyRewardAdapter>("_UI").Reset();
            }
        }
    }

    public GameObject btnGo;
    public UILabel day;

    public void Reset()
    {
        ShooterDailyBonus bonus = ShooterDailyBonus.Instance;
        day.text = bonus.IsAvailable() ? "Day " + bonus.GetAvailableDay() : string.Empty;
    }
}
