using Jalrinor.Excel;
using UnityEngine;

/// <summary>
/// The number of collections ready to be exchanged.
/// </summary>
public class CollectionCount : MonoBehaviour
{
    public UILabel count;

    public void Reset()
    {
        int available = 0;
        foreach (CollectionInfo collection in ShooterData.Instance.SelectAll<CollectionInfo>())
        {
            if (collection.IsAvailable())
            {
                available++;
            }
        }
        count.text = available.ToString();
    }
}
