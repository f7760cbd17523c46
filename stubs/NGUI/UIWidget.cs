// Stand-in for NGUI: the base of drawn UI elements (alpha and colour only; nothing is drawn).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    [SerializeField]
    float mAlpha = 1f;
    [SerializeField]
    Color mColor = Color.white;

    public float alpha
    {
        get { return mAlpha; }
        set { mAlpha = value; }
    }

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }
}
