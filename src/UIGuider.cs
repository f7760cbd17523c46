using Jalrinor.Cs;
using UnityEngine;

/// <summary>
/// Tutorial arrows: a copy of the arrow is put on the widget to point at.
/// </summary>
public class UIGuider : Singleton<UIGuider>
{
    public enum ArrowDirection
    {
        TopLeft
    }

    public void ShowArrowDuplicate(string goName, ArrowDirection direction)
    {
        GameObject arrow = new GameObject("arrow_" + direction + "(Clone)");
        arrow.transform.parent = GameObjectPool.Instance.Find(goName).transform;
    }
}
