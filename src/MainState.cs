/*
 * Runs the main-menu state. Entering through Usurp and returning through Suppress both reset the
 * WeaponAdapter components on _UI, zero the player's rotation, reset CollectionCount on high-end
 * devices in the ShooterMain scene, run the base transition, reset SpecialSaleTime and finish with
 * GuideQuest. Usurp also triggers the first ad for the main screen and, while the tmp_ad flag is
 * false, platform ads. Going back from this state always leads to STATE_QUIT.
 */
using System.Collections;
using UnityEngine;
using Jalrinor.Cs;
using Jalrinor.UI;

public class MainState : AbsShooterMainCoroutineUIState
{
    public override IEnumerator Usurp(Jalrinor.UI.AbsUIState state, params object[] messages)
    {
        GameObject go_ui = GameObjectPool.Instance.Find("_UI");
        // GetComponents returns every WeaponAdapter on _UI, so each weapon view is reset, not only
        // the first one.
        WeaponAdapter[] was = go_ui.GetComponents<WeaponAdapter>();
        for (int i = 0; i < was.Length; ++i)
        {
            was[i].Reset();
        }
        // CollectionCount is reset only when the system level is high and the ShooterMain scene is
        // loaded; otherwise it is left unchanged.
        if (SysInfoManager.IsSysLevelHigh)
        {
            if ("ShooterMain".Equals(Application.loadedLevelName))
            {
                GameObjectPool.Instance.FindComponent<CollectionCount>("CollectionCount").Reset();
            }
        }
        GameObjectPool.Instance.Find("player").transform.localEulerAngles = Vector3.zero;
        // With a null previous state, the panel is switched on directly and one frame is yielded
        // instead of running the base Usurp.
        if (state != null)
        {
            System.Collections.IEnumerator coroutine = base.Usurp(state, messages);
            while (coroutine.MoveNext())
            {
                yield return coroutine.Current;
            }
        }
        else
        {
            GameObjectPool.Instance.Find(GoName()).SetActiveRecursively(true);
            yield return null;
        }
        if (!(!GameContext.Instance.tutorials_upgrade || !GameContext.Instance.tutorials_mission) || !GameContext.Instance.tutorials_all)
        {
            SingletonScript<Handler>.Instance.HandleDelay(delegate(Handler.Message _)
            {
                if (ShooterDailyBonus.Instance.IsAvailable())
                {
                }
            }, 0.03f);
        }

        GameObjectPool.Instance.FindComponent<SpecialSaleTime>("SpecialSaleTime").Reset();
        Adunion4Unity.Instance.showFirstAdToMain();
        Debug.Log("+++ MainState.MoveNext()");
        // tmp_ad is set before ShowAds, so platform ads are shown only on the first Usurp that
        // finds the flag false; later entries skip them.
        if (!GameContext.Instance.tmp_ad)
        {
            GameContext.Instance.tmp_ad = true;
            Platform.ShowAds();
        }
        this.GuideQuest();
    }

    /// <summary>
    /// Shows the quest arrow once: it requires a high system level and tutorials_mission, then
    /// clears setting_quest so later calls do nothing until that flag is set again.
    /// </summary>
    private void GuideQuest()
    {
        if (SysInfoManager.IsSysLevelHigh && GameContext.Instance.tutorials_mission)
        {
            if (GameContext.Instance.setting_quest)
            {
                GameContext.Instance.setting_quest = false;
                UIGuider.Instance.ShowArrowDuplicate("mainmenu_01_quest01", UIGuider.ArrowDirection.TopLeft);
            }
        }
    }

    public override System.Collections.IEnumerator Suppress(Jalrinor.UI.AbsUIState state, params object[] messages)
    {
        GameObject go_ui = GameObjectPool.Instance.Find("_UI");
        WeaponAdapter[] was = go_ui.GetComponents<WeaponAdapter>();
        for (int i = 0; i < was.Length; ++i)
        {
            was[i].Reset();
        }
        GameObjectPool.Instance.Find("player").transform.localEulerAngles = Vector3.zero;
        if (SysInfoManager.IsSysLevelHigh)
        {
            if ("ShooterMain".Equals(Application.loadedLevelName))
            {
                GameObjectPool.Instance.FindComponent<CollectionCount>("CollectionCount").Reset();
            }
        }
        // Returning from STATE_NET skips the base Suppress; instead the panel is activated
        // directly and Reset restarts the sale timer. Key() is called on state, so state cannot be
        // null here.
        if (!"STATE_NET".Equals(state.Key()))
        {
            System.Collections.IEnumerator coroutine = base.Suppress(state, messages);
            while (coroutine.MoveNext())
            {
                yield return coroutine.Current;
            }
        }
        else
        {
            GameObjectPool.Instance.Find(GoName()).SetActiveRecursively(true);
            this.Reset(state, messages);
        }
        if (!(!GameContext.Instance.tutorials_upgrade || !GameContext.Instance.tutorials_mission) || !GameContext.Instance.tutorials_all)
        {
            SingletonScript<Handler>.Instance.HandleDelay(delegate(Handler.Message _)
            {
                if (ShooterDailyBonus.Instance.IsAvailable())
                {
                }
            }, 0.05f);
        }

        GameObjectPool.Instance.FindComponent<SpecialSaleTime>("SpecialSaleTime").Reset();
        this.GuideQuest();
    }

    public override void Reset(AbsUIState fromState, params object[] messages)
    {
        GameObjectPool.Instance.FindComponent<SpecialSaleTime>("SpecialSaleTime").Reset();
    }

    public override string Key()
    {
        return "STATE_MAIN";
    }

    public override string GoName()
    {
        return "mainmenu_01panel";
    }

    public override AbsUIState LastState
    {
        get
        {
            // Ignores the base's recorded state: going back from the main menu always leads to
            // STATE_QUIT.
            return SingletonScript<ShooterUIManager>.Instance.Get("STATE_QUIT");
        }
    }
}
