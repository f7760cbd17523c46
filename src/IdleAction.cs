public class IdleAction : AbsCameraAction
{
}
