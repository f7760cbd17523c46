using UnityEngine;

public class NightVision : MonoBehaviour
{
}
