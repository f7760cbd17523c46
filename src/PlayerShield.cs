/// <summary>
/// The turret raises its pulse shield.
/// </summary>
public class PlayerShield : AbsShooterNormalTask
{
    public override void OnProccess()
    {
        InputCarrierController turret = GameManager.Instance.inputController as InputCarrierController;
        if (turret != null)
        {
            turret.Shield();
        }
    }
}
