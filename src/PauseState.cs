/*
 * Freezes play behind the pause panel. Usurp shows the panel, sets the game tricker's timeScale to
 * 0, binds the three mission tasks, stops looping effects and menu music, notifies the ad
 * callback, and shows a full-screen ad and the feature view. Usurped undoes this: it turns the
 * panel off, sets the time scale back to 1 and restarts the menu music only when
 * SysInfoManager.IsSysLevelHigh is set. LastState names the playing state, whose own LastState
 * names this one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Jalrinor.Cs;

public class PauseState : AbsShooterCoroutineUIState {

    public override IEnumerator Usurp(Jalrinor.UI.AbsUIState state, params object[] messages) {
		GameObjectPool.Instance.Find("pause_01panel").SetActiveRecursively(true);

		SingletonScript<ShooterGameTricker>.Instance.timeScale = 0.0f;

		PlayingSceneParam param = ShooterSceneParam.GetSceneParam<PlayingSceneParam>("ShooterPlaying");
		
		Submit(new UITaskInfoBinder("pause_01_txt01", null, "pause_01_star01", param.missionInfo.taskInfos[0]));
		Submit(new UITaskInfoBinder("pause_01_txt02", null, "pause_01_star02", param.missionInfo.taskInfos[1]));
		Submit(new UITaskInfoBinder("pause_01_txt03", null, "pause_01_star03", param.missionInfo.taskInfos[2]));

        Jalrinor.Cs.SingletonScript<ShooterSoundManager>.Instance.StopEffect("fx_vehicle");
        Jalrinor.Cs.SingletonScript<ShooterSoundManager>.Instance.StopEffect("fx_uav");
        Jalrinor.Cs.SingletonScript<ShooterSoundManager>.Instance.StopEffect("fx_heart");
        Jalrinor.Cs.SingletonScript<ShooterSoundManager>.Instance.StopMusic("m_startmenu2");

        Debug.Log("+++ PauseState MoveNext");
        AdVedioCallBack.Instance.whenPausePanelOn();
		Adunion4Unity.Instance.ShowFullScreenAd("11");
		Platform.ShowFeatureviewRect (Platform.LAND_BOTTOM);
		yield return null;
    }

    public override IEnumerator Usurped(Jalrinor.UI.AbsUIState state, params object[] messages) {
        // Outside the two loading scenes the panel is hidden and the tricker's time scale
        // restored; inside them only Unity's global Time.timeScale is reset to 1.
        if (!(Application.loadedLevelName == "ShooterLoading" || Application.loadedLevelName == "ShooterLoadingMission"))
        {
            Debug.Log("+++ Pause Pane lDisabled");
            AdVedioCallBack.Instance.whenPausePanelOff();
            GameObjectPool.Instance.Find("pause_01panel").SetActiveRecursively(false);
            SingletonScript<ShooterGameTricker>.Instance.timeScale = 1.0f;
        }
        else
        {
            Time.timeScale = 1.0f;
            Debug.Log("+++ Pause Back To Level");
            // whenPausePanelOff is called on both branches, matching the whenPausePanelOn call in
            // Usurp.
            AdVedioCallBack.Instance.whenPausePanelOff();
        }
        if (SysInfoManager.IsSysLevelHigh)
        {
            Jalrinor.Cs.SingletonScript<ShooterSoundManager>.Instance.PlayMusic("m_startmenu2");
        }
		Platform.HideFeatureview ();

		yield return null;
    }

    public override string Key() {
        return "STATE_PAUSE";
    }

    public override Jalrinor.UI.AbsUIState LastState {
        get {
			return SingletonScript<ShooterUIManager>.Instance.Get("STATE_PLAYING");
        }
    }
}
