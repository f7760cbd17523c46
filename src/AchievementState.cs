/// <summary>
/// The list of achievements.
/// </summary>
public class AchievementState : AbsShooterDialogCoroutineUIState
{
    public override string Key()
    {
        return "STATE_ACHIEVEMENT";
    }

    public override string GoName()
    {
        return "achievenment_01panel";
    }
}
