public class StrafeAction : AbsCameraAction
{
}
