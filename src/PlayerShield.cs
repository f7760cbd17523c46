using UnityEngine;

public class PlayerShield : AbsShooterNormalTask
{

    public PlayerShield()
    {

    }

    public override void OnProccess()
    {
    }
}
