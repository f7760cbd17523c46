/*
 * Runs the PvP screen. Reset routes its messages to PvpAdapter: a ShooterResponse is handed to the
 * adapter, while a MissionInfo starts a STATE_NET request that refreshes the user. The reply to
 * that request re-enters STATE_PVP with the response and checks rewards. The adapter is reset in
 * either case.
 */
using System;
using com.veltevia.gameserver.shooter;
using Jalrinor.Cs;
using Jalrinor.Excel;
using Jalrinor.UI;

public class PvpState : AbsShooterMainCoroutineUIState
{
    public PvpState() : base()
    {
    }

    public override void Reset(AbsUIState fromState, params object[] messages)
    {
        // Looked up once, so the message handlers and the final Reset all use the same component.
        PvpAdapter adapter = GameObjectPool.Instance.FindComponent<PvpAdapter>("PvpAdapter");
        ShooterMessageHelper.OnType(messages).Case<ShooterResponse>(delegate(ShooterResponse response)
        {
            adapter.response = response;
        }).Case<MissionInfo>(delegate(MissionInfo mission)
        {
            // Back from a duel: the server's reply tells the new score and offers new opponents.
            ShooterUIManager.Instance.Next("STATE_NET", ShooterClientPool.Instance.RefreshUser(), new Action<ShooterResponse>(delegate(ShooterResponse response)
            {
                ShooterUIManager.Instance.Next("STATE_PVP", response);
                MainUIHandler.CheckReward(response);
            }));
        });
        adapter.Reset();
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
            // Back leads to STATE_MAIN when there is no previous state, or when it is PvP itself,
            // the PvP reward screen, the network state or one of the two loading states; any other
            // previous state is returned as recorded.
            if (base.LastState == null || "STATE_PVP".Equals(base.LastState.Key()) || "STATE_PVP_REWARDED".Equals(base.LastState.Key())
                || "STATE_NET".Equals(base.LastState.Key()) || "STATE_LOADING".Equals(base.LastState.Key()) || "STATE_LOADING_MISSION".Equals(base.LastState.Key()))
            {
                return SingletonScript<ShooterUIManager>.Instance.Get("STATE_MAIN");
            }
            return base.LastState;
        }
    }
}
