/// <summary>
/// The main menu opens on uiStateName with messages.
/// </summary>
public class MainSceneParam : ShooterSceneParam
{
    public string uiStateName = "STATE_MAIN";
    public object[] messages;
}
