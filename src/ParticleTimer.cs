using UnityEngine;

/// <summary>
/// Marks the particles of the bullet-time shot.
/// </summary>
public class ParticleTimer : MonoBehaviour
{
}
