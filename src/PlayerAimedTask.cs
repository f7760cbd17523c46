using UnityEngine;

public class PlayerAimedTask : AbsShooterNormalTask
{
    bool aimed;

    public PlayerAimedTask(bool aimed)
    {
        this.aimed = aimed;
    }

    public override void OnProccess()
    {
    }
}
