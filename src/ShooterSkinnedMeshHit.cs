/// <summary>
/// A hit on a fighter's body; hitTag names the part that was hit (Head, Body or Legs).
/// </summary>
public class ShooterSkinnedMeshHit : AbsShooterHit
{
    public string hitTag;
}
