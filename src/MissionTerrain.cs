using Jalrinor.Cs;
using UnityEngine;

/// <summary>
/// The mission's named points (its child objects): where enemies come in and the covers their
/// script sends them to.
/// </summary>
public class MissionTerrain : SingletonScript<MissionTerrain>
{
    public GameObject FindMissionPoint(string name)
    {
        Transform point = transform.Find(name);
        return point == null ? null : point.gameObject;
    }

    /// <summary>
    /// The nearest other cover point.
    /// </summary>
    public GameObject FindNearest(GameObject go)
    {
        GameObject nearest = null;
        float best = float.MaxValue;
        foreach (AbsBlindage point in GetComponentsInChildren<AbsBlindage>())
        {
            float distance = Vector3.Distance(point.transform.position, go.transform.position);
            if (point.gameObject != go && distance < best)
            {
                best = distance;
                nearest = point.gameObject;
            }
        }
        return nearest;
    }
}
