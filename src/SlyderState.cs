/// <summary>
/// The lottery screen.
/// </summary>
public class SlyderState : AbsShooterMainCoroutineUIState
{
    public override string Key()
    {
        return "STATE_SLYDER";
    }

    public override string GoName()
    {
        return "slyder_01panel";
    }
}
