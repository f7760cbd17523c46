using Jalrinor.Cs;
using UnityEngine;

/// <summary>
/// Shows a short message over the screen.
/// </summary>
public class UIToaster : SingletonScript<UIToaster>
{
    public UILabel label;

    public void Toast(string text)
    {
        if (label != null)
        {
            label.text = text;
        }
        Debug.Log("[toast] " + text);
    }
}
