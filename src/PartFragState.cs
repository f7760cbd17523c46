/*
 * Shows the part-fragment dialog on missiondialogpanel immediately and without a feature view.
 * PartFragAdapter on _UI is reset only after the base Usurp has finished. Leaving the state
 * deactivates the panel directly rather than through the base.
 */
using System.Collections;
using Jalrinor.UI;

public class PartFragState : AbsShooterDialogCoroutineUIState
{
    public PartFragState() : base()
    {

    }

    public override AbsShooterDialogCoroutineUIState.ShowType GetShowType()
    {
        return AbsShooterDialogCoroutineUIState.ShowType.Immediately;
    }

    public override bool IsShowFeatureView()
    {
        return false;
    }

    public override System.Collections.IEnumerator Usurp(AbsUIState state, params object[] messages)
    {
        System.Collections.IEnumerator coroutine = base.Usurp(state, messages);
        while (coroutine.MoveNext()) yield return coroutine.Current;
        GameObjectPool.Instance.FindComponent<PartFragAdapter>("_UI").Reset();
    }

    public override System.Collections.IEnumerator Suppressed(AbsUIState state, params object[] messages)
    {
        // The panel name is written out here rather than taken from GoName(), so the two must be
        // kept identical.
        GameObjectPool.Instance.Find("missiondialogpanel").SetActiveRecursively(false);
        yield return null;
    }

    public override string GoName()
    {
        return "missiondialogpanel";
    }

    public override string Key()
    {
        return "STATE_PARTFRAG";
    }

    public override bool IsAvailable
    {
        get
        {
            // Always reports available; the value the setter passes to the base never reaches this
            // getter.
            return true;
        }
        set
        {
            base.IsAvailable = value;
        }
    }
}
