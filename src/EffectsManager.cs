using Jalrinor.Cs;
using Jalrinor.Res;
using UnityEngine;

/// <summary>
/// Plays one-shot effects (the prefabs under Prefabs/Effects) and removes them afterwards.
/// </summary>
public class EffectsManager : SingletonScript<EffectsManager>
{
    public enum EffectType
    {
        WFXM_BImpactMetalHoleLit,
        WFXM_ExplosiveSmokeGroundSmall,
        FX_Explosion_01,
        FX_Bloodshot_01
    }

    public const string EFFECTS_PATH = "Prefabs/Effects/";

    /// <summary>
    /// Places the effect at a point and destroys it after duration (real) seconds.
    /// </summary>
    public void Effect(Vector3 position, Quaternion rotation, EffectType type, float duration)
    {
        GameObject effect = ResManager.Instantiate(EFFECTS_PATH + type) as GameObject;
        if (effect == null)
        {
            return;
        }
        effect.transform.position = position;
        effect.transform.rotation = rotation;
        SingletonScript<Handler>.Instance.HandleDelay(delegate(Handler.Message message)
        {
            if (effect != null)
            {
                Object.Destroy(effect);
            }
        }, duration);
    }
}
