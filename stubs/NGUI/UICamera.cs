// Stand-in for NGUI: the camera script that sends touch events to the UI (no input here).
using UnityEngine;

public class UICamera : MonoBehaviour
{
}
