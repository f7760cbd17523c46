using UnityEngine;

/// <summary>
/// Switches the blur effect of the camera it sits on (a flag here: nothing is drawn).
/// </summary>
public class BlurEffectWrapper : MonoBehaviour
{
    bool effectEnabled;

    public bool Enabled
    {
        get { return effectEnabled; }
        set { effectEnabled = value; }
    }
}
