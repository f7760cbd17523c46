using UnityEngine;

/// <summary>
/// Spins its object about its forward axis while started (the carrier's gun barrel).
/// </summary>
public class Rotater : MonoBehaviour
{
    public bool start;
    public float degreesPerSecond = 720f;

    void Update()
    {
        if (start)
        {
            transform.localRotation = transform.localRotation * Quaternion.AngleAxis(degreesPerSecond * Time.deltaTime, Vector3.forward);
        }
    }
}
