using UnityEngine;

public class PlayerReloadTask : AbsShooterNormalTask
{

    public PlayerReloadTask()
    {

    }

    public override void OnProccess()
    {
    }
}
