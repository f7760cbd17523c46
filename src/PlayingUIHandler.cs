using Jalrinor.Excel;
using Jalrinor.UI;
using UnityEngine;

/// <summary>
/// The mission scene's UI handler: the scene opens on the playing screen; the pause and result
/// screens' buttons resume, go back to the menu, play again or play the next mission.
/// </summary>
public class PlayingUIHandler : ShooterUIHandler
{
    void Start()
    {
        ShooterUIManager.Instance.Next("STATE_PLAYING");
    }

    public override bool OnHandleAction(UIAction uiAction, string actionValue, UIEvent uiEvent)
    {
        PlayingSceneParam param = ShooterSceneParam.GetSceneParam<PlayingSceneParam>("ShooterPlaying");
        switch (uiEvent.name)
        {
            case "pause_01_btn01":
            case "levelup_01_btn01":
                BackState();
                break;
            case "pause_01_btn02":
            case "win_01_btn01":
            case "lose_01_btn01":
            case "pvpwin_01_btn01":
            case "pvplose_01_btn01":
                // The menu opens where the mission was chosen: its chapter, or the PvP screen.
                MainSceneParam main = ShooterSceneParam.GetSceneParam<MainSceneParam>("ShooterMain");
                main.uiStateName = param.missionInfo.type == 5 ? "STATE_PVP" : "STATE_LEVEL";
                main.messages = new object[] { param.missionInfo };
                Time.timeScale = 1f;
                Application.LoadLevel("ShooterMain");
                break;
            case "win_01_btn02":
            case "lose_01_btn02":
                Submit(new UIStartMissionCheck(param));
                break;
            case "win_01_btn03":
                MissionInfo next = ShooterData.Instance.GetNextMissionInfo(param.missionInfo.ID);
                if (next != null && !next.is_locked)
                {
                    param.missionInfo = next;
                    Submit(new UIStartMissionCheck(param));
                }
                break;
        }
        return false;
    }
}
