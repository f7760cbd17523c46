using UnityEngine;

/// <summary>
/// Ray and blast tests that give shooter hits: a fighter hit tells the body part by the height of
/// the point on the fighter's collider.
/// </summary>
public static class ShooterHitHelper
{
    /// <summary>
    /// The share of a fighter's height, from the top, that counts as the head.
    /// </summary>
    public const float HEAD_PART = 0.2f;

    /// <summary>
    /// The share of a fighter's height, from the bottom, that counts as the legs.
    /// </summary>
    public const float LEGS_PART = 0.35f;

    /// <summary>
    /// A hit on anything that is not a fighter.
    /// </summary>
    public class ShooterHit : AbsShooterHit
    {
    }

    public static bool Raycast(Ray ray, out AbsShooterHit hit, float distance, int layerMask)
    {
        hit = null;
        RaycastHit raycastHit;
        if (!Physics.Raycast(ray, out raycastHit, distance, layerMask))
        {
            return false;
        }

        Collider collider = raycastHit.collider;
        GameObject go = collider.gameObject;
        if (go.GetComponent<AbsCombatantController>() != null)
        {
            ShooterSkinnedMeshHit skinnedMeshHit = new ShooterSkinnedMeshHit();
            skinnedMeshHit.hitTag = HitTag(collider.bounds, raycastHit.point);
            hit = skinnedMeshHit;
        }
        else
        {
            hit = new ShooterHit();
        }
        hit.point = raycastHit.point;
        hit.distance = raycastHit.distance;
        hit.gameObject = go;
        return true;
    }

    public static bool Raycast(Ray ray, out AbsShooterHit hit, int layerMask)
    {
        return Raycast(ray, out hit, Mathf.Infinity, layerMask);
    }

    /// <summary>
    /// One hit for each collider that reaches into the sphere, at the collider's centre.
    /// </summary>
    public static AbsShooterHit[] OverlapSphere(Vector3 position, float radius)
    {
        Collider[] colliders = Physics.OverlapSphere(position, radius);
        AbsShooterHit[] hits = new AbsShooterHit[colliders.Length];
        for (int i = 0; i < colliders.Length; i++)
        {
            ShooterHit hit = new ShooterHit();
            hit.point = colliders[i].bounds.center;
            hit.distance = Vector3.Distance(position, hit.point);
            hit.gameObject = colliders[i].gameObject;
            hits[i] = hit;
        }
        return hits;
    }

    /// <summary>
    /// The body part at a point: the top of the box is the head, the bottom the legs.
    /// </summary>
    static string HitTag(Bounds bounds, Vector3 point)
    {
        float height = bounds.size.y;
        if (height <= 0f)
        {
            return AbsCombatantController.HIT_TAG_BODY;
        }
        float t = (point.y - bounds.min.y) / height;
        if (t >= 1f - HEAD_PART)
        {
            return AbsCombatantController.HIT_TAG_HEAD;
        }
        if (t < LEGS_PART)
        {
            return AbsCombatantController.HIT_TAG_LEGS;
        }
        return AbsCombatantController.HIT_TAG_BODY;
    }
}
