/*
 * Opens the on-screen keyboard prefilled with a label's text. Every 0.1 s, while the label's
 * GameObject is active, it copies the typed text into the label through StringUtils.Name. Empty
 * keyboard text leaves the label as it was.
 */
using System.Collections;
using System.Collections.Generic;
using Jalrinor.Cs;
using Jalrinor.Tasks;
using UnityEngine;

public class NameInputTask : AbsCoroutineTask
{
    private TouchScreenKeyboard nameKey;
    private UILabel nameText;
    private string goName;

    public NameInputTask(string goName)
    {
        this.goName = goName;
    }

    public override IEnumerator OnProccess()
    {
        nameText = GameObjectPool.Instance.FindComponent<UILabel>(goName);
        string name = nameText.text;
        nameKey = TouchScreenKeyboard.Open(name, TouchScreenKeyboardType.NamePhonePad);

        while (null != nameText && nameText.gameObject.active)
        {
            if (null != nameKey
                && null != nameText
                && !string.IsNullOrEmpty(nameKey.text))
            {
                // Input of 20 or more characters is cut to its first 20, so 25 typed characters
                // pass only 20 to StringUtils.Name.
                if(nameKey.text.Length >= 20)
                {
                    nameText.text = StringUtils.Name(nameKey.text.Substring(0, 20));
                }
                else
                {
                    nameText.text = StringUtils.Name(nameKey.text);
                }
            }

            yield return new WaitForSeconds(0.1f);
        }

    }
}
