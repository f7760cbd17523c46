/*
 * Marks normal play: entering it switches the pause panel off, leaving it does nothing, and
 * LastState points at the pause state, so the two states name each other.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Jalrinor.Cs;
using Jalrinor.UI;

public class PlayingState : AbsShooterCoroutineUIState {
    public PlayingState() {
    }

    public override IEnumerator Usurp(Jalrinor.UI.AbsUIState state, params object[] messages) {
		GameObjectPool.Instance.Find("pause_01panel").SetActiveRecursively(false);
		yield return null;
    }

    public override IEnumerator Usurped(Jalrinor.UI.AbsUIState state, params object[] messages) {
        yield return null;
    }

    public override string Key() {
        return "STATE_PLAYING";
    }

    public override Jalrinor.UI.AbsUIState LastState {
        get {
            return SingletonScript<ShooterUIManager>.Instance.Get("STATE_PAUSE");
        }
    }
}
