using UnityEngine;

public static class ShooterHitHelper
{
    public static bool Raycast(Ray ray, out AbsShooterHit hit, float distance, int layerMask)
    {
        hit = null;
        return false;
    }

    public static bool Raycast(Ray ray, out AbsShooterHit hit, int layerMask)
    {
        return Raycast(ray, out hit, Mathf.Infinity, layerMask);
    }

    public static AbsShooterHit[] OverlapSphere(Vector3 position, float radius)
    {
        return new AbsShooterHit[0];
    }
}
