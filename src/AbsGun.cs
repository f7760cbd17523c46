public class AbsGun : AbsWeapon
{
    public virtual float Interval
    {
        get { return 0.1f; }
    }
}
