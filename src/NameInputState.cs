/*
 * Shows the name-input dialog immediately, forwarding any TipsDialog.Message to NameInputDialog.
 * The pvp_name_txt104 label is prefilled with "Player" plus a random number. Unity's integer
 * Random.Range excludes its upper bound, so the number runs from 1000 to 9998. After the base
 * entry steps finish, a NameInputTask is submitted for that same label.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Jalrinor.UI;
using Jalrinor.Cs;
using UnityEngine;

public class NameInputState : AbsShooterDialogCoroutineUIState
{
    public NameInputState() : base() { }

    public override bool IsShowFeatureView() { return false; }

    public override AbsShooterDialogCoroutineUIState.ShowType GetShowType()
    {
        return AbsShooterDialogCoroutineUIState.ShowType.Immediately;
    }

    public override IEnumerator Usurp(AbsUIState state, params object[] messages)
    {
        ShooterMessageHelper.OnType(messages).Case<TipsDialog.Message>(message =>
        {
            GameObjectPool.Instance.FindComponent<TipsDialog>("NameInputDialog").Show(message);
        });

        //random name
        GameObjectPool.Instance.FindComponent<UILabel>("pvp_name_txt104").text = "Player" + UnityEngine.Random.Range(1000, 9999);

        var coroutine = base.Usurp(state, messages);
        while (coroutine.MoveNext())
        {
            yield return coroutine.Current;
        }
        // This task targets txt104, the label prefilled above, while the name-cost state uses
        // txt105.
        Submit(new NameInputTask("pvp_name_txt104"));
    }

    public override string GoName()
    {
        return "pvp_name_pvpname01";
    }

    public override string Key()
    {
        return "STATE_NAME_INPUT";
    }
}
