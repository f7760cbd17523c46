/// <summary>
/// Aiming down the sights (aimFov).
/// </summary>
public class AimAction : AbsCameraAction
{
}
