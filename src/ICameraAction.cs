/// <summary>
/// A way of holding the player's camera.
/// </summary>
public interface ICameraAction
{
}
