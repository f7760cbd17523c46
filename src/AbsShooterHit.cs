using UnityEngine;

/// <summary>
/// What a shot or a blast touched: the point, the object and how far away it was; extraHit is a
/// second object behind the first, if any.
/// </summary>
public abstract class AbsShooterHit
{
    public Vector3 point;
    public GameObject gameObject;
    public float distance;
    public AbsShooterHit extraHit;
}
