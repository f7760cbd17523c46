public class SniperAction : AbsCameraAction
{
}
