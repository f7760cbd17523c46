/*
 * Opens the PvP shop dialog without the feature view. After the base entry steps finish, it resets
 * PvpShopAdapter. It also reports the PvP state as its previous state.
 */
using System.Collections;
using System.Collections.Generic;
using Jalrinor.UI;
using Jalrinor.Cs;

public class PvpShopState : AbsShooterDialogCoroutineUIState {
	public PvpShopState() : base() {
	}

	public override bool IsShowFeatureView() { return false; }

	public override IEnumerator Usurp(AbsUIState state, params object[] messages) {
		var coroutine = base.Usurp(state, messages);
		while (coroutine.MoveNext()) {
			yield return coroutine.Current;
		}
		GameObjectPool.Instance.FindComponent<PvpShopAdapter>("PvpShopAdapter").Reset ();
	}

	public override string GoName() {
		return "pvpshop_01panel";
	}

	public override string Key()
	{
		return "STATE_PVP_SHOP";
	}

    /// <summary>
    /// The state is looked up by its key in ShooterUIManager on every access, not stored in this
    /// class.
    /// </summary>
    public override AbsUIState LastState
    {
        get
        {
            return SingletonScript<ShooterUIManager>.Instance.Get ("STATE_PVP");
        }
    }
}
