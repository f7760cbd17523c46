using UnityEngine;

public class NightVisionWrapper : MonoBehaviour
{
    bool effectEnabled;

    public bool Enabled
    {
        get { return effectEnabled; }
        set { effectEnabled = value; }
    }
}
