// Stand-in for NGUI: tweens the relative size of the UIStretch on the same object.
using UnityEngine;

public class TweenStretchRelative : UITweener
{
    public Vector2 from;
    public Vector2 to;

    protected override void OnUpdate(float factor)
    {
        UIStretch stretch = GetComponent<UIStretch>();
        if (stretch != null)
            stretch.relativeSize = new Vector2(Mathf.Lerp(from.x, to.x, factor), Mathf.Lerp(from.y, to.y, factor));
    }
}
