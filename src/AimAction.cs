public class AimAction : AbsCameraAction
{
}
