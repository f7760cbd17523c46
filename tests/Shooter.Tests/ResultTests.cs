/*
 * Drives whole result screens through the test game host. Each test starts a mission or a duel
 * through a helper, forces the end state with ShooterUIManager.Next, then advances the simulated
 * clock with Host.Player.Run before it reads labels, sprites, saved preferences and item counts.
 * Taps and Back presses move between screens, so the checks on Game.State fix the order in which
 * states follow one another. All tests read the shared singletons GameContext, ShooterData and
 * GameObjectPool, so each one begins by starting the game anew.
 */
using com.veltevia.gameserver.shooter;
using Jalrinor.Excel;
using UnityEngine;
using Xunit;

public class ResultTests
{
    /// <summary>
    /// Resets the game and starts the mission, then fails at once unless play has begun, so later
    /// checks never run against a leftover state.
    /// </summary>
    static PlayingSceneParam StartPlaying(string missionId)
    {
        Game.Reset();
        PlayingSceneParam param = MissionTests.Play(missionId, 0.5f);
        Assert.Equal("STATE_PLAYING", Game.State);
        return param;
    }

    [Fact]
    public void Win_ShowsStarsAndDropsUnlocksTheNextMissionAndLevelsUp()
    {
        PlayingSceneParam param = StartPlaying("m1_1");
        GameContext context = GameContext.Instance;
        // Sets the run's inputs before the win: 80% health left, 150 pending experience, 100
        // pending money and the first item marked dropped, which the third card then shows as the
        // dog tag icon.
        context.og_hp_left = 0.8f;
        context.player_exp_tmp = 150;
        context.player_money_tmp = 100;
        param.missionInfo.item1droped = true;
        ShooterUIManager.Instance.Next("STATE_WIN");
        // 0.2 s is enough for the panel, stars and unlocks; the gain labels and the level-up are
        // checked only after the longer run below.
        Host.Player.Run(0.2f);
        Assert.Contains("win_01panel", Host.Player.ShownPanels());
        Assert.Equal("Complete the mission", Game.Text("win_01_txt01"));
        Assert.True(GameObjectPool.Instance.FindComponent<UISprite>("win_01_star01").enabled);
        Assert.False(GameObjectPool.Instance.FindComponent<UISprite>("win_01_star02").enabled);
        Assert.Equal("icon_dogtag", GameObjectPool.Instance.FindComponent<UISprite>("win_01_card03").spriteName);
        Assert.Equal(2, param.missionInfo.star);
        Assert.True(param.missionInfo.isTried);
        Assert.False(ShooterData.Instance.GetDataItem<MissionInfo>("m1_2").is_locked);
        Assert.True(context.GetKvPref<bool>("m1_1_win_first"));
        // Experience is credited at once, with 150 in player_exp before any gain label is read.
        Assert.Equal(150, context.player_exp);

        // After 5 s the gains show and 150 experience reaches level 2, so the level-up dialog
        // takes over; its HP line shows old and new values with the new one in green markup, and
        // item01 ends 300 above the 1000 that the duel tests start from.
        Host.Player.Run(5f);
        Assert.Equal("+150", Game.Text("win_01_nub01"));
        Assert.Equal("+100", Game.Text("win_01_nub02"));
        Assert.Equal(2, context.player_level);
        Assert.Equal("STATE_LEVELUP", Game.State);
        Assert.Equal(1300, ShooterData.Instance.GetItemInfo("item01").count);
        Assert.Equal("HP: 100 -> [00ff00]120[-]", Game.Text("levelup_01_txt103"));
        Assert.True(GameObjectPool.Instance.FindComponent<UIWidget>("win_01_btn01").enabled);

        // Closing the dialog shows the win screen as it was: nothing is paid again.
        Game.Tap("levelup_01_btn01");
        Assert.Equal("STATE_WIN", Game.State);
        Assert.Equal(150, context.player_exp);
        Assert.Equal(1300, ShooterData.Instance.GetItemInfo("item01").count);
        // The menu opens on the chapter screen, which goes back to the main menu.
        Game.Tap("win_01_btn01");
        Assert.Equal("STATE_LEVEL", Game.State);
        Game.Tap("level_01_btn01");
        Assert.Equal("STATE_MAIN", Game.State);

        // Saved: the next mission stays open and this one tried after a restart.
        Game.Reset(System.Environment.GetEnvironmentVariable(ShooterData.DATA_DIR));
        Assert.False(ShooterData.Instance.GetDataItem<MissionInfo>("m1_2").is_locked);
        Assert.True(ShooterData.Instance.GetDataItem<MissionInfo>("m1_1").isTried);
        Assert.Equal(2, ShooterData.Instance.GetMissionStarCount());
    }

