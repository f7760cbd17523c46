/*
 * Drives the level-selection screen: Reset picks which mission group the MissionGroupAdapter on
 * _UI shows, and the enter and return coroutines show the bottom feature view once the base has
 * run. On the way out the feature view is hidden before the base runs. Each adapter call looks the
 * component up again through GameObjectPool.
 */
using System.Collections;
using UnityEngine;
using Jalrinor.Excel;
using Jalrinor.UI;

public class LevelState : AbsShooterMainCoroutineUIState
{
    public override void Reset(AbsUIState fromState, params object[] messages)
    {
        GameObjectPool.Instance.FindComponent<MissionGroupAdapter>("_UI").Reset();
        //如果是从战斗加载界面过来的
        if(fromState is ReadyState)
        {
            // Coming from ReadyState, the current mission is read from the ShooterPlaying scene
            // parameter; mission_group counts from 1, so group 3 becomes page index 2 for Goto.
            MissionInfo curMission = ShooterSceneParam.GetSceneParam<PlayingSceneParam>("ShooterPlaying").missionInfo;
            GameObjectPool.Instance.FindComponent<MissionGroupAdapter>("_UI").Goto(curMission.mission_group - 1);
        }
        else
        {
            // Otherwise a MissionInfo among the messages selects its group, also minus one; with
            // no MissionInfo, Default jumps to ShooterData's latest group, which is passed to Goto
            // without subtracting one.
            ShooterMessageHelper.OnType(messages)
                             .Case<MissionInfo>(delegate(MissionInfo mission)
                             {
                                 GameObjectPool.Instance.FindComponent<MissionGroupAdapter>("_UI").Goto(mission.mission_group - 1);
                             })
                             .Default(delegate()
                             {
                                 GameObjectPool.Instance.FindComponent<MissionGroupAdapter>("_UI").Goto(ShooterData.Instance.GetLatestMissionGroup());
                             });
        }
    }

    public override IEnumerator Usurp(AbsUIState state, params object[] messages)
    {
        var coroutine = base.Usurp(state, messages);
        while (coroutine.MoveNext()) yield return coroutine.Current;
        Platform.ShowFeatureviewRect(Platform.LAND_BOTTOM);
    }

    public override IEnumerator Usurped(AbsUIState state, params object[] messages)
    {
        // Hidden before the base exit coroutine, the reverse of Usurp, which shows it only after
        // the base has finished.
        Platform.HideFeatureview();
        var coroutine = base.Usurped(state, messages);
        while (coroutine.MoveNext()) yield return coroutine.Current;
    }

    public override IEnumerator Suppress(AbsUIState state, params object[] messages)
    {
        var coroutine = base.Suppress(state, messages);
        while (coroutine.MoveNext()) yield return coroutine.Current;
        Platform.ShowFeatureviewRect(Platform.LAND_BOTTOM);
    }

    public override IEnumerator Suppressed(AbsUIState state, params object[] messages)
    {
        Platform.HideFeatureview();
        var coroutine = base.Suppressed(state, messages);
        while (coroutine.MoveNext()) yield return coroutine.Current;
    }

    public override string Key()
    {
        return "STATE_LEVEL";
    }

    public override AbsUIState LastState
    {
        // With no recorded previous state, going back leads to STATE_MAIN.
        get { return base.LastState ?? ShooterUIManager.Instance.Get("STATE_MAIN"); }
    }

    public override string GoName()
    {
        return "level_01panel";
    }
}
