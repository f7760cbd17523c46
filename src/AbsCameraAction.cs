using UnityEngine;

/// <summary>
/// A way of holding the player's camera; the current one is enabled and keeps its field of view.
/// </summary>
public abstract class AbsCameraAction : MonoBehaviour, ICameraAction
{
    public float cameraFov;
}
