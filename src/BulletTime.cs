using System;
using UnityEngine;

public class BulletTime : MonoBehaviour
{
    public Camera followCamera;
    public Transform bulletTrans;

    public void Shoot(AbsWeapon weapon, Vector3 point, Action<BulletTime> onStart, Action<BulletTime> onHit, Action<BulletTime> onEnd, float duration)
    {
    }
}
