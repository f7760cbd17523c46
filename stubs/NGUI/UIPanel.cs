// Stand-in for NGUI: a panel that groups widgets and fades them together.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;
}
