using UnityEngine;

public class PlayerAttackTask : AbsShooterNormalTask
{
    bool attack;

    public PlayerAttackTask(bool attack)
    {
        this.attack = attack;
    }

    public override void OnProccess()
    {
    }
}
