using Jalrinor.Cs;
using UnityEngine;

public class EffectsManager : SingletonScript<EffectsManager>
{
    public enum EffectType
    {
        WFXM_BImpactMetalHoleLit,
        WFXM_ExplosiveSmokeGroundSmall,
        FX_Explosion_01,
        FX_Bloodshot_01
    }

    public void Effect(Vector3 position, Quaternion rotation, EffectType type, float duration)
    {
    }
}
