using Jalrinor.Cs;
using Jalrinor.UI;

public class PvpState : AbsShooterMainCoroutineUIState
{
    public PvpState() : base()
    {
    }

    public override void Reset(AbsUIState fromState, params object[] messages)
    {

    }

    public override string Key()
    {
        return "STATE_PVP";
    }

    public override string GoName()
    {
        return "pvppanel";
    }

    public override AbsUIState LastState
    {
        get
        {
            if (base.LastState == null || "STATE_PVP".Equals(base.LastState.Key()) || "STATE_PVP_REWARDED".Equals(base.LastState.Key())
                || "STATE_NET".Equals(base.LastState.Key()) || "STATE_LOADING".Equals(base.LastState.Key()) || "STATE_LOADING_MISSION".Equals(base.LastState.Key()))
            {
                return SingletonScript<ShooterUIManager>.Instance.Get("STATE_MAIN");
            }
            return base.LastState;
        }
    }
}
