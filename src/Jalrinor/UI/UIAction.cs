/*
 * The kinds of UI input passed to ShooterUIHandler.OnHandleAction; Click is the only one.
 */
namespace Jalrinor.UI
{
    public enum UIAction
    {
        Click
    }
}
