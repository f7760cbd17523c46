/// <summary>
/// The turret's view on a carrier mission (strafeFov).
/// </summary>
public class StrafeAction : AbsCameraAction
{
}
