/*
 * Shooter base for coroutine tasks; adds nothing to AbsCoroutineTask.
 */
using Jalrinor.Tasks;

public abstract class AbsShooterCoroutineTask : AbsCoroutineTask
{
}
