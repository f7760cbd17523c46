using Jalrinor.UI;

/// <summary>
/// The ready screen of the mission chosen: its name and time, the weapons taken, the start button.
/// </summary>
public class ReadyState : AbsShooterMainCoroutineUIState
{
    public override void Reset(AbsUIState fromState, params object[] messages)
    {
        var mission = ShooterSceneParam.GetSceneParam<PlayingSceneParam>("ShooterPlaying").missionInfo;
        NGUIRes.SetText("ready_01_name", mission.name);
        NGUIRes.SetText("ready_01_time", ((int)mission.time).ToString());
        foreach (WeaponAdapter adapter in GameObjectPool.Instance.Find("_UI").GetComponents<WeaponAdapter>())
        {
            adapter.Reset();
        }
    }

    public override string Key()
    {
        return "STATE_READY";
    }

    public override string GoName()
    {
        return "ready_01panel";
    }
}
