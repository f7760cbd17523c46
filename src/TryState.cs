/*
 * Dialog that offers a weapon trial. The WeaponInfo passed as messages[0] is shown through
 * TryAdapter, then the base dialog coroutine is stepped and its yields passed on. It keeps the
 * feature view and uses the Scale show type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Jalrinor.Excel;
using Jalrinor.UI;
using Jalrinor.Cs;

public class TryState : AbsShooterDialogCoroutineUIState {
    public TryState() {
    }
	
	public override bool IsShowFeatureView ()
	{
		return true;
	}
	
	public override ShowType GetShowType(){
		return ShowType.Scale;
	}

    public override IEnumerator Usurp(Jalrinor.UI.AbsUIState state, params object[] messages) {
        // messages[0] must be a WeaponInfo, or the cast throws.
        GameObjectPool.Instance.FindComponent<TryAdapter>("TryAdapter").Show((WeaponInfo)messages[0]);
        IEnumerator coroutine = base.Usurp(state, messages);
        while (coroutine.MoveNext()) {
            yield return coroutine.Current;
        }
    }

    public override string GoName() {
        return "try_01panel";
    }

    public override string Key() {
        return "STATE_TRY";
    }
}
