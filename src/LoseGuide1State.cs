/*
 * Shows a scaled tips dialog for STATE_LOSE_GUIDE1 and fills the LoseGuide1Dialog TipsDialog from
 * a TipsDialog.Message among the messages. Usurp keeps its messages in msgs. Suppress then refills
 * the dialog from msgs and hands those same messages to the base, ignoring the messages it
 * receives itself.
 */
using System.Collections;
using Jalrinor.UI;

public class LoseGuide1State : AbsShooterDialogCoroutineUIState
{
    public override bool IsShowFeatureView()
    {
        return true;
    }

    public override ShowType GetShowType()
    {
        return ShowType.Scale;
    }

    public override IEnumerator Usurp(AbsUIState state, params object[] messages)
    {
        // Saved for Suppress, which replays these instead of its own arguments.
        this.msgs = messages;
        ShooterMessageHelper.OnType(messages)
        .Case<TipsDialog.Message>(delegate(TipsDialog.Message message)
        {
            GameObjectPool.Instance.FindComponent<TipsDialog>("LoseGuide1Dialog").Show(message);
        });
        var coroutine = base.Usurp(state, messages);
        while (coroutine.MoveNext()) yield return coroutine.Current;
    }

    // 返回到此界面
    public override IEnumerator Suppress(AbsUIState state, params object[] messages)
    {
        // Uses the stored msgs, so the dialog shows the same message as on first entry.
        ShooterMessageHelper.OnType(msgs)
        .Case<TipsDialog.Message>(delegate(TipsDialog.Message message)
        {
            GameObjectPool.Instance.FindComponent<TipsDialog>("LoseGuide1Dialog").Show(message);
        });
        var coroutine = base.Suppress(state, msgs);
        while (coroutine.MoveNext()) yield return coroutine.Current;
    }

    public override string GoName()
    {
        return "loseguide1_dialogpanel";
    }

    public override string Key()
    {
        return "STATE_LOSE_GUIDE1";
    }

    public override bool IsAvailable
    {
        get
        {
            // Always returns true, ignoring the base value that the setter writes.
            return true;
        }
        set
        {
            base.IsAvailable = value;
        }
    }

    private object[] msgs;
}
