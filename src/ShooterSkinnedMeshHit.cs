public class ShooterSkinnedMeshHit : AbsShooterHit
{
    public string hitTag;
}
