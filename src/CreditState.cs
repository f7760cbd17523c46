/*
 * Runs the credits dialog state, registered as STATE_CREDIT and bound to credit_dialogpanel, with
 * no feature view; entering defers entirely to the base dialog behaviour.
 */
using Jalrinor.UI;

public class CreditState : AbsShooterDialogCoroutineUIState
{
    public CreditState() : base()
    {
    }

    public override bool IsShowFeatureView()
    {
        return false;
    }

    public override System.Collections.IEnumerator Usurp(AbsUIState state, params object[] messages)
    {
        var coroutine = base.Usurp(state, messages);
        while (coroutine.MoveNext()) yield return coroutine.Current;
    }

    public override System.Collections.IEnumerator Suppressed(AbsUIState state, params object[] messages)
    {
        // Hides the panel directly instead of calling the base Suppressed; the name here must
        // match GoName().
        GameObjectPool.Instance.Find("credit_dialogpanel").SetActiveRecursively(false);
        yield return null;
    }

    public override string GoName()
    {
        return "credit_dialogpanel";
    }

    public override string Key()
    {
        return "STATE_CREDIT";
    }

    public override bool IsAvailable
    {
        get
        {
            // The getter ignores the value the setter writes to the base, so this state always
            // reports as available.
            return true;
        }
        set
        {
            base.IsAvailable = value;
        }
    }
}
