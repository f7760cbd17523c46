using UnityEngine;

public class BlurEffectWrapper : MonoBehaviour
{
    bool effectEnabled;

    public bool Enabled
    {
        get { return effectEnabled; }
        set { effectEnabled = value; }
    }
}
