using UnityEngine;

/// <summary>
/// A sniper rifle: one shot a second, with a laser sight.
/// </summary>
public class SniperGun : AbsGun
{
    public GameObject laserLine;

    public override float Interval
    {
        get { return 1f; }
    }
}