    [Fact]
    public void Win_ANewChapterOpensOnlyAtItsStarLimit()
    {
        PlayingSceneParam param = StartPlaying("m1_3");
        // A first win with the default context gives one star in total, below the chapter 2 limit,
        // so m2_1 stays locked.
        ShooterUIManager.Instance.Next("STATE_WIN");
        Host.Player.Run(0.2f);
        Assert.Equal(1, ShooterData.Instance.GetMissionStarCount());
        Assert.True(ShooterData.Instance.GetDataItem<MissionInfo>("m2_1").is_locked);
        // Winning again with a head shot and full health raises the total to 3, which opens m2_1,
        // so the limit lies above 1 and at most at 3.
        GameContext.Instance.SetKv("og_head_shot", 1);
        GameContext.Instance.og_hp_left = 1f;
        ShooterUIManager.Instance.Next("STATE_WIN");
        Host.Player.Run(0.2f);
        Assert.Equal(3, ShooterData.Instance.GetMissionStarCount());
        Assert.False(ShooterData.Instance.GetDataItem<MissionInfo>("m2_1").is_locked);
    }

    [Fact]
    public void Lose_ShowsObjectivesWithoutStarsAndHalvesTheGains()
    {
        StartPlaying("m1_1");
        GameContext context = GameContext.Instance;
        context.player_exp_tmp = 150;
        context.player_money_tmp = 100;
        // A tmp_game_exp of 2 adds a bonus to the halved experience: 150 halves to 75, a green
        // bonus of 75 follows, and player_exp ends at 75 + 75 = 150.
        context.tmp_game_exp = 2f;
        ShooterUIManager.Instance.Next("STATE_LOSE");
        Host.Player.Run(3f);
        Assert.Contains("lose_01panel", Host.Player.ShownPanels());
        Assert.Equal("Sharpshooter", Game.Text("lose_01_txt02"));
        // On a loss the objective texts still show but the star sprites stay off, and tmp_failed
        // goes from 0 to 1.
        Assert.False(GameObjectPool.Instance.FindComponent<UISprite>("lose_01_star01").enabled);
        Assert.Equal(1, context.tmp_failed);
        Assert.Equal(150, context.player_exp);
        Assert.Equal("+75 [00ff00]+ 75[-]", Game.Text("lose_01_nub01"));
        // item01 ends 250 above the 1000 that the duel tests start from.
        Assert.Equal(1250, ShooterData.Instance.GetItemInfo("item01").count);
        // A binder with no objective leaves the labels as they are.
        new UITaskInfoBinder("lose_01_txt02", null, "lose_01_star02", null).OnProccess();
        Assert.Equal("Sharpshooter", Game.Text("lose_01_txt02"));
    }

    /// <summary>A duel started from the PvP screen against the first opponent offered.</summary>
    static PlayingSceneParam StartDuel()
    {
        Game.StartMain();
        Game.Tap("mainmenu_01_btn06");
        Game.Tap("pvp_name_ok01");
        // The offer label is read before the tap and later matched against the loaded enemy's name
        // and rank, tying the list entry to the opponent that was actually chosen.
        string offer = Game.Text("pvp_enemy01");
        Game.Tap("pvp_enemy01");
        // 1.5 s covers the load from the PvP screen into play.
        Host.Player.Run(1.5f);
        Assert.Equal("STATE_PLAYING", Game.State);
        PlayingSceneParam param = ShooterSceneParam.GetSceneParam<PlayingSceneParam>("ShooterPlaying");
        Assert.StartsWith(param.enemyInfo.Name + " rank " + param.enemyInfo.Rank, offer);
        return param;
    }

