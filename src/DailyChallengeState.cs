/*
 * Shows the daily challenges: each time the state is entered, it rebuilds the rows of the
 * DailyChallengeAdapter found under "_UI", so progress and claimed marks are current.
 */
using Jalrinor.UI;

/// <summary>
/// The list of daily challenges.
/// </summary>
public class DailyChallengeState : AbsShooterDialogCoroutineUIState
{
    public override void Reset(AbsUIState fromState, params object[] messages)
    {
        GameObjectPool.Instance.FindComponent<DailyChallengeAdapter>("_UI").Reset();
    }

    public override string Key()
    {
        return "STATE_DAILYCHALLENGE";
    }

    public override string GoName()
    {
        return "dailychanllenge_01panel";
    }
}
