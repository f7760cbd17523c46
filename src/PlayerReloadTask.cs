/// <summary>
/// The player reloads the weapon in hand.
/// </summary>
public class PlayerReloadTask : AbsShooterNormalTask
{
    public override void OnProccess()
    {
        AbsCombatantController player = GameManager.Instance.inputController as AbsCombatantController;
        if (player != null && player.weapon != null)
        {
            player.Reload(player.weapon);
        }
    }
}
