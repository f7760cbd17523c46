using UnityEngine;

namespace Jalrinor.UI
{
    /// <summary>
    /// Put on a widget: NGUI's click on it goes to the scene's ShooterUIHandler, named by the
    /// widget's name.
    /// </summary>
    public class UIEvent : MonoBehaviour
    {
        public virtual void OnClick()
        {
            ShooterUIHandler handler = (ShooterUIHandler)FindObjectOfType(typeof(ShooterUIHandler));
            if (handler != null)
            {
                handler.OnHandleAction(UIAction.Click, name, this);
            }
        }
    }
}
