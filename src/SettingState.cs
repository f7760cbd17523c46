/*
 * Opens the settings dialog on the setting_01panel object; each Reset refreshes the sensitivity
 * label through the pooled Settings adapter.
 */
using Jalrinor.UI;

/// <summary>
/// The settings dialog.
/// </summary>
public class SettingState : AbsShooterDialogCoroutineUIState
{
    public override void Reset(AbsUIState fromState, params object[] messages)
    {
        GameObjectPool.Instance.FindComponent<SettingAdapter>("Settings").Reset();
    }

    public override string Key()
    {
        return "STATE_SETTING";
    }

    public override string GoName()
    {
        return "setting_01panel";
    }
}
