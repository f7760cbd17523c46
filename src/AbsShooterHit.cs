using UnityEngine;

public abstract class AbsShooterHit
{
    public Vector3 point;
    public GameObject gameObject;
    public float distance;
    public AbsShooterHit extraHit;
}
