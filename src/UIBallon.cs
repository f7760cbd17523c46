using Jalrinor.Cs;
using UnityEngine;

/// <summary>
/// A balloon with an icon and a text, shown beside an anchor for a few seconds.
/// </summary>
public class UIBallon : SingletonScript<UIBallon>
{
    public string icon;
    public string text;
    public float hideTime;

    public void Show(UIAnchor anchor, string icon, string text, Vector2 offset, Vector2 move, float duration)
    {
        this.icon = icon;
        this.text = text;
        hideTime = Time.realtimeSinceStartup + duration;
        Debug.Log("[balloon] " + icon + " " + text);
    }
}
