using System.Collections;
using Jalrinor.Res;
using UnityEngine;

/// <summary>
/// Plays a UI particle effect (the prefab named by its loader) on a widget for some seconds.
/// </summary>
public class UIParticleTask : AbsShooterCoroutineTask
{
    Transform widget;
    string loader;
    float time;

    public UIParticleTask(string goName, string loader, float time)
    {
        this.widget = GameObjectPool.Instance.Find(goName).transform;
        this.loader = loader;
        this.time = time;
    }

    public UIParticleTask(UIAnchor anchor, string loader, float time)
    {
        this.widget = anchor == null ? null : anchor.transform;
        this.loader = loader;
        this.time = time;
    }

    public override IEnumerator OnProccess()
    {
        GameObject effect = (GameObject)ResManager.Instantiate("Prefabs/UI/" + loader);
        effect.transform.parent = widget;
        effect.transform.localPosition = Vector3.zero;
        yield return new WaitForSeconds(time);
        Object.Destroy(effect);
    }
}
