/*
 * Shows the name-cost dialog immediately and without the feature view. If the messages contain a
 * TipsDialog.Message, it is shown on NameCostDialog. The base entry steps then run, and after them
 * a NameInputTask is submitted for the pvp_name_txt105 label.
 */
using System.Collections;
using System.Collections.Generic;
using Jalrinor.UI;
using Jalrinor.Cs;


public class NameCostState : AbsShooterDialogCoroutineUIState {
    public NameCostState() : base() {
    }

    public override bool IsShowFeatureView() { return false; }

    public override AbsShooterDialogCoroutineUIState.ShowType GetShowType() {
        return AbsShooterDialogCoroutineUIState.ShowType.Immediately;
    }

    public override IEnumerator Usurp(AbsUIState state, params object[] messages) {
        ShooterMessageHelper.OnType (messages).Case<TipsDialog.Message> (message => {
            GameObjectPool.Instance.FindComponent<TipsDialog>("NameCostDialog").Show(message);
        });
        // Each step of the base coroutine is forwarded, so the task is submitted only after the
        // base entry has finished.
        var coroutine = base.Usurp(state, messages);
        while (coroutine.MoveNext()) {
            yield return coroutine.Current;
        }
        Submit(new NameInputTask("pvp_name_txt105"));
    }

    public override string GoName() {
        return "pvp_name_pvpname02";
    }

    public override string Key()
    {
        return "STATE_NAME_COST";
    }
}
