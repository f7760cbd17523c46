using UnityEngine;

public abstract class AbsCameraAction : MonoBehaviour, ICameraAction
{
    public float cameraFov;
}
