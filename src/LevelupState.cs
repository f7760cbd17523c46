/*
 * Runs the level-up dialog. On entry it shows the panel, hides the video icon, credits the
 * level-up reward item, and fills in the level, the reward icon and the reward count. It then
 * schedules timed steps through Handler.HandleDelay: a title tween at 0.1s, a halo and a sound at
 * 0.75s, a second sound at 1.5s, and at 1.70s the stat comparison, the button and a second halo.
 * Usurped and Suppressed both hide the panel, and only Suppressed shows the video icon again.
 */
using UnityEngine;

public class LevelupState : AbsShooterDialogCoroutineUIState
{
    public override bool IsShowFeatureView()
    {
        return true;
    }

    public override System.Collections.IEnumerator Usurp(Jalrinor.UI.AbsUIState state, params object[] messages)
    {
        GameObjectPool.Instance.Find ("levelup_01panel").SetActiveRecursively (true);
        Adunion4Unity.Instance.HiddenVideoIcon ();
        Debug.Log ("+++ IteratorD2");
        var levelupAdapter = GameObjectPool.Instance.FindComponent<LevelupAdapter> ("_UI");
        var levelup = ShooterData.Instance.GetLevelup ();
        var item = ShooterData.Instance.GetItemInfo (levelup.type);
        // The reward is credited as soon as the dialog opens, before any of the delayed visuals
        // run.
        ShooterData.Instance.UpdateItemInfo ("Mission", item, levelup.count, true, true);

        NGUIRes.SetText (levelupAdapter.level, "Level " + Jalrinor.Cs.Singleton<GameContext>.Instance.player_level);
        NGUIRes.SetIcon (levelupAdapter.rewardIcon, item.icon, true);
        NGUIRes.SetText (levelupAdapter.rewardCount, "+ " + levelup.count);
        // The money widget starts hidden and is switched back on by the 1.70s step, so it appears
        // with its halo.
        GameObjectPool.Instance.FindComponent<UIWidget> ("levelup_01_money01").enabled = false;

        // Each delay is counted from this call, not from the previous step. The two 0.75s
        // callbacks fire together, and so do the two 1.70s callbacks.
        Jalrinor.Cs.SingletonScript<Handler>.Instance.HandleDelay (_ => {
            var scale = GameObjectPool.Instance.FindComponent<TweenScale> ("levelup_01_levelup01");
            var alpha = GameObjectPool.Instance.FindComponent<TweenAlpha> ("levelup_01_levelup01");
            // Resetting before enabling makes the tweens replay from their start each time the
            // dialog opens.
            scale.ResetToBeginning ();
            scale.enabled = true;
            alpha.ResetToBeginning ();
            alpha.enabled = true;
        }, 0.1f);

        Jalrinor.Cs.SingletonScript<Handler>.Instance.HandleDelay (_ => {
            Jalrinor.Cs.SingletonScript<ShooterGameTricker>.Instance.timeScale = 1;
            Jalrinor.Cs.Singleton<Jalrinor.Tasks.TaskManager>.Instance.Submit (new UIParticleTask ("levelup_01_levelup01", "UIHalo101Loader", 1f));
        }, 0.75f);

        Jalrinor.Cs.SingletonScript<Handler>.Instance.HandleDelay (_ => {
            GameObjectPool.Instance.FindComponent<UIWidget> ("levelup_01_money01").enabled = true;
            GameObjectPool.Instance.FindComponent<UIWidget> ("levelup_01_txt03").enabled = true;
            GameObjectPool.Instance.FindComponent<UIWidget> ("levelup_01_txt102").enabled = true;

            // The level-up data is read again when the callback fires, not taken from the values
            // captured at entry.
            var levelup1 = ShooterData.Instance.GetLevelup ();
            var levelup2 = ShooterData.Instance.GetLastLevelup ();

            // With a last HP of 100 and a current HP of 120 this gives "HP: 100 ->
            // [00ff00]120[-]", which NGUI renders with 120 in green.
            GameObjectPool.Instance.FindComponent<UILabel> ("levelup_01_txt103").text = string.Format ("HP: {0} -> [00ff00]{1}[-]", levelup2.hp, levelup1.hp);
            GameObjectPool.Instance.FindComponent<UILabel> ("levelup_01_txt104").text = string.Format ("Energy: {0} -> [00ff00]{1}[-]", levelup2.energy, levelup1.energy);
            GameObjectPool.Instance.FindComponent<UIWidget> ("levelup_01_txt103").enabled = true;
            GameObjectPool.Instance.FindComponent<UIWidget> ("levelup_01_txt104").enabled = true;

            GameObjectPool.Instance.FindComponent<UIWidget> ("levelup_01_btn01").enabled = true;
            GameObjectPool.Instance.FindComponent<UIWidget> ("levelup_01_txt105").enabled = true;
        }, 1.70f);

        Jalrinor.Cs.SingletonScript<Handler>.Instance.HandleDelay (_ => {
            Jalrinor.Cs.SingletonScript<ShooterSoundManager>.Instance.PlayEffect ("fx_levelup", false);
        }, 0.75f);

        Jalrinor.Cs.SingletonScript<Handler>.Instance.HandleDelay (_ => {
            Jalrinor.Cs.SingletonScript<ShooterSoundManager>.Instance.PlayEffect ("fx_levelup1", false);
        }, 1.5f);
    
        Jalrinor.Cs.SingletonScript<Handler>.Instance.HandleDelay (_ => {
            Jalrinor.Cs.SingletonScript<ShooterGameTricker>.Instance.timeScale = 1;
            Jalrinor.Cs.Singleton<Jalrinor.Tasks.TaskManager>.Instance.Submit (new UIParticleTask ("levelup_01_money01", "UIHalo103Loader", 1f));
        }, 1.70f);

        // The coroutine yields only once. Nothing cancels the scheduled callbacks, so they still
        // fire if the state is left early.
        yield return null;
    }

    public override System.Collections.IEnumerator Usurped(Jalrinor.UI.AbsUIState state, params object[] messages)
    {
        GameObjectPool.Instance.Find ("levelup_01panel").SetActiveRecursively (false);
        Debug.Log ("+++ IteratorD3");
        yield return null;
    }

    public override string Key()
    {
        return "STATE_LEVELUP";
    }

    public override string GoName()
    {
        return "levelup_01panel";
    }

    /// <summary>
    /// The getter always returns true and ignores the value that the setter passes to the base.
    /// </summary>
    public override bool IsAvailable
    {
        get
        {
            return true;
        }
        set
        {
            base.IsAvailable = value;
        }
    }

    /// <summary>
    /// Unlike Usurped, this path restores the video icon that Usurp hid.
    /// </summary>
    public override System.Collections.IEnumerator Suppressed(Jalrinor.UI.AbsUIState state, params object[] messages)
    {
        GameObjectPool.Instance.Find ("levelup_01panel").SetActiveRecursively (false);
        Adunion4Unity.Instance.ShowVideoIcon ();
        Debug.Log ("+++ IteratorD4");
        yield return null;
    }
}
