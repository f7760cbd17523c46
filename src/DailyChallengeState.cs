/// <summary>
/// The list of daily challenges.
/// </summary>
public class DailyChallengeState : AbsShooterDialogCoroutineUIState
{
    public override string Key()
    {
        return "STATE_DAILYCHALLENGE";
    }

    public override string GoName()
    {
        return "dailychanllenge_01panel";
    }
}
