using UnityEngine;

/// <summary>
/// The night-vision image effect of a camera (nothing is drawn here).
/// </summary>
public class NightVision : MonoBehaviour
{
}
