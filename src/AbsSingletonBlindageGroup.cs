/*
 * Instance is the group whose Awake ran last; before any Awake, it is the first one a scene search
 * finds. Awake also makes the first chained cover the default when none is set in the editor.
 */
using UnityEngine;

/// <summary>
/// The one group of its kind in the scene.
/// </summary>
public abstract class AbsSingletonBlindageGroup<T> : AbsBlindageGroup where T : AbsSingletonBlindageGroup<T>
{
    static T sInstance;

    public AbsBlindage defaultBlindage;
    public Transform playerStart;

    public static T Instance
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = (T)FindObjectOfType(typeof(T));
            }
            return sInstance;
        }
    }

    public override void Awake()
    {
        base.Awake();
        sInstance = (T)this;
        if (defaultBlindage == null && blindages.Count > 0)
        {
            defaultBlindage = blindages[0];
        }
    }
}
