using UnityEngine;

/// <summary>
/// The settings: the control sensitivity in percent.
/// </summary>
public class SettingAdapter : MonoBehaviour
{
    public UILabel sensitivity;

    public void Reset()
    {
        sensitivity.text = Mathf.RoundToInt(GameContext.Instance.setting_controll * 100).ToString();
    }
}
