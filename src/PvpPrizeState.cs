/*
 * Opens the weekly prize dialog without the feature view. After every base entry step has been
 * forwarded, it resets the PvpRewardAdapter, so the adapter refreshes only once the base entry is
 * complete.
 */
using System.Collections;
using System.Collections.Generic;
using Jalrinor.UI;
using Jalrinor.Cs;

public class PvpPrizeState : AbsShooterDialogCoroutineUIState {
	public PvpPrizeState() : base() {
	}

	public override bool IsShowFeatureView() { return false; }

	public override IEnumerator Usurp(AbsUIState state, params object[] messages) {
		var coroutine = base.Usurp(state, messages);
		while (coroutine.MoveNext()) {
			yield return coroutine.Current;
		}
		GameObjectPool.Instance.FindComponent<PvpRewardAdapter>("PvpRewardAdapter").Reset ();
	}

	public override string GoName() {
		return "weeklyprize_01panel";
	}

	public override string Key()
	{
		return "STATE_PVP_PRIZE";
	}
}
