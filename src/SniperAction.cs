/// <summary>
/// Looking through a sniper scope (sniperFov).
/// </summary>
public class SniperAction : AbsCameraAction
{
}
