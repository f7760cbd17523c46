using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Covers in a row: its child covers, chained in order.
/// </summary>
public abstract class AbsBlindageGroup : MonoBehaviour
{
    public List<AbsBlindage> blindages = new List<AbsBlindage>();

    public virtual void Awake()
    {
        blindages = new List<AbsBlindage>(GetComponentsInChildren<AbsBlindage>());
        for (int i = 0; i < blindages.Count; i++)
        {
            blindages[i].lastBlindage = i > 0 ? blindages[i - 1] : null;
            blindages[i].nextBlindage = i < blindages.Count - 1 ? blindages[i + 1] : null;
        }
    }
}
