/*
 * Shows the login bonus: each time the state is entered, it refreshes the DailyRewardAdapter found
 * under "_UI" with the day that can be taken.
 */
using Jalrinor.UI;

/// <summary>
/// The seven-day login bonus.
/// </summary>
public class DailyRewardState : AbsShooterDialogCoroutineUIState
{
    public override void Reset(AbsUIState fromState, params object[] messages)
    {
        GameObjectPool.Instance.FindComponent<DailyRewardAdapter>("_UI").Reset();
    }

    public override string Key()
    {
        return "STATE_DAILYREWARD";
    }

    public override string GoName()
    {
        return "dailyreward_01panel";
    }
}
