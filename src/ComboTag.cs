using Jalrinor.Cs;

/// <summary>
/// The combo counter of the player's HUD.
/// </summary>
public class ComboTag
{
    public void ComboTrigger()
    {
        UILabel label = GameObjectPool.Instance.FindComponent<UILabel>("combo_01_combotxt01");
        if (label != null)
        {
            label.text = "x" + Singleton<GameContext>.Instance.og_combo_count;
        }
    }
}
