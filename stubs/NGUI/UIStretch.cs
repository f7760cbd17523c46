// Stand-in for NGUI: sizes a widget relative to the screen (no layout here).
using UnityEngine;

public class UIStretch : MonoBehaviour
{
    public Vector2 relativeSize = new Vector2(1f, 1f);
}