    [Fact]
    public void PvpWin_ShowsTheRewardsAndCountsTheDefeat()
    {
        PlayingSceneParam param = StartDuel();
        Rewards rewards = param.enemyInfo.Rewards;
        // Reward slot 2 is either a chest or a medal, so the expected label and item01 count
        // branch on what this duel drew.
        bool chest = rewards.GetReward(2).ItemId == "PVP_chest1";
        ShooterUIManager.Instance.Next("STATE_PVP_WIN");
        Host.Player.Run(0.2f);
        Assert.Equal(GameContext.Instance.player_name, Game.Text("pvpwin_01_name"));
        Assert.Equal("icon_rank_1", GameObjectPool.Instance.FindComponent<UISprite>("pvpwin_01_icon").spriteName);
        Assert.Equal(rewards.GetReward(0).ItemCount.ToString(), Game.Text("pvpwin_01_txt01"));
        // A chest shows and grants its first line (item01 x300), a medal shows as it is.
        Assert.Equal(chest ? "300" : "1", Game.Text("pvpwin_01_txt03"));
        Assert.Equal(chest ? 1300 : 1000, ShooterData.Instance.GetItemInfo("item01").count);
        // The defeat counter is a saved preference and reads 1 after this first duel win.
        Assert.Equal(1, GameContext.Instance.GetKvPref<int>("st_pvp_defeat"));
    }

    [Fact]
    public void PvpRound_KillingTheOpponentWinsAndTheNextReplyShowsTheNewScore()
    {
        PlayingSceneParam param = StartDuel();
        // Removing 200 HP kills the first enemy, and within 8 s the round ends in a PvP win
        // without a forced state change.
        new IntOperator("CURRENT_HP", -200, ValueType.Value).Operate(MissionTests.Enemies[0]);
        Host.Player.Run(8f);
        Assert.Equal("STATE_PVP_WIN", Game.State);
        Game.Tap("pvpwin_01_btn01");
        Assert.Equal("STATE_PVP", Game.State);
        // Back on the PvP screen, the list line shows the player at rank 1 with a score equal to
        // the first reward's count.
        Assert.Equal(param.playerInfo.Name + " rank 1 score " + param.enemyInfo.Rewards.GetReward(0).ItemCount, Game.Text("PvpAdapter"));
    }

    [Fact]
    public void PvpLose_GrantsHalfOfEachItemReward()
    {
        PlayingSceneParam param = StartDuel();
        // Reward slot 1 is the gold, and a loss grants half of it with integer division, so 75
        // gold would give 37.
        int gold = param.enemyInfo.Rewards.GetReward(1).ItemCount;
        ShooterUIManager.Instance.Next("STATE_PVP_LOSE");
        Host.Player.Run(0.2f);
        Assert.Equal("You Lose!", Game.Text("pvplose_01_rank"));
        Assert.True(GameObjectPool.Instance.FindComponent<TweenAlpha>("pvplose_01panel").enabled);
        Assert.Equal((gold / 2).ToString(), Game.Text("pvplose_01_txt02"));
        // The first reward label is hidden on a loss.
        Assert.False(GameObjectPool.Instance.FindComponent<UILabel>("pvplose_01_txt01").enabled);
        Assert.Equal(1000 + gold / 2, ShooterData.Instance.GetItemInfo("item01").count);
    }

    [Fact]
    public void Pause_StopsGameTimeAndBackResumes()
    {
        StartPlaying("m1_1");
        // Back right after the start leaves play running; only after 3 s of play does it open the
        // pause.
        Game.Back();
        Assert.Equal("STATE_PLAYING", Game.State);
        Host.Player.Run(3f);
        Game.Back();
        Assert.Equal("STATE_PAUSE", Game.State);
        Assert.Contains("pause_01panel", Host.Player.ShownPanels());
        // Pausing sets timeScale to 0 and resuming sets it back to 1, so game time stands still
        // while the pause panel shows.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("Unhurt", Game.Text("pause_01_txt03"));
        Game.Back();
        Assert.Equal("STATE_PLAYING", Game.State);
        Assert.Equal(1f, Time.timeScale);
        Assert.DoesNotContain("pause_01panel", Host.Player.ShownPanels());
    }

    [Fact]
    public void BossComing_ShowsTheWarningForFiveSeconds()
    {
        StartPlaying("m1_1");
        Jalrinor.Tasks.TaskManager.Instance.Submit(new UIBossComingTask());
        // The panel is checked at 4.5 s and at 5.5 s, so the warning ends somewhere between the
        // two.
        Host.Player.Run(4.5f);
        Assert.True(GameObjectPool.Instance.FindComponent<UIPanel>("warningpanel").enabled);
        Host.Player.Run(1f);
        Assert.False(GameObjectPool.Instance.FindComponent<UIPanel>("warningpanel").enabled);
    }
}
