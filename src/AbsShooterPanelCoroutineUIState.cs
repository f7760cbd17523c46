using Jalrinor.UI;

/// <summary>
/// A result panel of a mission.
/// </summary>
public abstract class AbsShooterPanelCoroutineUIState : AbsUIState
{
}
