/// <summary>
/// Pages the chapter list forward or back.
/// </summary>
public class UIMissionGroupNext : AbsShooterNormalTask
{
    /// <summary>
    /// True pages the chapter list forward through Next, false pages it back through Last.
    /// </summary>
    bool next;

    public UIMissionGroupNext(bool next)
    {
        this.next = next;
    }

    public override void OnProccess()
    {
        // The adapter is looked up on the object named "_UI" each time the task runs.
        MissionGroupAdapter adapter = GameObjectPool.Instance.FindComponent<MissionGroupAdapter>("_UI");
        if (next)
        {
            adapter.Next();
        }
        else
        {
            adapter.Last();
        }
    }
}
