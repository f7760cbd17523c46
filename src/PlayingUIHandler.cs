using Jalrinor.Excel;
using Jalrinor.UI;
using UnityEngine;

/// <summary>
/// The mission scene's UI handler: the scene opens on the playing screen; the HUD buttons move
/// the soldier between covers, use its skills, change its weapon and crouch, and holding F
/// fires (the turret reads F itself); the pause and result screens' buttons resume, go back to
/// the menu, play again or play the next mission.
/// </summary>
public class PlayingUIHandler : ShooterUIHandler
{
    void Start()
    {
        ShooterUIManager.Instance.Next("STATE_PLAYING");
    }

    void Update()
    {
        if (GameManager.Instance.inputController is InputSoldierController)
        {
            if (Input.GetKeyDown(KeyCode.F))
            {
                Submit(new PlayerAttackTask(true));
            }
            else if (Input.GetKeyUp(KeyCode.F))
            {
                Submit(new PlayerAttackTask(false));
            }
        }
    }

    public override bool OnHandleAction(UIAction uiAction, string actionValue, UIEvent uiEvent)
    {
        PlayingSceneParam param = ShooterSceneParam.GetSceneParam<PlayingSceneParam>("ShooterPlaying");
        AbsCombatantController player = GameManager.Instance.inputController as AbsCombatantController;
        switch (uiEvent.name)
        {
            case "war_01_btn51":
            case "war_01_btn52":
                if (player.blindage != null)
                {
                    player.ChangeState(CombatantStateType.Goto, "war_01_btn51".Equals(uiEvent.name) ? player.blindage.NextBlindage : player.blindage.LastBlindage);
                }
                break;
            case "war_01_item_01":
            case "war_01_item_02":
            case "war_01_item_03":
                int index = uiEvent.name[uiEvent.name.Length - 1] - '1';
                if (player.IsSkillAvailable(index))
                {
                    player.ChangeState(CombatantStateType.UseSkill, player.GetSkill(index));
                }
                break;
            case "war_01_change_01":
                player.ChangeState(CombatantStateType.Change);
                break;
            case "war_01_crouch_01":
                player.ChangeState(CombatantStateType.Crouch);
                break;
            case "war_01_shield_01":
                Submit(new PlayerShield());
                break;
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
