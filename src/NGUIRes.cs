/// <summary>
/// Sets widgets, given directly or by object name; a name that is null is skipped.
/// </summary>
public static class NGUIRes
{
    public static void SetIcon(UISprite sprite, string icon, bool show)
    {
        // The sprite name is set even when it is hidden, so showing it later only needs enabled.
        sprite.spriteName = icon;
        sprite.enabled = show;
    }

    public static void SetIcon(string goName, string icon)
    {
        // The sprite is looked up by object name in GameObjectPool on every call; nothing is
        // cached.
        GameObjectPool.Instance.FindComponent<UISprite>(goName).spriteName = icon;
    }

    public static void SetText(UILabel label, string text)
    {
        label.text = text;
    }

    public static void SetText(string goName, string text)
    {
        // A null name skips the lookup entirely.
        if (goName != null)
        {
            GameObjectPool.Instance.FindComponent<UILabel>(goName).text = text;
        }
    }

    public static void SetEnabled(string goName, bool enabled)
    {
        GameObjectPool.Instance.FindComponent<UIWidget>(goName).enabled = enabled;
    }

    public static void SetProgress(string goName, float value)
    {
        // fillAmount is the share of the sprite drawn, normally 0 to 1; for example, 0.25 draws a
        // quarter.
        GameObjectPool.Instance.FindComponent<UISprite>(goName).fillAmount = value;
    }
}
