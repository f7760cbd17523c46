/*
 * On entering, any TipsDialog.Message among the messages goes to the TipsDialog on the object
 * named PvpRewardedAdapter. The dialog is filled as soon as Usurp is called, before the base
 * state's returned enumerator runs.
 */
using System.Collections;
using Jalrinor.UI;

/// <summary>
/// The weekly prize won in PvP, collected with the dialog's button.
/// </summary>
public class PvpRewardedState : AbsShooterDialogCoroutineUIState
{
    public override IEnumerator Usurp(AbsUIState state, params object[] messages)
    {
        ShooterMessageHelper.OnType(messages).Case<TipsDialog.Message>(delegate(TipsDialog.Message message)
        {
            GameObjectPool.Instance.FindComponent<TipsDialog>("PvpRewardedAdapter").Show(message);
        });
        return base.Usurp(state, messages);
    }

    public override string Key()
    {
        return "STATE_PVP_REWARDED";
    }

    public override string GoName()
    {
        return "pvprewarded_01panel";
    }
}
