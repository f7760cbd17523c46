/*
 * Builds the mission win screen. Usurp sets og_win, recounts and binds the three mission tasks,
 * shows the icons of dropped items, may unlock the next mission, marks this mission tried and
 * saves it, submits a level-up display and logs the first win of each mission. Saves go through
 * ThreadHandler, and the callback of this mission's save refreshes st_star_count. Usurped hides
 * the panel and resets the time scale unless a LevelupState or a RateState takes over.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Jalrinor.Cs;
using Jalrinor.UI;
using Jalrinor.Excel;

public class WinState : AbsShooterPanelCoroutineUIState {
	public override void Reset (AbsUIState fromState, params object[] messages)
	{
	}

    public override IEnumerator Usurp(Jalrinor.UI.AbsUIState state, params object[] messages) {
        Singleton<GameContext>.Instance.og_win = true;

        GameObjectPool.Instance.Find("win_01panel").SetActiveRecursively(true);

        PlayingSceneParam param = ShooterSceneParam.GetSceneParam<PlayingSceneParam>("ShooterPlaying");
        param.missionInfo.CalcFinishedTaskCount();
        Submit(new UITaskInfoBinder("win_01_txt01", null, "win_01_star01", param.missionInfo.taskInfos[0]));
        Submit(new UITaskInfoBinder("win_01_txt02", null, "win_01_star02", param.missionInfo.taskInfos[1]));
        Submit(new UITaskInfoBinder("win_01_txt03", null, "win_01_star03", param.missionInfo.taskInfos[2]));

        List<string> icons = new List<string>();
        if (param.missionInfo.item1droped)
        {
            icons.Add(ShooterData.Instance.GetItemInfo(param.missionInfo.drop_item1).icon);
        }
        if (param.missionInfo.item2droped)
        {
            icons.Add(ShooterData.Instance.GetItemInfo(param.missionInfo.drop_item2).icon);
        }
        if (param.missionInfo.item3droped)
        {
            icons.Add(ShooterData.Instance.GetItemInfo(param.missionInfo.drop_item3).icon);
        }

        // Dropped icons fill the cards in reverse: the first goes to card03, the second to card02
        // and the third to card01. With only items 2 and 3 dropped, card03 shows item 2, card02
        // shows item 3, and card01 keeps whatever it held.
        for (int i=0; i<icons.Count; i++)
        {
            switch (i) 
            {
                case 0:
                    NGUIRes.SetIcon("win_01_card03", icons[i]);
                    break;
                case 1:
                    NGUIRes.SetIcon("win_01_card02", icons[i]);
                    break;
                case 2:
                    NGUIRes.SetIcon("win_01_card01", icons[i]);
                    break;
            }
        }

        MissionInfo lastMissionInfo = param.missionInfo;
        MissionInfo nextMissionInfo = ShooterData.Instance.GetNextMissionInfo(param.missionInfo.ID);
        if (nextMissionInfo != null)
        {
            // The condition reduces to: tutorials_all is false, or tutorials_mission or
            // tutorials_upgrade is set.
            if (!Singleton<GameContext>.Instance.tutorials_all || (Singleton<GameContext>.Instance.tutorials_all && (Singleton<GameContext>.Instance.tutorials_mission || Singleton<GameContext>.Instance.tutorials_upgrade)))
            {
                // Equivalent to: the group needs no download, or it has already been downloaded.
                bool canOpen = (ShooterData.Instance.IsNeedDownload(nextMissionInfo.mission_group) && ShooterData.Instance.IsDownloaded(nextMissionInfo.mission_group)) || !ShooterData.Instance.IsNeedDownload(nextMissionInfo.mission_group);
                if (canOpen)
                {
                    // A next mission in the same group opens regardless of stars. One in another
                    // group needs the current mission star count to reach its star_limit: with a
                    // limit of 30, 30 stars opens it and 29 does not.
                    if (lastMissionInfo.mission_group == nextMissionInfo.mission_group || nextMissionInfo.star_limit <= ShooterData.Instance.GetMissionStarCount())
                    {
                        if (nextMissionInfo.is_locked)
                        {
                            // The in-memory flag is cleared at once, and the save is handed to
                            // ThreadHandler.Run.
                            nextMissionInfo.is_locked = false;
                            SingletonScript<ThreadHandler>.Instance.Run<int>(delegate()
                            {
                                ShooterData.Instance.Update<MissionInfo>(nextMissionInfo);
                                return 0;
                            }
                            );
                        }
                    }
                }
            }
        }

        param.missionInfo.isTried = true;
        SingletonScript<ThreadHandler>.Instance.Run<int>(delegate()
        {
            ShooterData.Instance.Update<MissionInfo>((MissionInfo)param.missionInfo);
            return 0;
        }
        ,
        delegate(int _)
        {
            Singleton<GameContext>.Instance.st_star_count = ShooterData.Instance.GetMissionStarCount();
        }
        );

        IsAvailable = true;
        Submit(new LevelUp("win_01_lv01", "win_01_progress01", "win_01_nub01", "win_01_nub02", true));

		Platform.ShowFeatureviewRect (Platform.LAND_BOTTOM);

        // The pref key is the mission ID plus "_win_first", so the first-completion event is
        // logged once per mission and not again once the pref is true.
        if (!Singleton<GameContext>.Instance.GetKvPref<bool>(param.missionInfo.ID+"_win_first")) 
        {
            Singleton<FlurryLogger>.Instance.Level_Complete_First (param.missionInfo.ID, Singleton<GameContext>.Instance.st_install_day);
            Singleton<GameContext>.Instance.SetKvPref<bool>(param.missionInfo.ID+"_win_first", true);
        }
		yield return null;
    }

    public override IEnumerator Usurped(Jalrinor.UI.AbsUIState state, params object[] messages) {
        // RateState is excluded here as well as LevelupState, so the win panel stays up behind
        // either one.
        if (!(state is LevelupState || state is RateState))
        {
            if (!(Application.loadedLevelName == "ShooterLoading" || Application.loadedLevelName == "ShooterLoadingMission"))
            {
                GameObjectPool.Instance.Find("win_01panel").SetActiveRecursively(false);
                SingletonScript<ShooterGameTricker>.Instance.timeScale = 1.0f;
            }
            else
            {
                Time.timeScale = 1.0f;
            }
        }
		yield return null;
    }

    public override string Key() {
        return "STATE_WIN";
    }

    public override Jalrinor.UI.AbsUIState LastState {
        get {
            return null;
        }
    }

    public override string GoName() {
        return "win_01panel";
    }
}
