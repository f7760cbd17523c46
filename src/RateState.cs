/*
 * Shows the rating dialog on rate_dialogpanel without a feature view, filling the RateDialog
 * TipsDialog when a TipsDialog.Message is passed in. Unlike the lose-guide states, it keeps no
 * copy of its messages, and leaving deactivates the panel directly.
 */
using System.Collections;
using Jalrinor.UI;

public class RateState : AbsShooterDialogCoroutineUIState
{
    public RateState() : base()
    {
    }

    public override bool IsShowFeatureView()
    {
        return false;
    }

    public override IEnumerator Usurp(AbsUIState state, params object[] messages)
    {
        ShooterMessageHelper.OnType(messages)
        .Case<TipsDialog.Message>(delegate(TipsDialog.Message message)
        {
            GameObjectPool.Instance.FindComponent<TipsDialog>("RateDialog").Show(message);
        });
        var coroutine = base.Usurp(state, messages);
        while (coroutine.MoveNext()) yield return coroutine.Current;
    }

    public override IEnumerator Suppressed(AbsUIState state, params object[] messages)
    {
        GameObjectPool.Instance.Find("rate_dialogpanel").SetActiveRecursively(false);
        yield return null;
    }

    public override string GoName()
    {
        return "rate_dialogpanel";
    }

    public override string Key()
    {
        return "STATE_RATE";
    }

    public override bool IsAvailable
    {
        get
        {
            // Always reports available; the setter only writes the base value.
            return true;
        }
        set
        {
            base.IsAvailable = value;
        }
    }
}
