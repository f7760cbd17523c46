using UnityEngine;

public class UICrossHairScaleTask : AbsShooterNormalTask
{

    public UICrossHairScaleTask()
    {

    }

    public override void OnProccess()
    {
    }
}
