using System.Collections;
using Jalrinor.UI;

/// <summary>
/// A result panel of a mission. Coming back to it (from the level-up or rate dialog) shows it as
/// it was: the round is paid once, on entering.
/// </summary>
public abstract class AbsShooterPanelCoroutineUIState : AbsUIState
{
    public override IEnumerator Suppress(AbsUIState state, params object[] messages)
    {
        ShowPanel(true);
        yield break;
    }
}
