/// <summary>
/// The energy top-up dialog.
/// </summary>
public class EnergyState : AbsShooterDialogCoroutineUIState
{
    public override string Key()
    {
        return "STATE_ENERGY";
    }

    public override string GoName()
    {
        return "energy_01panel";
    }
}
