/// <summary>
/// The top-up screen of item02.
/// </summary>
public class GoldState : AbsShooterMainCoroutineUIState
{
    public override string Key()
    {
        return "STATE_GOLD";
    }

    public override string GoName()
    {
        return "gold_01panel";
    }
}
