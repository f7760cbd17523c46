/// <summary>
/// An explosive barrel.
/// </summary>
public class OilDrumController : AbsItem
{
}
