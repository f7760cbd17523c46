/*
 * Shooter base for coroutine screens; adds nothing to AbsUIState.
 */
using Jalrinor.UI;

public abstract class AbsShooterCoroutineUIState : AbsUIState
{
}
