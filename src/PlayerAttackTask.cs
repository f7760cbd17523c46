using System.Collections;

/// <summary>
/// The player starts or stops firing. A soldier behind cover first stands up to aim, then fires
/// until told to stop, and goes back behind cover; the turret fires at once.
/// </summary>
public class PlayerAttackTask : AbsShooterCoroutineTask
{
    bool attack;

    public PlayerAttackTask(bool attack)
    {
        this.attack = attack;
    }

    public override IEnumerator OnProccess()
    {
        IInputController input = GameManager.Instance.inputController;
        AbsCombatantController player = input as AbsCombatantController;
        if (player == null)
        {
            yield break;
        }
        if (!attack)
        {
            input.Attacking = false;
            if (player is InputSoldierController && (player.CurrentEnum == CombatantStateType.Attack || player.CurrentEnum == CombatantStateType.Aim))
            {
                player.ChangeState(CombatantStateType.Crouch);
            }
            yield break;
        }
        if (!(player is InputSoldierController))
        {
            input.Attacking = true;
            player.ChangeState(CombatantStateType.Attack);
            yield break;
        }
        if (player.CurrentEnum != CombatantStateType.Aim && player.CurrentEnum != CombatantStateType.Attack)
        {
            player.ChangeState(CombatantStateType.Aim);
            while (player.behaviorTree.input.NextEnum == CombatantStateType.Aim || player.behaviorTree.input.RunningEnum == CombatantStateType.Aim)
            {
                yield return null;
            }
            if (player.CurrentEnum != CombatantStateType.Aim)
            {
                yield break;
            }
        }
        input.Attacking = true;
        player.RestartWithState(CombatantStateType.Attack);
    }
}
