using Jalrinor.Cs;
using UnityEngine;

/// <summary>
/// A balloon with an icon and a text beside an anchor; here it keeps the text and logs the two.
/// </summary>
public class UIBallon : SingletonScript<UIBallon>
{
    public string text;

    public void Show(UIAnchor anchor, string icon, string text, Vector2 offset, Vector2 move, float duration)
    {
        this.text = text;
        Debug.Log("[balloon] " + icon + " " + text);
    }
}
