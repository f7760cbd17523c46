using UnityEngine;

/// <summary>
/// The daily reward panel; btnGo is its claim button.
/// </summary>
public class DailyRewardAdapter : MonoBehaviour
{
    public GameObject btnGo;
}
