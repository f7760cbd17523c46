using UnityEngine;

/// <summary>
/// Starts the chosen mission: it must be open and cost the energy; without enough energy the
/// energy screen opens instead.
/// </summary>
public class UIStartMissionCheck : AbsShooterNormalTask
{
    public const int ENERGY_COST = 1;

    PlayingSceneParam param;

    public UIStartMissionCheck(PlayingSceneParam param)
    {
        this.param = param;
    }

    public override void OnProccess()
    {
        if (param.missionInfo == null || param.missionInfo.is_locked)
        {
            return;
        }
        if (EnergyManager.Instance.CostEnergy(ENERGY_COST))
        {
            // The last round's values go before the new round starts listening to them.
            GameContext.Instance.Prepare();
            Application.LoadLevel("ShooterPlaying");
        }
        else
        {
            ShooterUIManager.Instance.Next(ShooterData.GameObjectNames.STATE_ENERGY);
        }
    }
}
