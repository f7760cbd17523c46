/*
 * Tests the timed and saved systems through their singletons after Game.Reset, without the menus:
 * energy and free roll timers, the daily bonus streak, achievements, daily challenges,
 * collections, AI triggers, saved progress, analytics output and context expressions. Timers are
 * driven by adding a background timer entry whose time is already past (Due) and playing one frame
 * with Game.Frames. Items that finish post themselves as events, and the tests catch them by
 * registering list Add methods with EventManager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Jalrinor.Achievements;
using Jalrinor.Cs;
using Jalrinor.Events;
using Jalrinor.Excel;
using UnityEngine;
using Xunit;

public class MetaGameTests
{
    /// <summary>
    /// Builds a timer entry for the session whose time is minutesAgo minutes in the past, so the
    /// next frame finds it overdue.
    /// </summary>
    static BgTimer.BgTimerItem Due(string session, int minutesAgo)
    {
        BgTimer.BgTimerItem item = new BgTimer.BgTimerItem();
        item.session = session;
        item.time = DateTime.UtcNow.AddMinutes(-minutesAgo);
        return item;
    }

    [Fact]
    public void Energy_IsSpentAndRefilledByTheTimer()
    {
        Game.Reset();
        EnergyManager energy = EnergyManager.Instance;
        ItemInfo info = ShooterData.Instance.GetEnergyInfo();
        // Spending 3 from a full 10 leaves 7 and starts the refill timer about ten minutes ahead.
        Assert.True(energy.CostEnergy(3));
        Assert.Equal(7, info.count);
        Assert.True(BgTimer.Instance.GetItem(EnergyManager.ENERGY).time > DateTime.UtcNow.AddMinutes(9));
        // Asking for more than is left fails and takes nothing.
        Assert.False(energy.CostEnergy(20));
        Assert.Equal(7, info.count);

        // 25 minutes late gives two points and a new ten-minute timer.
        BgTimer.Instance.Add(Due(EnergyManager.ENERGY, 25));
        Game.Frames(1);
        Assert.Equal(9, info.count);
        Assert.True(BgTimer.Instance.GetItem(EnergyManager.ENERGY).time > DateTime.UtcNow);

        // Reaching the cap drops the timer.
        BgTimer.Instance.Add(Due(EnergyManager.ENERGY, 1));
        Game.Frames(1);
        Assert.Equal(10, info.count);
        Assert.Null(BgTimer.Instance.GetItem(EnergyManager.ENERGY));

        // FillEnergy after spending 5 brings the count back to the cap of 10 and leaves no refill
        // timer.
        energy.CostEnergy(5);
        energy.FillEnergy();
        Assert.Equal(10, info.count);
        Assert.Null(BgTimer.Instance.GetItem(EnergyManager.ENERGY));
    }

    [Fact]
    public void FreeRoll_IsRenewedUntilItsLimit()
    {
        Game.Reset();
        FreeRollManager rolls = FreeRollManager.Instance;
        // One frame is played first; each due entry added after it then raises free_roll by one,
        // from 1 to 2, and the next renewal is set more than 11 hours ahead.
        Game.Frames(1);
        BgTimer.Instance.Add(Due(FreeRollManager.FREE_ROLL, 1));
        Game.Frames(1);
        Assert.Equal(2, ShooterData.Instance.GetItemInfo("free_roll").count);
        Assert.True(rolls.item.time > DateTime.UtcNow.AddHours(11));
        // The third roll reaches the limit, so the manager drops its item and the timer session.
        BgTimer.Instance.Add(Due(FreeRollManager.FREE_ROLL, 1));
        Game.Frames(1);
        Assert.Equal(3, ShooterData.Instance.GetItemInfo("free_roll").count);
        Assert.Null(rolls.item);
        Assert.Null(BgTimer.Instance.GetItem(FreeRollManager.FREE_ROLL));
    }

    /// <summary>
    /// Puts a _UI object holding a DailyRewardAdapter and its anchored button in the scene before
    /// the bonus singleton is first taken, so the bonus starts with that panel present.
    /// </summary>
    static ShooterDailyBonus DailyBonusWithPanel()
    {
        GameObject ui = new GameObject("_UI");
        GameObject btn = new GameObject("dailyreward_btn");
        btn.AddComponent<UIAnchor>();
        ui.AddComponent<DailyRewardAdapter>().btnGo = btn;
        return ShooterDailyBonus.Instance;
    }

    [Fact]
    public void DailyBonus_FollowsTheStreakAndGrantsTheDay()
    {
        Game.Reset();
        ShooterDailyBonus bonus = DailyBonusWithPanel();
        // The first start (the platform answers with this machine's time) opens day one.
        Assert.Equal(1, bonus.GetAvailableDay());
        // On the same day OnHappen reports nothing new.
        Assert.False(bonus.OnHappen(null));

        // Day 1 rewarded and a last date just over a day ago continue the streak to day 2.
        bonus.SetDailyState(0, DailyState.REWARDED);
        bonus.SetLastDateTime(DateTime.UtcNow.AddDays(-1).AddMinutes(-1));
        Assert.True(bonus.OnHappen(null));
        Assert.Equal(2, bonus.GetAvailableDay());

        // Three days away break the streak: back to day 1 with one day available.
        bonus.SetLastDateTime(DateTime.UtcNow.AddDays(-3));
        Assert.True(bonus.OnHappen(null));
        Assert.Equal(1, bonus.GetAvailableDay());
        Assert.Equal(1, bonus.GetAvailableDayCount());

        DateTime today = DateTime.UtcNow.Date;
        bonus.SetDailyState(0, DailyState.REWARDED);
        bonus.SetLastDateTime(today.AddDays(-1));
        // FromServer takes the server's time as seconds since BgTimerItem.sFromTime; with day 1
        // rewarded and the last date at the start of yesterday, it gives day 2.
        Assert.True(bonus.FromServer((long)(DateTime.UtcNow - BgTimer.BgTimerItem.sFromTime).TotalSeconds));
        Assert.Equal(2, bonus.GetAvailableDay());

        int gold = ShooterData.Instance.GetItemInfo("item01").count;
        // Day 1 pays 200 gold, and day 6 pays 5 cash, which the balloon shows as x5.
        bonus.OnReward(1);
        Assert.Equal(gold + 200, ShooterData.Instance.GetItemInfo("item01").count);
        int cash = ShooterData.Instance.GetItemInfo("item02").count;
        bonus.OnReward(6);
        Assert.Equal(cash + 5, ShooterData.Instance.GetItemInfo("item02").count);
        Assert.Equal("x5", UIBallon.Instance.text);
    }

    [Fact]
    public void DailyBonus_SevenDaysAwayFlagsNotPlayed()
    {
        Game.Reset();
        ShooterDailyBonus bonus = DailyBonusWithPanel();
        // Eight days away set st_notplay_7 to 1.
        bonus.SetLastDateTime(DateTime.UtcNow.AddDays(-8));
        bonus.OnHappen(null);
        Assert.Equal(1, GameContext.Instance.st_notplay_7);
        // The seventh day in a row is flagged as such.
        for (int i = 0; i < 6; i++)
        {
            bonus.SetDailyState(i, DailyState.REWARDED);
        }
        // With days 1 to 6 rewarded and the last date a day ago, the available day is the seventh.
        bonus.SetLastDateTime(DateTime.UtcNow.AddDays(-1));
        bonus.OnHappen(null);
        Assert.Equal(1, GameContext.Instance.st_continuously_7);
        Assert.Equal(7, bonus.GetAvailableDay());
    }

    [Fact]
    public void Achievement_FiresOnceAtItsGoalAndRewards()
    {
        Game.Reset();
        List<AchievementInfo> fired = new List<AchievementInfo>();
        // Every achievement event posted during the test lands in fired.
        EventManager.Instance.Register<AchievementInfo>(fired.Add);
        GameContext.Instance.st_enemy_killed_total = 9;
        Assert.Empty(fired);
        // Going from 9 to 10 fires Rookie; setting 11 through SetKv fires nothing more, so the
        // event comes once, when the goal is reached.
        GameContext.Instance.st_enemy_killed_total++;
        GameContext.Instance.SetKv("st_enemy_killed_total", 11);
        AchievementInfo rookie = Assert.Single(fired);
        Assert.Equal("ach_kill_10", rookie.id);
        Assert.True(rookie.IsDone());
        Assert.True(rookie.IsAwailable());
        int gold = ShooterData.Instance.GetItemInfo("item01").count;
        // Reward pays Rookie's 300 gold and makes it unavailable to claim again.
        rookie.Reward();
        Assert.False(rookie.IsAwailable());
        Assert.Equal(gold + 300, ShooterData.Instance.GetItemInfo("item01").count);
    }

    [Fact]
    public void DailyChallenges_CountRelativeAbsoluteAndMaximum()
    {
        Game.Reset();
        GameContext context = GameContext.Instance;
        DailyChallengeInfo kill = ShooterData.Instance.GetDataItem<DailyChallengeInfo>("dc_kill");
        DailyChallengeInfo missions = ShooterData.Instance.GetDataItem<DailyChallengeInfo>("dc_missions");
        DailyChallengeInfo combo = ShooterData.Instance.GetDataItem<DailyChallengeInfo>("dc_combo");
        List<DailyChallengeInfo> done = new List<DailyChallengeInfo>();
        EventManager.Instance.Register<DailyChallengeInfo>(done.Add);

        context.st_enemy_killed_total = 15;
        // Reset takes the current 15 kills as the base for this relative challenge, so 25 shows
        // 10/20, and 35, 20 over the base, meets the goal and posts the challenge once.
        kill.Reset();
        context.st_enemy_killed_total = 25;
        Assert.Equal("10/20", kill.GetProgressStr());
        Assert.False(kill.isDone);
        context.st_enemy_killed_total = 35;
        Assert.True(kill.isDone);
        Assert.Same(kill, Assert.Single(done));
        // An unknown target type counts as relative.
        kill.target_type = "";
        context.st_enemy_killed_total = 40;
        // With the type cleared the base of 15 still holds: 40 - 15 = 25, shown as 25/20.
        Assert.Equal("25/20", kill.GetProgressStr());

        // The missions challenge counts the stat as it stands, so a count of 5 completes it
        // without any base.
        context.st_mission_complete = 5;
        Assert.True(missions.isDone);

        // The combo challenge keeps the highest value seen, so 6 then 3 leaves 6, and 6 over a
        // goal of 8 is 0.75.
        context.st_combo_count_max = 6;
        context.st_combo_count_max = 3;
        Assert.Equal(6, combo.current_value);
        Assert.Equal(0.75f, combo.GetProgress());

        int gold = ShooterData.Instance.GetItemInfo("item01").count;
        // Reward pays 200 gold, marks the challenge rewarded and counts one claimed challenge.
        kill.Reward();
        Assert.True(kill.is_rewarded);
        Assert.Equal(gold + 200, ShooterData.Instance.GetItemInfo("item01").count);
        Assert.Equal(1, context.st_challeng_count);
    }

    [Fact]
    public void Collection_NeedsAllFourItems()
    {
        Game.Reset();
        CollectionInfo collection = ShooterData.Instance.GetDataItem<CollectionInfo>("col_war");
        int[] counts = { 3, 2, 1, 1 };
        for (int i = 0; i < 4; i++)
        {
            // Counts 3, 2, 1 and 1 go to collection_01 to 04, and the collection stays unavailable
            // until one more collection_04 is added.
            ShooterData.Instance.UpdateItemInfo("Mission", "collection_0" + (i + 1), counts[i], false, false);
        }
        Assert.False(collection.IsAvailable());
        ShooterData.Instance.UpdateItemInfo("Mission", "collection_04", 1, false, false);
        Assert.True(collection.IsAvailable());
    }

    [Fact]
    public void AIInfo_TriggersFollowTheScriptAndGenFiresOnce()
    {
        Game.Reset();
        AIInfo info = ShooterData.Instance.GetDataItem<AIInfo>("ai_1_2");
        // Right after CalcAI, at generate time 0, no trigger is due.
        info.CalcAI();
        Assert.Null(info.NextTrigger());
        info.generateTime = 5f;
        // At 5 s the patrol trigger is next.
        AIInfo.AbsAITrigger patrol = info.NextTrigger();
        Assert.Equal(AIInfo.ACTION_PATROL, patrol.actionName);
        patrol.triggered = true;
        // With patrol marked done and a warning at 3 s, all triggers count as fired; at 3.5 s the
        // grenade trigger is due, so it falls due between those two warning times.
        info.isWarned = true;
        info.warningTime = 3f;
        Assert.True(info.IsAllTriggered());
        info.warningTime = 3.5f;
        Assert.Equal(AIInfo.ACTION_GRENADE, info.NextTrigger().actionName);

        // A named event has no trigger here; the timed one beside it still comes.
        AIInfo named = new AIInfo();
        named.ai_event = "death,5";
        named.ai_action = "mp_1,Patrol";
        named.CalcAI();
        // The death event adds no trigger, so everything already counts as fired.
        Assert.True(named.IsAllTriggered());
        named.generateTime = 5f;
        Assert.Equal(AIInfo.ACTION_PATROL, named.NextTrigger().actionName);

        int generated = 0;
        info.CalcGen();
        // The generate callback must not fire when listening starts and must fire once as
        // og_enemy_killed goes to 1 and then 2; listening is stopped before the test ends.
        info.StartListeningGen(ai => generated++);
        Assert.Equal(0, generated);
        GameContext.Instance.SetKv("og_enemy_killed", 1);
        GameContext.Instance.SetKv("og_enemy_killed", 2);
        Assert.Equal(1, generated);
        info.StopListeningGen();
    }

    [Fact]
    public void Progress_SurvivesARestartAndShippedColumnsAreRetaken()
    {
        string dir = Game.Reset();
        // Gold is spent, an achievement rewarded, the energy cap raised and saved, a lasting stat
        // and a per-round counter set, all before the reload.
        ShooterData.Instance.UpdateItemInfo("Use", "item01", -100, true, true);
        ShooterData.Instance.GetDataItem<AchievementInfo>("ach_combo_5").Reward();
        ShooterData.Instance.GetEnergyInfo().count_limit = 99;
        ShooterData.Instance.Update(ShooterData.Instance.GetEnergyInfo());
        GameContext.Instance.st_mission_max = 4;
        GameContext.Instance.og_shot_count = 7;

        // After reloading from the same folder, the spent gold, the rewarded achievement and
        // st_mission_max remain; the energy cap is back to 10, og_shot_count is back to 0 and
        // player_level reads 1.
        Game.Reset(dir);
        Assert.Equal(1100, ShooterData.Instance.GetItemInfo("item01").count);
        Assert.True(ShooterData.Instance.GetDataItem<AchievementInfo>("ach_combo_5").isRewarded);
        Assert.Equal(10, ShooterData.Instance.GetEnergyInfo().count_limit);
        Assert.Equal(4, GameContext.Instance.st_mission_max);
        Assert.Equal(0, GameContext.Instance.og_shot_count);
        Assert.Equal(1, GameContext.Instance.player_level);
    }

    [Fact]
    public void Analytics_OnlyTheDailyBonusLogs()
    {
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        // Console output is captured, and the finally puts the old writer back so later tests
        // still print to the console.
        Console.SetOut(output);
        try
        {
            FlurryLogger.Instance.Achievement_Complete(1, "Rookie");
            FlurryLogger.Instance.DailyBonus_Open(3);
        }
        finally
        {
            Console.SetOut(console);
        }
        // Only the daily bonus call writes a line; the achievement call writes nothing.
        Assert.Equal("+++ Daily_Day is::3", output.ToString().Trim());
    }

    [Fact]
    public void Expression_ComparesContextKeys()
    {
        Game.Reset();
        GameContext.Instance.SetKv("og_cart", 3);
        GameContext.Instance.SetKv("tmp_event_trigger", "Target");
        Assert.True(Eval("og_cart >= 3 && tmp_event_trigger == 'Target'"));
        Assert.False(Eval("og_cart > 3 || !(og_cart == 3)"));
        // og_win, never set here, compares as 0, and og_cart of 3 makes the right side true
        // through 3 != 4.
        Assert.True(Eval("og_win == 0 && (og_cart < 2 || og_cart != 4)"));
        // A bare key that was never set evaluates to false.
        Assert.False(Eval("carrier_gen"));
    }

    /// <summary>
    /// Parses the expression, then evaluates it against the current GameContext values.
    /// </summary>
    static bool Eval(string expression)
    {
        GameContextBoolCsExpression exp = GameContextBoolCsExpression.Get(expression);
        exp.Parse();
        return exp.Evaluate();
    }
}
