/*
 * Shows the end-of-mission reward screen. It reads the pending experience and money from the
 * shared GameContext, halves them when the mission was not won, and scales them by the game's
 * experience and cash multipliers. The experience is committed to the context at once and the
 * money on a background thread. The rest runs as a chain of delayed callbacks: up to three star
 * reveals 0.4 s apart, then the reward counters and experience bar, then a background level
 * calculation. That calculation either raises the level and moves to the level-up state or
 * re-enables the result buttons at once, and the buttons stay disabled until the chain ends.
 */
using UnityEngine;
using System.Collections;
using Jalrinor;
using Jalrinor.Cs;
using Jalrinor.Tasks;

/// <summary>
/// OnProccess does nothing here; LevelUp submits this task only from the branch where the level did
/// not change.
/// </summary>
public class RateCheckTask : AbsShooterNormalTask
{
    public override void OnProccess()
    {
    }
}

public class LevelUp : AbsShooterCoroutineTask
{
    /// <summary>
    /// These four strings are the names passed to NGUIRes and GameObjectPool to find the level
    /// label, the level progress sprite, the experience label and the money label.
    /// </summary>
    public string levelGo;
    public string levelProgressGo;
    public string expGo;
    public string moneyGo;

    /// <summary>
    /// When false, the star reveal is skipped, delayTime stays 0, and the reward counters start
    /// after 1 s.
    /// </summary>
    public bool showStar = false;

    public LevelUp(string levelGo, string levelProgressGo, string expGo, string moneyGo, bool showStar)
    {
        this.levelGo = levelGo;
        this.levelProgressGo = levelProgressGo;
        this.expGo = expGo;
        this.moneyGo = moneyGo;
        this.showStar = showStar;
    }

