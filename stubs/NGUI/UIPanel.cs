// Stand-in for NGUI: a panel that groups widgets; it is shown while enabled.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
}
