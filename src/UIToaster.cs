using Jalrinor.Cs;
using UnityEngine;

/// <summary>
/// Shows a short message over the screen.
/// </summary>
public class UIToaster : SingletonScript<UIToaster>
{
    public UILabel label;
    public string text;

    public void Toast(string text)
    {
        this.text = text;
        if (label != null)
        {
            label.text = text;
        }
        Debug.Log("[toast] " + text);
    }
}
