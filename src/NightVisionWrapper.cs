using UnityEngine;

/// <summary>
/// Switches the night-vision effect of the camera it sits on.
/// </summary>
public class NightVisionWrapper : MonoBehaviour
{
    public bool Enabled
    {
        set
        {
            NightVision nightVision = GetComponent<NightVision>();
            if (nightVision != null)
            {
                nightVision.enabled = value;
            }
        }
    }
}
