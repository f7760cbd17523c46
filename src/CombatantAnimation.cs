using UnityEngine;

/// <summary>
/// Plays a fighter's clips and remembers the last one.
/// </summary>
public class CombatantAnimation : MonoBehaviour
{
    public string currentAnim = string.Empty;

    public void CrossFade(string clip)
    {
        CrossFade(clip, 0.3f);
    }

    public void CrossFade(string clip, float fade)
    {
        currentAnim = clip;
        if (animation != null)
        {
            animation.CrossFade(clip, fade);
        }
    }
}
