/// <summary>
/// Looking about from cover (idleFov).
/// </summary>
public class IdleAction : AbsCameraAction
{
}
