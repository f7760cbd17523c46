/*
 * Puts the game into its lose screen. Usurp clears og_win, bumps tmp_failed, shows the lose panel
 * with the three mission tasks bound but their stars switched off, submits a level-up display,
 * replays the panel's tweens and logs the failure. Usurped hides the panel and resets the time
 * scale unless the incoming state is a LevelupState.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Jalrinor.Cs;
using Jalrinor.UI;

public class LoseState : AbsShooterPanelCoroutineUIState {

	public override void Reset (AbsUIState fromState, params object[] messages)
	{
	}

    public override IEnumerator Usurp(Jalrinor.UI.AbsUIState state, params object[] messages) {
        Singleton<GameContext>.Instance.og_win = false;

        // Incremented on every Usurp, so entering the lose state twice in one run counts twice.
        Singleton<GameContext>.Instance.tmp_failed++;
		GameObjectPool.Instance.Find("lose_01panel").SetActiveRecursively(true);

		PlayingSceneParam param = ShooterSceneParam.GetSceneParam<PlayingSceneParam>("ShooterPlaying");
		
		// taskInfos must hold at least three entries; a shorter list makes these indexes throw.
		Submit(new UITaskInfoBinder("lose_01_txt01", null, "lose_01_star01", param.missionInfo.taskInfos[0]));
		Submit(new UITaskInfoBinder("lose_01_txt02", null, "lose_01_star02", param.missionInfo.taskInfos[1]));
		Submit(new UITaskInfoBinder("lose_01_txt03", null, "lose_01_star03", param.missionInfo.taskInfos[2]));
        NGUIRes.SetEnabled("lose_01_star01", false);
        NGUIRes.SetEnabled("lose_01_star02", false);
        NGUIRes.SetEnabled("lose_01_star03", false);
        
        List<string> icons = new List<string>();
        
        IsAvailable = true;
        Submit(new LevelUp("lose_01_lv01", "lose_01_progress01", "lose_01_nub01", "lose_01_nub02", false));
		Platform.ShowFeatureviewRect (Platform.LAND_BOTTOM);

        TweenAnchor ts = GameObjectPool.Instance.FindComponent<TweenAnchor>("lose_01panel");
        TweenAlpha ta = GameObjectPool.Instance.FindComponent<TweenAlpha>("lose_01panel");
        // Rewinding before enabling makes both tweens replay from the start each time the panel
        // opens, rather than resuming where they ended.
        ts.ResetToBeginning();
        ts.enabled = true;
        ta.ResetToBeginning();
        ta.enabled = true;
        Singleton<FlurryLogger>.Instance.Level_Failed (param.missionInfo.ID, Singleton<GameContext>.Instance.st_install_day);
		yield return null;
    }

    public override IEnumerator Usurped(Jalrinor.UI.AbsUIState state, params object[] messages) {
        // When a LevelupState takes over, the lose panel and the time scale are left untouched, so
        // the panel stays up behind it.
        if (!(state is LevelupState))
        {
            if (!(Application.loadedLevelName == "ShooterLoading" || Application.loadedLevelName == "ShooterLoadingMission"))
            {
                GameObjectPool.Instance.Find("lose_01panel").SetActiveRecursively(false);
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
        return "STATE_LOSE";
    }

    public override Jalrinor.UI.AbsUIState LastState {
        get {
            return null;
        }
    }


    public override string GoName() {
        return "lose_01panel";
    }
}
