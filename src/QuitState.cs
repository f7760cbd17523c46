/*
 * Shows the quit dialog immediately. The panel depends on whether the small full-screen ad is
 * ready: if it is, quitgame_01panel is used and exit ads are shown; if not, quitgame_02panel is
 * used and exit ads are hidden. Exit ads are hidden before the base Suppressed runs, and going
 * back always leads to STATE_MAIN.
 */
using System.Collections;
using Jalrinor.UI;
using Jalrinor.Cs;

public class QuitState : AbsShooterDialogCoroutineUIState
{
    public QuitState() : base()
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

    public override IEnumerator Suppress(Jalrinor.UI.AbsUIState state, params object[] messages)
    {
        var coroutine = base.Usurp(state, messages);
        while (coroutine.MoveNext()) yield return coroutine.Current;
		
		if (Platform.IsFullScreenSmallIsReady()) {
			Platform.ShowExitAds();
		} else {
			Platform.HideExitAds();
		}
    }

    public override IEnumerator Suppressed(AbsUIState state, params object[] messages)
    {
		Platform.HideExitAds();
        var coroutine = base.Suppressed(state, messages);
        while (coroutine.MoveNext()) yield return coroutine.Current;
    }

    public override string GoName()
    {
		// Evaluated again on every call, so the panel returned follows the ad's readiness at that
		// moment.
		if (Platform.IsFullScreenSmallIsReady()) {
        	return "quitgame_01panel";
		} else {
        	return "quitgame_02panel";
		}
    }

    public override string Key()
    {
        return "STATE_QUIT";
    }

    public override AbsUIState LastState
    {
        get
        {
            return SingletonScript<ShooterUIManager>.Instance.Get("STATE_MAIN");
        }
    }
}
