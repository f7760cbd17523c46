/*
 * Shows the achievement list: each time the state is entered, it rebuilds the rows of the
 * AchievementAdapter found under "_UI".
 */
using Jalrinor.UI;

/// <summary>
/// The list of achievements.
/// </summary>
public class AchievementState : AbsShooterDialogCoroutineUIState
{
    public override void Reset(AbsUIState fromState, params object[] messages)
    {
        GameObjectPool.Instance.FindComponent<AchievementAdapter>("_UI").Reset();
    }

    public override string Key()
    {
        return "STATE_ACHIEVEMENT";
    }

    public override string GoName()
    {
        return "achievenment_01panel";
    }
}
