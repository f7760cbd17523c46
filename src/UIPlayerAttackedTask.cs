/// <summary>
/// Flashes the hit indicator for half a second (real time).
/// </summary>
public class UIPlayerAttackedTask : UIWarningTask
{
    public UIPlayerAttackedTask(AbsItem from) : base("war_01_attacked", 0.5f)
    {
    }
}
