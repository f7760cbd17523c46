/*
 * Usurp first runs the base entry to its end. It then restarts the scale tween from its beginning,
 * unless GetShowType says Immediately. The feature view is shown on Usurp and hidden on Usurped;
 * both depend on IsShowFeatureView, so an override must give the same answer each time.
 */
using System.Collections;
using Jalrinor.UI;

/// <summary>
/// A dialog: shown scaling in from its TweenScale, or at once; with the platform's feature view
/// below it when IsShowFeatureView says so.
/// </summary>
public abstract class AbsShooterDialogCoroutineUIState : AbsUIState
{
    public enum ShowType
    {
        Scale,
        Immediately
    }

    public virtual ShowType GetShowType()
    {
        return ShowType.Scale;
    }

    public virtual bool IsShowFeatureView()
    {
        return false;
    }

    public override IEnumerator Usurp(AbsUIState state, params object[] messages)
    {
        IEnumerator coroutine = base.Usurp(state, messages);
        while (coroutine.MoveNext()) yield return coroutine.Current;
        // A dialog without a GoName has no tween and appears at its final scale.
        TweenScale tween = GoName() == null ? null : GameObjectPool.Instance.FindComponent<TweenScale>(GoName());
        if (GetShowType() == ShowType.Scale && tween != null)
        {
            tween.ResetToBeginning();
            tween.enabled = true;
        }
        if (IsShowFeatureView())
        {
            Platform.ShowFeatureviewRect(Platform.LAND_BOTTOM);
        }
    }

    public override IEnumerator Usurped(AbsUIState state, params object[] messages)
    {
        if (IsShowFeatureView())
        {
            // The feature view is hidden before the base leaving runs.
            Platform.HideFeatureview();
        }
        return base.Usurped(state, messages);
    }
}
