using UnityEngine;

public class ParticleTimer : MonoBehaviour
{
}
