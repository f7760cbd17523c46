// Stand-in for NGUI: keeps a widget at an offset relative to the screen (no layout here).
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
    public Vector2 relativeOffset;
}
