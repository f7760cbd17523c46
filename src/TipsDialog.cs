using System;
using Jalrinor.UI;
using UnityEngine;

/// <summary>
/// A dialog with a text and an OK and a cancel button, each running the message's action.
/// </summary>
public class TipsDialog : MonoBehaviour
{
    public class Message
    {
        public string content;
        public string button;
        public Action ok;
        public Action cancel;

        public Message(string title, string content, string icon, string button, Action ok, Action cancel, bool cancelable)
        {
            this.content = content;
            this.button = button;
            this.ok = ok;
            this.cancel = cancel;
        }
    }

    /// <summary>
    /// Put on the dialog's buttons: a click runs the dialog's action instead of going to the
    /// UI handler.
    /// </summary>
    public class Button : UIEvent
    {
        public TipsDialog dialog;
        public bool isOk;

        public override void OnClick()
        {
            Action action = dialog.message == null ? null : (isOk ? dialog.message.ok : dialog.message.cancel);
            if (action != null)
            {
                action();
            }
        }
    }

    public UILabel content;
    public UILabel button;
    public Message message;

    public void Show(Message message)
    {
        this.message = message;
        if (content != null)
        {
            content.text = message.content;
        }
        if (button != null)
        {
            button.text = message.button;
        }
    }
}
