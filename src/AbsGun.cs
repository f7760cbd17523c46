/// <summary>
/// A gun that fires as long as the trigger is held: an automatic rifle, ten shots a second.
/// </summary>
public class AbsGun : AbsWeapon
{
    public override float Interval
    {
        get { return 0.1f; }
    }
}
