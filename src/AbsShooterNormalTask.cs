/*
 * Shooter base for normal tasks; adds nothing to AbsNormalTask.
 */
using Jalrinor.Tasks;

public abstract class AbsShooterNormalTask : AbsNormalTask
{
}
