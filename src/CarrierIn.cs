using Jalrinor.Cs;
using UnityEngine;

public class CarrierIn : SingletonScript<CarrierIn>
{
    public Transform carrierTrans;
    public Transform cameraTrans;
    public float totalTime = 3f;

    public void StartCarrierIn()
    {
    }
}
