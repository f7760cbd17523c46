/*
 * Drives the menu screens through the host's simulated player. Each test starts a fresh game on
 * the main menu with Game.StartMain, taps named UI objects with Game.Tap (which also runs 0.6 s of
 * frames), and checks the UI manager's state name, label texts and item counts. All tests share
 * the singletons and data folder that Game.Reset clears, and the assembly turns off parallel test
 * runs, so each test expects to run alone. A restart is imitated by calling Game.Reset with the
 * same data folder and loading ShooterMain again.
 */
using System;
using com.veltevia.gameserver.shooter;
using Jalrinor.Events;
using Jalrinor.Excel;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void MainMenu_OpensFirstAndEachButtonOpensItsScreen()
    {
        Game.StartMain();
        Assert.Equal("STATE_MAIN", Game.State);
        Assert.Contains("mainmenu_01panel", Host.Player.ShownPanels());
        // Each row pairs a main menu button with the state it must open.
        string[,] screens = {
            { "mainmenu_01_mission01", "STATE_LEVEL" }, { "mainmenu_01_btn01", "STATE_SETTING" }, { "mainmenu_01_btn02", "STATE_SLYDER" },
            { "mainmenu_01_btn03", "STATE_SHOP" }, { "mainmenu_01_btn05", "STATE_WEAPON" }, { "mainmenu_01_btn10", "STATE_DAILYCHALLENGE" },
            { "mainmenu_01_btn11", "STATE_ACHIEVEMENT" }, { "mainmenu_01_btn12", "STATE_DAILYREWARD" }, { "mainmenu_01_btn13", "STATE_CARD" },
            { "mainmenu_01_special_01", "STATE_SPECIALSALE" }, { "mainmenu_01_frame21", "STATE_GOLD" }, { "mainmenu_01_frame22", "STATE_CASH" } };
        // The loop runs Back after every screen and expects STATE_MAIN with the main panel as the
        // only panel shown, so a screen that leaves its panel open fails here.
        for (int i = 0; i < screens.GetLength(0); i++)
        {
            Game.Tap(screens[i, 0]);
            Assert.Equal(screens[i, 1], Game.State);
            Game.Back();
            Assert.Equal("STATE_MAIN", Game.State);
            Assert.Equal(new[] { "mainmenu_01panel" }, Host.Player.ShownPanels().ToArray());
        }
        // Back on the main menu opens the quit dialog: btn01 cancels to STATE_MAIN and btn03 sets
        // Application.isQuitting, which Game.Reset sets back to false for the next test.
        Game.Back();
        Assert.Equal("STATE_QUIT", Game.State);
        Game.Tap("quitgame_01_btn01");
        Assert.Equal("STATE_MAIN", Game.State);
        Game.Back();
        Game.Tap("quitgame_01_btn03");
        Assert.True(Application.isQuitting);
    }

    [Fact]
    public void LevelSelect_PagesChaptersWithWrapAround()
    {
        Game.StartMain();
        Game.Tap("mainmenu_01_mission01");
        // Chapter 1 lists its first mission with 0 of 3 and leaves the fourth mission slot
        // inactive.
        Assert.Equal("Chapter 1", Game.Text("level_01_chapter"));
        Assert.Equal("First Contact 0/3", Game.Text("level_01_mission01"));
        Assert.False(Host.Player.Find("level_01_mission04").active);
        Game.Tap("level_01_btn51");
        Assert.Equal("Chapter 2", Game.Text("level_01_chapter"));
        Assert.Equal("Harbour (locked)", Game.Text("level_01_mission01"));
        // From chapter 2, two taps on btn52 give chapter 1 and then chapter 10, and btn51 from
        // chapter 10 gives chapter 1: btn51 steps forward, btn52 steps back, and both wrap at the
        // ends.
        Game.Tap("level_01_btn52");
        Game.Tap("level_01_btn52");
        Assert.Equal("Chapter 10", Game.Text("level_01_chapter"));
        Assert.False(Host.Player.Find("level_01_mission01").active);
        Game.Tap("level_01_btn51");
        Assert.Equal("Chapter 1", Game.Text("level_01_chapter"));
        // Mission 2 of chapter 1 leaves the state at STATE_LEVEL, while mission 1 opens the ready
        // screen, whose label shows the name without the star count.
        Game.Tap("level_01_mission02");
        Assert.Equal("STATE_LEVEL", Game.State);
        Game.Tap("level_01_mission01");
        Assert.Equal("STATE_READY", Game.State);
        Assert.Equal("First Contact", Game.Text("ready_01_name"));
    }

    [Fact]
    public void WeaponScreen_BrowsesUpgradesDeliversAndSwaps()
    {
        Game.StartMain();
        Game.Tap("mainmenu_01_btn05");
        // btn51 steps forward through AK-47, SVD and M4A1, and three btn52 steps back from M4A1
        // reach Gatling, so the list wraps at its start.
        Assert.StartsWith("AK-47 DMG 20", Game.Text("weapon_01_info"));
        Game.Tap("weapon_01_btn51");
        Assert.StartsWith("SVD", Game.Text("weapon_01_info"));
        Game.Tap("weapon_01_btn51");
        Assert.StartsWith("M4A1 (not owned)", Game.Text("weapon_01_info"));
        Game.Tap("weapon_01_btn52");
        Game.Tap("weapon_01_btn52");
        Game.Tap("weapon_01_btn52");
        Assert.StartsWith("Gatling", Game.Text("weapon_01_info"));
        // One step forward from Gatling wraps back to the AK-47, which the upgrade steps below act
        // on.
        Game.Tap("weapon_01_btn51");

        Game.Tap("weapon_01_panel51/weapon_01_btn31");
        Assert.EndsWith("[ATT]", Game.Text("weapon_01_info"));
        // The achievement and daily challenge tests show that a fresh game has 1000 gold (item01)
        // and 20 cash (item02), so btn10 costs 200 gold here and btn11 costs 5 cash.
        ItemInfo gold = ShooterData.Instance.GetItemInfo("item01");
        ItemInfo cash = ShooterData.Instance.GetItemInfo("item02");
        Game.Tap("weapon_01_btn10");
        Assert.Equal(800, gold.count);
        // The gold is already taken but the info still reads Lv0, so paying alone does not raise
        // the level.
        Assert.Contains("Lv0", Game.Text("weapon_01_info"));
        Game.Tap("weapon_01_btn11");
        Assert.Equal(15, cash.count);
        // Only after btn11 does the upgrade show: level 1, with damage 20 raised to 22.
        Assert.StartsWith("AK-47 DMG 22 Lv1", Game.Text("weapon_01_info"));
        Game.Tap("weapon_01_panel52/weapon_01_btn31");
        // The panel52 slot's option spends 5 more cash (15 to 10) and sets the AK's crit value to
        // 12.
        Game.Tap("weapon_01_btn10option");
        Assert.Equal(10, cash.count);
        Assert.Equal(12f, ShooterData.Instance.GetWeaponInfo("w_ak").cri);

        Game.Back();
        // change01 on the main menu puts the SVD in the first weapon slot, and the weapon button's
        // click object follows the new weapon.
        Game.Tap("mainmenu_01_change01");
        Assert.Equal("w_svd", GameContext.Instance.player_weapon1);
        Assert.Equal(ShooterData.Instance.GetWeaponInfo("w_svd"), Host.Player.Find("mainmenu_01_btn05").GetComponent<NGUIClick>().obj);
    }

    [Fact]
    public void WeaponUpgrade_PaidBeforeARestartIsDeliveredAfterIt()
    {
        Game.StartMain();
        Game.Tap("mainmenu_01_btn05");
        Game.Tap("weapon_01_panel51/weapon_01_btn31");
        Game.Tap("weapon_01_btn10");
        // The assembly timer started by the payment gets the current time and is added back, so it
        // is already due when the game comes up again.
        BgTimer.BgTimerItem timer = BgTimer.Instance.GetItem(WeaponAssembler.ASSEMBLY);
        timer.time = DateTime.UtcNow;
        BgTimer.Instance.Add(timer);
        // Reset with the same data folder clears the objects and singletons but keeps the saved
        // files, which stands for the app being restarted.
        Game.Reset(Environment.GetEnvironmentVariable(ShooterData.DATA_DIR));
        Host.Scenes.Register();
        Application.LoadLevel("ShooterMain");
        Host.Player.Run(1.5f);
        // After the restart the upgrade is applied (level 1) and gold stays at 800, neither
        // refunded nor charged again.
        Assert.Equal(1, ShooterData.Instance.GetWeaponInfo("w_ak").att_level);
        Assert.Equal(800, ShooterData.Instance.GetItemInfo("item01").count);
    }

    [Fact]
    public void Achievements_ADoneOneIsClaimedOnce()
    {
        Game.StartMain();
        // Ten kills meet Rookie's goal of 10 and only a tenth of Veteran's 100.
        GameContext.Instance.st_enemy_killed_total = 10;
        Game.Tap("mainmenu_01_btn11");
        Assert.Equal("Veteran 10/100 item02 x10", Game.Text("achievenment_01_row02"));
        // claim01 is tapped twice and the unfinished claim02 once: gold rises by Rookie's 300 only
        // once (1000 to 1300) and cash stays at 20.
        Game.Tap("achievenment_01_claim01");
        Game.Tap("achievenment_01_claim01");
        Game.Tap("achievenment_01_claim02");
        Assert.Equal(1300, ShooterData.Instance.GetItemInfo("item01").count);
        Assert.Equal(20, ShooterData.Instance.GetItemInfo("item02").count);
        Assert.Equal("Rookie 10/10 item01 x300 claimed", Game.Text("achievenment_01_row01"));
    }

    [Fact]
    public void DailyChallenges_OnlyADoneOneIsClaimedOnce()
    {
        Game.StartMain();
        // Five completed missions finish the second challenge (5/5) and leave the first
        // unfinished.
        GameContext.Instance.st_mission_complete = 5;
        Game.Tap("mainmenu_01_btn10");
        // The repeated claim02 adds its 2 cash once (20 to 22), and claim01 on the unfinished
        // challenge leaves gold at 1000.
        Game.Tap("dailychanllenge_01_claim02");
        Game.Tap("dailychanllenge_01_claim02");
        Game.Tap("dailychanllenge_01_claim01");
        Assert.Equal(22, ShooterData.Instance.GetItemInfo("item02").count);
        Assert.Equal(1000, ShooterData.Instance.GetItemInfo("item01").count);
        Assert.Equal("Veteran 5/5 item02 x2 claimed", Game.Text("dailychanllenge_01_row02"));
    }

    [Fact]
    public void SpecialOfferAndTry_ShowTheWeaponPassed()
    {
        Game.StartMain();
        Game.Tap("mainmenu_01_special_01");
        Assert.Equal("M4A1", Game.Text("SpecialSaleAdapter"));
        // Opening the sale also starts the SPECIAL_SALE background timer.
        Assert.NotNull(BgTimer.Instance.GetItem(SpecialSaleAdapter.SPECIAL_SALE));
        Game.Tap("special_01_btnsniper");
        Assert.Equal("STATE_SHOP", Game.State);
        Assert.Equal("Snipers", Game.Text("shop_01_tab"));
        // STATE_TRY is opened straight through Next with the SVD as its argument, and the try
        // screen must show that weapon.
        ShooterUIManager.Instance.Next("STATE_TRY", ShooterData.Instance.GetWeaponInfo("w_svd"));
        Host.Player.Run(0.5f);
        Assert.Equal("SVD", Game.Text("TryAdapter"));
        Assert.Contains("try_01panel", Host.Player.ShownPanels());
    }

    /// <summary>
    /// Sends text to TouchScreenKeyboard, then runs 0.2 s of frames so the game can take it in
    /// before the next tap.
    /// </summary>
    static void Type(string text)
    {
        TouchScreenKeyboard.Type(text);
        Host.Player.Run(0.2f);
    }

    [Fact]
    public void Pvp_NameRenameRefreshWeeklyPrizeShopAndPrizes()
    {
        Game.StartMain();
        // The first PVP visit asks for a name, with a default that begins with Player.
        Game.Tap("mainmenu_01_btn06");
        Assert.Equal("STATE_NAME_INPUT", Game.State);
        Assert.StartsWith("Player", Game.Text("pvp_name_txt104"));
        // A name made only of # characters is refused with a toast and the name screen stays;
        // Hero#1 is accepted as Hero1, so the # is dropped from a name that has other characters.
        Type("###");
        Game.Tap("pvp_name_ok01");
        Assert.Equal("Name can not be null!", UIToaster.Instance.label.text);
        Assert.Equal("STATE_NAME_INPUT", Game.State);
        Type("Hero#1");
        Game.Tap("pvp_name_ok01");
        Assert.Equal("STATE_PVP", Game.State);
        Assert.Equal("Hero1", GameContext.Instance.player_name);

        // With 400 gold the paid rename opens the cash shop instead, and with 600 it succeeds and
        // leaves 100, so a rename costs 500 gold; the two Backs return through the name screen to
        // PVP.
        ShooterData.Instance.GetItemInfo("item01").count = 400;
        Game.Tap("pvp_rename");
        Game.Tap("pvp_name_ok02");
        Assert.Equal("STATE_CASH", Game.State);
        Game.Back();
        Game.Back();
        ShooterData.Instance.GetItemInfo("item01").count = 600;
        Game.Tap("pvp_rename");
        // Typing is cut to 20 characters, so only a label set otherwise can be longer.
        GameObjectPool.Instance.FindComponent<UILabel>("pvp_name_txt105").text = "ABCDEFGHIJKLMNOPQRSTU";
        // The 21-character label set above is refused with the length toast.
        Game.Tap("pvp_name_ok02");
        Assert.Equal("Limited 20 characters(only A-Z,0-9)", UIToaster.Instance.label.text);
        Type("Ace");
        Game.Tap("pvp_name_ok02");
        Assert.Equal("STATE_PVP", Game.State);
        Assert.Equal(100, ShooterData.Instance.GetItemInfo("item01").count);
        Assert.Equal("Ace", GameContext.Instance.player_name);

        // A week on, the player who beat everyone gets the prize on the next refresh.
        ShooterClientPool pool = ShooterClientPool.Instance;
        ShooterResponse reply = null;
        // The loop reads reply at once, so the test relies on the callback having run by the time
        // SendRequest returns; 60 wins over the first enemy listed by the refresh put this player
        // ahead of the others.
        pool.SendRequest(pool.RefreshUser(), r => reply = r);
        for (int i = 0; i < 60; i++)
        {
            pool.SendRequest(pool.Fight(reply.EnemyList[0].PublicId, "Win"));
        }
        // The server's clock is replaced with one eight days ahead, past the end of the week.
        pool.server.now = () => DateTime.UtcNow.AddDays(8);
        Game.Tap("pvp_pvprefreshButton");
        Assert.Equal("STATE_PVP_REWARDED", Game.State);
        Assert.Contains("Weekly Prize Winner", Game.Text("PvpRewardedAdapter_content"));
        // The gold in the prize is read from the adapter's own item list, and collecting it must
        // add exactly that to the 100 left after the rename.
        Reward prize = GameObjectPool.Instance.FindComponent<PvpRewardedAdapter>("PvpRewardedAdapter").Items.Find(r => r.ItemId == "item01");
        Assert.Contains("item01 x" + prize.ItemCount, Game.Text("pvprewarded_01_list"));
        Game.Tap("pvprewarded_01_collect");
        Assert.Equal("STATE_PVP", Game.State);
        Assert.Equal(100 + prize.ItemCount, ShooterData.Instance.GetItemInfo("item01").count);
        // A second refresh must report no rewards, so the weekly prize is given once.
        pool.SendRequest(pool.RefreshUser(), r => reply = r);
        Assert.False(reply.HasRewards);

        Game.Tap("pvp_pvpshopButton");
        Assert.Equal("STATE_PVP_SHOP", Game.State);
        // The PVP shop lists Fragment3 with a count of 0.
        Assert.Contains("Fragment3 0", Game.Text("PvpShopAdapter"));
        Game.Tap("pvpshop_01_close01");
        Assert.Equal("STATE_PVP", Game.State);
        Game.Tap("pvp_pvprewardButton");
        Assert.Equal("STATE_PVP_PRIZE", Game.State);
        // The prize table starts with rank 1's 1000 gold, 10 cash and 3 medals, then rank 2's 500
        // gold.
        Assert.StartsWith("#1 item01 x1000 item02 x10 medal x3\n#2 item01 x500", Game.Text("PvpRewardAdapter"));
    }

    [Fact]
    public void Pvp_AfterARestartTheServerStillKnowsThePlayer()
    {
        Game.StartMain();
        Game.Tap("mainmenu_01_btn06");
        // Confirming the default name registers the player on the server.
        Game.Tap("pvp_name_ok01");
        string player = Game.Text("PvpAdapter");
        // The same data folder keeps the saved data through Reset, so the next PVP visit skips
        // name input and must show the same player text and a third enemy.
        Game.Reset(Environment.GetEnvironmentVariable(ShooterData.DATA_DIR));
        Application.LoadLevel("ShooterMain");
        Host.Player.Run(1.5f);
        Game.Tap("mainmenu_01_btn06");
        Assert.Equal("STATE_PVP", Game.State);
        Assert.Equal(player, Game.Text("PvpAdapter"));
        Assert.NotEqual(string.Empty, Game.Text("pvp_enemy03"));
    }

    [Fact]
    public void Pvp_WithoutNetworkAsksToCheckIt()
    {
        Game.StartMain();
        // networkOk is static and not among what Game.Reset clears, so the finally puts it back
        // even when the tap throws; otherwise later tests would run offline.
        Platform.networkOk = false;
        try
        {
            Game.Tap("mainmenu_01_btn06");
        }
        finally
        {
            Platform.networkOk = true;
        }
        // Without network the PVP button only shows a toast and stays on the main menu.
        Assert.Equal("Check your network", UIToaster.Instance.label.text);
        Assert.Equal("STATE_MAIN", Game.State);
    }

    [Fact]
    public void SettingsDialogsEnergyAndShortages()
    {
        Game.StartMain();
        Game.Tap("mainmenu_01_btn01");
        // Six steps up leave the control setting at 1, shown as 100, so it stops at 1; eleven
        // steps down bring it to 0.
        for (int i = 0; i < 6; i++)
        {
            Game.Tap("setting_01_add01");
        }
        Assert.Equal(1f, GameContext.Instance.setting_controll);
        Assert.Equal("100", Game.Text("Settings"));
        for (int i = 0; i < 11; i++)
        {
            Game.Tap("setting_01_add02");
        }
        Assert.Equal(0f, GameContext.Instance.setting_controll);
        // The credit dialog opened from settings is the only panel shown, and closing it returns
        // to STATE_SETTING.
        Game.Tap("setting_01_btn01");
        Assert.Equal(new[] { "credit_dialogpanel" }, Host.Player.ShownPanels().ToArray());
        Game.Tap("credit_dialog_close01");
        Assert.Equal("STATE_SETTING", Game.State);
        Game.Tap("setting_01_close01");

        // Each row pairs a dialog state with its panel; every dialog is opened through Next with
        // the same message, and Back must hide the panel and return to STATE_MAIN.
        string[,] dialogs = { { "STATE_CREDIT", "credit_dialogpanel" }, { "STATE_RATE", "rate_dialogpanel" },
            { "STATE_LOSE_GUIDE", "loseguide_dialogpanel" }, { "STATE_LOSE_GUIDE1", "loseguide1_dialogpanel" }, { "STATE_PARTFRAG", "missiondialogpanel" } };
        for (int i = 0; i < dialogs.GetLength(0); i++)
        {
            ShooterUIManager.Instance.Next(dialogs[i, 0], new TipsDialog.Message("", "Try again", "", "OK", null, null, true));
            Host.Player.Run(0.6f);
            Assert.Contains(dialogs[i, 1], Host.Player.ShownPanels());
            Game.Back();
            Assert.DoesNotContain(dialogs[i, 1], Host.Player.ShownPanels());
            Assert.Equal("STATE_MAIN", Game.State);
        }
        // The lose-guide-1 dialog's content label still holds the message's text after it is
        // closed.
        Assert.Equal("Try again", Game.Text("LoseGuide1Dialog_content"));

        // With full energy the energy frame only shows a toast, and after one point is spent it
        // opens STATE_ENERGY.
        Game.Tap("mainmenu_01_frame20");
        Assert.Equal("Full Of Energy", UIToaster.Instance.label.text);
        EnergyManager.Instance.CostEnergy(1);
        Game.Tap("mainmenu_01_frame20");
        Assert.Equal("STATE_ENERGY", Game.State);
        Game.Tap("energy_01_close01");

        // Each row gives an item's price, its ID and the state that a NotEnough event for it must
        // open: an item02 price opens STATE_GOLD, Fragment1 opens STATE_SLYDER, and item03 with a
        // fragment ID opens STATE_PARTFRAG.
        string[,] shortages = { { "item02", "", "STATE_GOLD" }, { "Fragment1", "part_frag_att", "STATE_SLYDER" }, { "item03", "part_frag_att", "STATE_PARTFRAG" } };
        for (int i = 0; i < shortages.GetLength(0); i++)
        {
            ItemInfo item = new ItemInfo();
            item.price = shortages[i, 0];
            item.ID = shortages[i, 1];
            EventManager.Instance.Post(new ItemInfoEvent(item, ItemInfoEvent.Type.NotEnough));
            Host.Player.Run(0.6f);
            Assert.Equal(shortages[i, 2], Game.State);
            Game.Back();
        }
        // No frames run after this Post, so the toast for a Fragment3 shortage is shown while the
        // event is handled.
        ItemInfo fragment = new ItemInfo();
        fragment.price = "Fragment3";
        EventManager.Instance.Post(new ItemInfoEvent(fragment, ItemInfoEvent.Type.NotEnough));
        Assert.Equal("More details in PVP Shop", UIToaster.Instance.label.text);
    }
}
