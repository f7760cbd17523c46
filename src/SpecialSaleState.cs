/*
 * Dialog for a special-sale weapon offer. Usurp hands messages[0], cast to WeaponInfo, to
 * SpecialSaleAdapter, runs the base dialog coroutine, then logs the hours left on the adapter's
 * timer. Suppress shows the same weapon again from the stored messages.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Jalrinor.Excel;

public class SpecialSaleState : AbsShooterDialogCoroutineUIState {
	
	private object[] msgs;

    public SpecialSaleState() {
    }
	
	public override bool IsShowFeatureView ()
	{
		return false;
	}
	
	public override ShowType GetShowType(){
		return ShowType.Scale;
	}

    public override IEnumerator Usurp(Jalrinor.UI.AbsUIState state, params object[] messages) {
		
		msgs = messages;
		GameObjectPool.Instance.FindComponent<SpecialSaleAdapter>("SpecialSaleAdapter").Show((WeaponInfo) messages[0]);

		// base.Usurp is stepped by hand and each yielded value is passed on, so the adapter is
		// filled before the base show runs, and the logging below waits for it to finish.
		IEnumerator coroutine = base.Usurp(state, msgs);
        while (coroutine.MoveNext()) {
			yield return coroutine.Current;
		}

        BgTimer.BgTimerItem item = GameObjectPool.Instance.FindComponent<SpecialSaleAdapter>("SpecialSaleAdapter").item;
        if (item != null)
        {
            System.TimeSpan ts = item.time - System.DateTime.UtcNow;
            // The cast truncates toward zero: 5.9 hours left logs 5, and a time already past gives
            // a negative count.
            Jalrinor.Cs.Singleton<FlurryLogger>.Instance.LimitedOffer_Open((int)ts.TotalHours);
        }
    }

    public override IEnumerator Suppress(Jalrinor.UI.AbsUIState state, params object[] messages) {
		
		// Uses the msgs saved by Usurp, not this call's messages, so Usurp must have run first or
		// msgs is null.
		GameObjectPool.Instance.FindComponent<SpecialSaleAdapter>("SpecialSaleAdapter").Show((WeaponInfo) msgs[0]);

		IEnumerator coroutine = base.Suppress(state, msgs);
        while (coroutine.MoveNext()) {
			yield return coroutine.Current;
		}
    }

    public override string GoName() {
        return "specialsale_01panel";
    }

    public override string Key() {
        return "STATE_SPECIALSALE";
    }
}
