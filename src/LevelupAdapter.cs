using UnityEngine;

/// <summary>
/// The level-up dialog's level and reward.
/// </summary>
public class LevelupAdapter : MonoBehaviour
{
    public UILabel level;
    public UISprite rewardIcon;
    public UILabel rewardCount;
}
