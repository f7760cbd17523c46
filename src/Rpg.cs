using UnityEngine;

/// <summary>
/// A rocket launcher: one shot a second; it carries the missile the RPG skill flies.
/// </summary>
public class Rpg : AbsGun
{
    public GameObject missile;

    public override float Interval
    {
        get { return 1f; }
    }
}
