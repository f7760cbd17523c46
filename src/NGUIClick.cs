using Jalrinor.UI;

/// <summary>
/// A click that carries the object the widget shows, e.g. the weapon of a weapon slot.
/// </summary>
public class NGUIClick : UIEvent
{
    public object obj;
}
