using UnityEngine;

/// <summary>
/// Switches the night-vision effect of the camera it sits on.
/// </summary>
public class NightVisionWrapper : MonoBehaviour
{
    bool effectEnabled;

    public bool Enabled
    {
        get { return effectEnabled; }
        set
        {
            effectEnabled = value;
            NightVision nightVision = GetComponent<NightVision>();
            if (nightVision != null)
            {
                nightVision.enabled = value;
            }
        }
    }
}
