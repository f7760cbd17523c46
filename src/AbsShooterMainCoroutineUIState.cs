using Jalrinor.UI;

/// <summary>
/// A full screen of the main menu.
/// </summary>
public abstract class AbsShooterMainCoroutineUIState : AbsUIState
{
}
