// Stand-in for NGUI: tweens the relative offset of the UIAnchor on the same object.
using UnityEngine;

public class TweenAnchor : UITweener
{
    public Vector2 from;
    public Vector2 to;

    protected override void OnUpdate(float factor)
    {
        UIAnchor anchor = GetComponent<UIAnchor>();
        if (anchor != null)
            anchor.relativeOffset = new Vector2(Mathf.Lerp(from.x, to.x, factor), Mathf.Lerp(from.y, to.y, factor));
    }
}