    public override System.Collections.IEnumerator OnProccess()
    {
        int player_exp_orig = Singleton<GameContext>.Instance.player_exp;
		// A lost mission pays half, and the integer division rounds down, so 15 pending exp
		// becomes 7.
		int player_exp_tmp_orig = Singleton<GameContext>.Instance.og_win ? Singleton<GameContext>.Instance.player_exp_tmp : Singleton<GameContext>.Instance.player_exp_tmp / 2;
		int player_money_tmp_orig = Singleton<GameContext>.Instance.og_win ? Singleton<GameContext>.Instance.player_money_tmp : Singleton<GameContext>.Instance.player_money_tmp / 2;
		// The bonus is the part of the reward above a multiplier of 1. For example, base 100 with
		// tmp_game_exp 1.5 gives an extra 50. A multiplier of 1 or less gives 0 or a negative
		// value, and then the green suffix is left out of the label string.
		int extra_exp = (int)(player_exp_tmp_orig * (Singleton<GameContext>.Instance.tmp_game_exp - 1));
		int extra_money = (int)(player_money_tmp_orig * (Singleton<GameContext>.Instance.tmp_game_cash - 1));

        NGUIRes.SetText(levelGo, "lv." + Singleton<GameContext>.Instance.player_level);
        // The bar shows the experience position within the current level band before the award,
        // because the award is added further down. For example, exp 150 with steps 100 and 200
        // gives 0.5.
        NGUIRes.SetProgress(levelProgressGo, (Singleton<GameContext>.Instance.player_exp - ShooterData.Instance.currentExpStep) * 1.0f / (ShooterData.Instance.nextExpStep - ShooterData.Instance.currentExpStep));
		string expStr = "+" + player_exp_tmp_orig + (extra_exp > 0 ? (" [00ff00]+ " + extra_exp + "[-]") : string.Empty);
        string moneyStr = "+" + player_money_tmp_orig + (extra_money > 0 ? (" [00ff00]+ " + extra_money + "[-]") : string.Empty);
        // The labels are blanked so that they stay empty until the counter animation fills them.
        NGUIRes.SetText(expGo, string.Empty);
        NGUIRes.SetText(moneyGo, string.Empty);

        // The total awarded is the base times the multiplier, truncated, so base 100 at 1.5 gives
        // 150, matching the 100 + 50 shown in the label.
        int player_exp_tmp = (int)(player_exp_tmp_orig * Singleton<GameContext>.Instance.tmp_game_exp);
        int player_money_tmp = (int)(player_money_tmp_orig * Singleton<GameContext>.Instance.tmp_game_cash);
        // Experience enters the context before any animation runs; player_exp_orig keeps the
        // pre-award value as the bar's starting point.
        Singleton<GameContext>.Instance.player_exp += player_exp_tmp;
        SingletonScript<ThreadHandler>.Instance.Run(() =>
        {
            ShooterData.Instance.UpdateItemInfo("Mission", "item01", player_money_tmp, false, true); 
        });
        
        // All three stars and six buttons are hidden first. The buttons come back only at the end
        // of the level check, in either branch.
        GameObjectPool.Instance.FindComponent<UISprite>("win_01_star01").enabled = false;
        GameObjectPool.Instance.FindComponent<UISprite>("win_01_star02").enabled = false;
        GameObjectPool.Instance.FindComponent<UISprite>("win_01_star03").enabled = false;
        GameObjectPool.Instance.FindComponent<UIWidget>("win_01_btn01").enabled = false;
        GameObjectPool.Instance.FindComponent<UIWidget>("win_01_btn11").enabled = false;
        GameObjectPool.Instance.FindComponent<UIWidget>("win_01_btn02").enabled = false;
        GameObjectPool.Instance.FindComponent<UIWidget>("win_01_btn12").enabled = false;
        GameObjectPool.Instance.FindComponent<UIWidget>("win_01_btn03").enabled = false;
        GameObjectPool.Instance.FindComponent<UIWidget>("win_01_btn13").enabled = false;
        
			// star efx
			float delayTime = 0;
			// The star checks index taskInfos 0, 1 and 2, so when showStar is true the mission
			// needs at least three task entries.
			PlayingSceneParam param = ShooterSceneParam.GetSceneParam<PlayingSceneParam>("ShooterPlaying");
            if (showStar)
            {
                // Each finished star adds 0.4 s, and HandleDelay receives the value at the time of
                // the call. With all three finished, star 1 shows at once, star 2 at 0.8 s and
                // star 3 at 1.2 s, and the counters start at 2.2 s.
                if(param.missionInfo.taskInfos[0].IsFinished())
                {
                    GameObjectPool.Instance.FindComponent<UISprite>("win_01_star01").enabled = true;
                    var springWidget = GameObjectPool.Instance.FindComponent<TweenScale>("win_01_star01");
                    var springAlpha = GameObjectPool.Instance.FindComponent<TweenAlpha>("win_01_star01");
                    springWidget.ResetToBeginning();
                    springWidget.enabled = true;
                    springAlpha.ResetToBeginning();
                    springAlpha.enabled = true;
                    ShooterSoundManager.Instance.PlayEffect("fx_levelup1", false);
                    delayTime += 0.4f;
                    TaskManager.Instance.Submit(new UIParticleTask(springWidget.GetComponent<UIAnchor>(), "UIHalo103Loader", 1f));
                }
                if (param.missionInfo.taskInfos[1].IsFinished())
                {
                    delayTime += 0.4f;
                    SingletonScript<Handler>.Instance.HandleDelay(delegate(Handler.Message _)
                    {
                        GameObjectPool.Instance.FindComponent<UISprite>("win_01_star02").enabled = true;
                        var springWidget = GameObjectPool.Instance.FindComponent<TweenScale>("win_01_star02");
                        var springAlpha = GameObjectPool.Instance.FindComponent<TweenAlpha>("win_01_star02");
                        springWidget.ResetToBeginning();
                        springWidget.enabled = true;
                        springAlpha.ResetToBeginning();
                        springAlpha.enabled = true;
                        ShooterSoundManager.Instance.PlayEffect("fx_levelup1", true);
                        TaskManager.Instance.Submit(new UIParticleTask(springWidget.GetComponent<UIAnchor>(), "UIHalo103Loader", 1f));
                    }, delayTime);
                }
                if (param.missionInfo.taskInfos[2].IsFinished())
                {
                    delayTime += 0.4f;
                    SingletonScript<Handler>.Instance.HandleDelay(delegate(Handler.Message _)
                    {
                        GameObjectPool.Instance.FindComponent<UISprite>("win_01_star03").enabled = true;
                        var springWidget = GameObjectPool.Instance.FindComponent<TweenScale>("win_01_star03");
                        var springAlpha = GameObjectPool.Instance.FindComponent<TweenAlpha>("win_01_star03");
                        springWidget.ResetToBeginning();
                        springWidget.enabled = true;
                        springAlpha.ResetToBeginning();
                        springAlpha.enabled = true;
                        ShooterSoundManager.Instance.PlayEffect("fx_levelup1", true);
                        TaskManager.Instance.Submit(new UIParticleTask(springWidget.GetComponent<UIAnchor>(), "UIHalo103Loader", 1f));
                    }, delayTime);
                }
            }
			// exp & money add anim
			SingletonScript<Handler>.Instance.HandleDelay(delegate(Handler.Message _)
			{
				// The counters run from 0 to the awarded totals, using the prepared strings, so
				// the bonus appears in green markup.
				TaskManager.Instance.Submit(new UILabelRandomTask(GameObjectPool.Instance.FindComponent<UILabel>(expGo), 0, player_exp_tmp, expStr, "+{0}", 1));	// exp
				TaskManager.Instance.Submit(new UILabelRandomTask(GameObjectPool.Instance.FindComponent<UILabel>(moneyGo), 0, player_money_tmp, moneyStr, "+{0}", 1));	// money
				// The bar animates over 0.5 s from the pre-award fraction to the post-award
				// fraction. It can pass 1 when the award crosses nextExpStep: exp 150 plus 80 with
				// steps 100 and 200 goes from 0.5 to 1.3.
				TaskManager.Instance.Submit(new UISpriteProgressTask(GameObjectPool.Instance.FindComponent<UISprite>(levelProgressGo),
					(player_exp_orig - ShooterData.Instance.currentExpStep) * 1.0f / (ShooterData.Instance.nextExpStep - ShooterData.Instance.currentExpStep),
					(player_exp_orig + player_exp_tmp - ShooterData.Instance.currentExpStep) * 1.0f / (ShooterData.Instance.nextExpStep - ShooterData.Instance.currentExpStep), 0.5f)
				); // exp bar

				// level flag check
				int levelOld = Singleton<GameContext>.Instance.player_level;
				// This value already includes the award added earlier, and it is what the level
				// calculation receives.
				int player_exp = Singleton<GameContext>.Instance.player_exp;
				Jalrinor.Excel.Levelup levelup = null;

				// level up anim
				GameObjectPool.Instance.Find("black").SetActiveRecursively(true);
                // The black overlay is activated at almost zero alpha, and both branches below
                // deactivate it again.
                GameObjectPool.Instance.FindComponent<UISprite>("black").alpha = 0.01f;
                // CalcPlayerInfo runs on a background thread and fills levelup through the
                // captured variable. Its return value arrives in the second lambda as levelNew.
                SingletonScript<ThreadHandler>.Instance.Run(() => 
				{
					return ShooterData.Instance.CalcPlayerInfo(player_exp, out levelup);										
				},
				(levelNew) => 
				{
					// A result below 1 leaves the context's level and hp unchanged and is treated
					// as level 1 only for the comparison below.
					if (levelNew >= 1)
					{
						Singleton<GameContext>.Instance.player_level = levelNew;
						Singleton<GameContext>.Instance.player_hp = levelup.hp;
					}
					else
					{
						levelNew = 1;
					}


					// On a level gain, the level label changes at once. After 0.5 s the bar
					// restarts from 0 and fills to the fraction computed from the context
					// experience and the ShooterData steps read at that moment.
					if (levelOld < levelNew)
					{
                        SingletonScript<Handler>.Instance.HandleDelay(delegate(Handler.Message _1)
                        {
                            TaskManager.Instance.Submit(new UISpriteProgressTask(
                                        GameObjectPool.Instance.FindComponent<UISprite>(levelProgressGo), 
                                        0,
                                        (Singleton<GameContext>.Instance.player_exp - ShooterData.Instance.currentExpStep) * 1.0f / (ShooterData.Instance.nextExpStep - ShooterData.Instance.currentExpStep),
                                        0.5f
                                    ));
                        }, 0.5f);
                        NGUIRes.SetText(levelGo, "lv." + levelNew);
						

						// One second later the overlay is removed, the UI moves to STATE_LEVELUP
						// and the buttons are restored; the inner check repeats the outer one, so
						// it holds here.
						SingletonScript<Handler>.Instance.HandleDelay(delegate(Handler.Message messages)
						{
							GameObjectPool.Instance.Find("black").SetActiveRecursively(false);
							if (levelOld < levelNew)
							{
                                ShooterUIManager.Instance.Next("STATE_LEVELUP");
							}

                            GameObjectPool.Instance.FindComponent<UIWidget>("win_01_btn01").enabled = true;
                            GameObjectPool.Instance.FindComponent<UIWidget>("win_01_btn11").enabled = true;
                            GameObjectPool.Instance.FindComponent<UIWidget>("win_01_btn02").enabled = true;
                            GameObjectPool.Instance.FindComponent<UIWidget>("win_01_btn12").enabled = true;
                            GameObjectPool.Instance.FindComponent<UIWidget>("win_01_btn03").enabled = true;
                            GameObjectPool.Instance.FindComponent<UIWidget>("win_01_btn13").enabled = true;
						}, 1);
                    }
                    else
					{
						// Without a level change, the overlay is removed immediately,
						// RateCheckTask is queued and the buttons are restored with no extra
						// delay.
						GameObjectPool.Instance.Find("black").SetActiveRecursively(false);
                        TaskManager.Instance.Submit(new RateCheckTask());
                        GameObjectPool.Instance.FindComponent<UIWidget>("win_01_btn01").enabled = true;
                        GameObjectPool.Instance.FindComponent<UIWidget>("win_01_btn11").enabled = true;
                        GameObjectPool.Instance.FindComponent<UIWidget>("win_01_btn02").enabled = true;
                        GameObjectPool.Instance.FindComponent<UIWidget>("win_01_btn12").enabled = true;
                        GameObjectPool.Instance.FindComponent<UIWidget>("win_01_btn03").enabled = true;
                        GameObjectPool.Instance.FindComponent<UIWidget>("win_01_btn13").enabled = true;
					}

					// The money award is logged in both branches, after the background level
					// calculation returns.
					Singleton<FlurryLogger>.Instance.Bucks_Out("Mission", player_money_tmp);
				});
			}, delayTime + 1f);

        // The coroutine yields once and ends; the rest of the sequence lives in the delayed
        // callbacks scheduled above.
        yield return null;
    }
}
