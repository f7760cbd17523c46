/// <summary>
/// The top-up screen of item01.
/// </summary>
public class CashState : AbsShooterMainCoroutineUIState
{
    public override string Key()
    {
        return "STATE_CASH";
    }

    public override string GoName()
    {
        return "cash_01panel";
    }
}
