/*
 * Plays missions in the ShooterPlaying scene through the host player. Start resets the game and
 * Play puts a mission's MissionInfo into the scene parameter before loading the level, then runs
 * its first seconds. The helpers reach the soldier through GameManager and the enemies through the
 * _GameCommander's combatant list, and Fire holds the F key while turning PlayerCamera onto the
 * target every 0.1 s frame. Tests hurt combatants directly with IntOperator on CURRENT_HP, disable
 * the commander when enemy moves or fire would get in the way, and check HP, context counters,
 * item counts and the UI state.
 */
using System.Collections.Generic;
using System.Linq;
using Jalrinor.Cs;
using Jalrinor.Excel;
using Jalrinor.Shooter.Skills;
using Jalrinor.Tasks;
using UnityEngine;
using Xunit;

public class MissionTests
{
    public static PlayingSceneParam Start(string missionId)
    {
        Game.Reset();
        return Play(missionId);
    }

    /// <summary>Plays a mission of the current game for its first seconds.</summary>
    public static PlayingSceneParam Play(string missionId, float seconds = 2f)
    {
        Host.Scenes.Register();
        // Game.Reset replaces the scene parameter table with an empty one, so Register is called
        // before GetSceneParam on every play, and the mission is set before the level loads.
        PlayingSceneParam param = ShooterSceneParam.GetSceneParam<PlayingSceneParam>("ShooterPlaying");
        param.missionInfo = ShooterData.Instance.GetDataItem<MissionInfo>(missionId);
        Application.LoadLevel("ShooterPlaying");
        Host.Player.Run(seconds);
        return param;
    }

    public static InputSoldierController Soldier
    {
        get { return (InputSoldierController)GameManager.Instance.inputController; }
    }

    public static AICampCommander Commander
    {
        get { return GameObjectPool.Instance.FindComponent<AICampCommander>("_GameCommander"); }
    }

    /// <summary>
    /// The commander's live list, not a copy: later reads of Enemies[0] may give a newer combatant,
    /// and loops that kill copy it with ToArray first.
    /// </summary>
    public static List<AbsCombatantController> Enemies
    {
        get { return Commander.combatants; }
    }

    /// <summary>Holds the fire key down with the player's camera turned on the target.</summary>
    public static void Fire(AbsCombatantController target, float seconds, float rest = 0.5f)
    {
        Host.Player.Key(KeyCode.F, true);
        for (float t = 0f; t < seconds; t += 0.1f)
        {
            GameObjectPool.Instance.Find("PlayerCamera").transform.LookAt(target.transform.position + new Vector3(0f, 1f, 0f));
            Host.Player.Run(0.1f);
        }
        Host.Player.Key(KeyCode.F, false);
        Host.Player.Run(rest);
    }

    static int Hp(AbsCombatantController c)
    {
        return c.characterInfo.currentHp;
    }

    [Fact]
    public void Start_FromTheReadyScreenSpendsEnergyAndSetsTheRoundUp()
    {
        Game.StartMain();
        Game.Tap("mainmenu_01_mission01");
        Game.Tap("level_01_mission01");
        Game.Tap("ready_01_start01");
        Host.Player.Run(2f);
        Assert.Equal("ShooterPlaying", Application.loadedLevelName);
        // Starting a mission costs one energy point, 10 to 9.
        Assert.Equal(9, ShooterData.Instance.GetEnergyInfo().count);
        Assert.Equal("STATE_PLAYING", Game.State);
        Assert.Equal(PlayerBlindageGroup.Instance.defaultBlindage, Soldier.blindage);
        // Assert.Equal on Vector3 goes through Equals, which in the stub matches vectors within
        // 1e-5 of each other.
        Assert.Equal(Vector3.zero, Soldier.transform.position);
        Assert.True(GameManager.Instance.gameTimer.isRunning);
        Assert.Single(Enemies);
        Assert.Equal(new Vector3(-4f, 0f, 30f), Enemies[0].transform.position);
    }

    [Fact]
    public void Host_AQuickFirstWinEndsTheRoundAndPlayAgainStartsAClean()
    {
        Game.Reset();
        // Reset leaves the clock 10 s on after its first frame; ResetClock puts it back to 0, so
        // this round ends within the first seconds of the clock, the case that Reset otherwise
        // steps past.
        Game.ResetClock();
        System.IO.TextWriter console = System.Console.Out;
        // Main reads the three tap commands from standard input, and its printed output is thrown
        // away.
        System.Console.SetIn(new System.IO.StringReader("tap mainmenu_01_mission01\ntap level_01_mission01\ntap ready_01_start01\n"));
        System.Console.SetOut(new System.IO.StringWriter());
        try
        {
            Host.Program.Main(new string[0]);
        }
        finally
        {
            System.Console.SetOut(console);
        }
        // Two 200-point hits three seconds apart kill the first enemy and the one that follows it.
        for (int i = 0; i < 2; i++)
        {
            new IntOperator("CURRENT_HP", -200, ValueType.Value).Operate(Enemies[0]);
            Host.Player.Run(3f);
        }
        Host.Player.Run(10f);
        Assert.Equal("STATE_WIN", Game.State);
        // Playing again must start a round with its war panel and a single enemy.
        Game.Tap("win_01_btn02");
        Host.Player.Run(5f);
        Assert.Equal("STATE_PLAYING", Game.State);
        Assert.Contains("war_01panel", Host.Player.ShownPanels());
        Assert.Single(Enemies);
    }

    [Fact]
    public void Clock_CountsDownTurnsRedAndTimeoutLoses()
    {
        Start("m1_1");
        // After Play's first 2 s the clock label reads 1:59 and is not red.
        Assert.Equal("1:59", Game.Text("war_01_time01"));
        Assert.NotEqual(Color.red, GameObjectPool.Instance.FindComponent<UILabel>("war_01_time01").color);
        // With the target time cut to 33 s the label turns red within 2 s, and 36 s more end the
        // round as a loss.
        GameManager.Instance.gameTimer.targetTime = 33f;
        Host.Player.Run(2f);
        Assert.Equal(Color.red, GameObjectPool.Instance.FindComponent<UILabel>("war_01_time01").color);
        Host.Player.Run(36f);
        Assert.Equal("STATE_LOSE", Game.State);
        Assert.False(GameContext.Instance.og_win);
    }

    [Fact]
    public void Fire_DamagesTheEnemyAndTheLastShotWinsInBulletTime()
    {
        Start("m1_1");
        AbsCombatantController first = Enemies[0];
        // A crit value of 100 is what the red damage number below depends on.
        Soldier.weapon.weaponInfo.cri = 100;
        Fire(first, 0.5f, 0f);
        // Half a second of fire leaves the enemy hurt but alive, with HP from 1 to 99.
        Assert.InRange(Hp(first), 1, 99);
        // Every shot is a crit: twice the AK's 20 (+-10%), shown in red.
        UILabel number = Object.FindObjectsOfType(typeof(UILabel)).Cast<UILabel>().First(l => l.name == "damage" && l.enabled && l.text != "");
        Assert.InRange(int.Parse(number.text), 36, 44);
        Assert.Equal(Color.red, number.color);
        Assert.True(GameContext.Instance.og_shot_count > 0);
        // Three more seconds of fire kill it, counting one kill for the round and 20 experience.
        Fire(first, 3f);
        Assert.Equal(CombatantStateType.Die, first.CurrentEnum);
        Assert.Equal(1, GameContext.Instance.GetKvPref<int>("og_enemy_killed"));
        Assert.Equal(20, GameContext.Instance.player_exp_tmp);

        // The second one comes after the first kill; its death is the last shot.
        Host.Player.Run(1f);
        AbsCombatantController second = Enemies[0];
        // Taking 99 off its HP leaves the second enemy one hit from death; the last shot must take
        // it below -1000 and start a BulletTime object, and the win comes within 10 s.
        new IntOperator("CURRENT_HP", -99, ValueType.Value).Operate(second);
        Fire(second, 0.6f);
        Assert.True(Hp(second) < -1000);
        Assert.NotNull(Object.FindObjectOfType(typeof(BulletTime)));
        Host.Player.Run(10f);
        Assert.Equal("STATE_WIN", Game.State);
        Assert.True(GameContext.Instance.og_win);
    }

    [Fact]
    public void Fire_ReleasedAndPressedAgainAtOnceKeepsFiring()
    {
        Start("m1_1");
        Commander.Disable();
        Host.Player.Key(KeyCode.F, true);
        Host.Player.Run(1f);
        // Pressed again in each frame of a shot's wait, while the release's move back behind
        // cover may still be pending.
        for (int i = 0; i < 3; i++)
        {
            // For i of 0, 1 and 2 the wait is 0, 0.05 and 0.1 s, so release and press land at
            // different points of a shot's wait; each second after that must fire more than two
            // shots.
            Host.Player.Run(0.05f * i);
            Host.Player.Key(KeyCode.F, false);
            Host.Player.Key(KeyCode.F, true);
            int shots = GameContext.Instance.og_shot_count;
            Host.Player.Run(1f);
            Assert.True(GameContext.Instance.og_shot_count > shots + 2);
        }
        Host.Player.Key(KeyCode.F, false);
    }

    [Fact]
    public void LastShot_OnALowDeviceKillsAtOnce()
    {
        // The finally clears the variable, so later tests do not run as a low device.
        System.Environment.SetEnvironmentVariable("SHOOTER_SYS_LEVEL", "low");
        try
        {
            Start("m1_1");
            new IntOperator("CURRENT_HP", -200, ValueType.Value).Operate(Enemies[0]);
            Host.Player.Run(2f);
            AbsCombatantController second = Enemies[0];
            new IntOperator("CURRENT_HP", -99, ValueType.Value).Operate(second);
            Fire(second, 1f);
            Assert.True(Hp(second) < -1000);
            // On a low device the last shot starts no BulletTime and the pause state is not
            // available.
            Assert.Null(Object.FindObjectOfType(typeof(BulletTime)));
            Assert.False(ShooterUIManager.Instance.Get("STATE_PAUSE").IsAvailable);
            Host.Player.Run(10f);
            Assert.Equal("STATE_WIN", Game.State);
        }
        finally
        {
            System.Environment.SetEnvironmentVariable("SHOOTER_SYS_LEVEL", null);
        }
    }

    [Fact]
    public void Blasts_HurtTheOtherCampInTheirRadius()
    {
        Start("m2_1");
        Commander.Disable();
        AbsCombatantController left = Enemies[0];
        AbsCombatantController right = Enemies[1];
        // The RPG in the third skill slot, aimed at the left enemy, uses one of three rounds and
        // takes it from 100 to 20 while the right one is untouched.
        GameObjectPool.Instance.Find("PlayerCamera").transform.LookAt(left.transform.position);
        Game.Tap("war_01_item_03");
        Host.Player.Run(5f);
        Assert.Equal(2, ShooterData.Instance.GetItemInfo("skill_rpg").count);
        Assert.Equal(20, Hp(left));
        Assert.Equal(100, Hp(right));
        // The grenade is built by hand at the right enemy's position with 40 damage and a radius
        // of 3.
        GrenadeItem grenade = new GameObject("grenade").AddComponent<GrenadeItem>();
        grenade.transform.position = right.transform.position;
        grenade.camp = CampType.Enemy;
        grenade.damage = 40;
        grenade.radius = 3f;
        GameManager.Instance.GrenadeExplode(grenade);
        // Blasts from the enemy camp do not hurt the enemy; the same grenade from the player camp
        // takes the right enemy from 100 to 60.
        Assert.Equal(100, Hp(right));
        grenade.camp = CampType.Player;
        GameManager.Instance.GrenadeExplode(grenade);
        Assert.Equal(60, Hp(right));
    }

    [Fact]
    public void Combo_TwoQuickKillsCount()
    {
        Start("m2_1");
        // The list is copied because kills can change it while the loop runs.
        foreach (AbsCombatantController enemy in Enemies.ToArray())
        {
            new IntOperator("CURRENT_HP", -200, ValueType.Value).Operate(enemy);
        }
        // Two kills within 0.5 s make a combo of 2; 4 s later the running combo is back to 0 while
        // the best combo keeps 2.
        Host.Player.Run(0.5f);
        GameContext context = GameContext.Instance;
        Assert.Equal(2, context.og_combo_count);
        Assert.Equal(2, context.st_combo_count);
        Assert.Equal(2, context.st_enemy_killed_total);
        Assert.Equal("x2", Game.Text("combo_01_combotxt01"));
        Host.Player.Run(4f);
        Assert.Equal(0, context.og_combo_count);
        Assert.Equal(2, context.st_combo_count_max);
    }

    [Fact]
    public void Soldier_MovesReloadsChangesWeaponAndUsesSkills()
    {
        Game.Reset();
        // The third skill slot is set before Play, so the round starts with the bomber.
        GameContext.Instance.player_skill3 = "skill_bomber";
        Play("m1_1");
        // The enemies hold still and hold fire.
        Commander.Disable();
        InputSoldierController soldier = Soldier;
        // btn51 moves the soldier to the next cover, pc_3 at x 5, with the camera 1.2 above his
        // position.
        Game.Tap("war_01_btn51");
        Host.Player.Run(3f);
        Assert.Equal("pc_3", soldier.blindage.name);
        Assert.Equal(new Vector3(5f, 0f, 0f), soldier.transform.position);
        Assert.Equal(new Vector3(5f, 1.2f, 0f), GameObjectPool.Instance.Find("PlayerCamera").transform.position);

        // With an empty magazine a fire attempt starts a reload that fills the magazine within 3
        // s.
        soldier.weapon.weaponInfo.currentCart = 0;
        Fire(Enemies[0], 0.5f);
        Host.Player.Run(3f);
        Assert.Equal(soldier.weapon.weaponInfo.cart, soldier.weapon.weaponInfo.currentCart);
        // Again, away from the enemy.
        GameObjectPool.Instance.Find("PlayerCamera").transform.localEulerAngles = Vector3.zero;
        Host.Player.Key(KeyCode.F, true);
        Host.Player.Run(1f);
        Host.Player.Key(KeyCode.F, false);
        Host.Player.Run(0.5f);
        Assert.True(soldier.weapon.weaponInfo.currentCart < soldier.weapon.weaponInfo.cart);

        Game.Tap("war_01_change_01");
        Host.Player.Run(1f);
        Assert.Equal("w_svd", soldier.weapon.weaponInfo.ID);

        // After a 60-point hit the heal skill restores 50 and uses one of its three charges.
        new IntOperator("CURRENT_HP", -60, ValueType.Value).Operate(soldier);
        int hurt = soldier.characterInfo.currentHp;
        Game.Tap("war_01_item_01");
        Host.Player.Run(1f);
        Assert.Equal(hurt + 50, soldier.characterInfo.currentHp);
        Assert.Equal(2, ShooterData.Instance.GetItemInfo("skill_heal").count);

        AbsCombatantController enemy = Enemies[0];
        // The grenade and bomber skills each use one of three charges and count one use each for
        // the round.
        GameObjectPool.Instance.Find("PlayerCamera").transform.LookAt(enemy.transform.position);
        Game.Tap("war_01_item_02");
        Host.Player.Run(5f);
        Assert.Equal(2, ShooterData.Instance.GetItemInfo("skill_grenade").count);
        Assert.Equal(1, GameContext.Instance.og_grenade_used);
        Game.Tap("war_01_item_03");
        Host.Player.Run(3f);
        Assert.Equal(2, ShooterData.Instance.GetItemInfo("skill_bomber").count);
        Assert.Equal(1, GameContext.Instance.og_bomber_used);

        // The cover is destroyed under the soldier: he holds it no longer.
        AbsBlindage cover = soldier.blindage;
        // The cover's item event is raised by hand with the Die state.
        cover.onItemEvent(cover, BlindageStateType.Die);
        Assert.Null(soldier.blindage);
    }

    [Fact]
    public void Skills_AimedAtTheSkyStillEndAndAnRpgStoppedEarlyLetsItsMarkerGo()
    {
        Game.Reset();
        GameContext.Instance.player_skill1 = "skill_rpg";
        GameContext.Instance.player_skill3 = "skill_bomber";
        Play("m1_1");
        Commander.Disable();
        InputSoldierController soldier = Soldier;
        Transform camera = GameObjectPool.Instance.Find("PlayerCamera").transform;
        // A pitch of -80 points the camera at the sky, and each skill used there must still count
        // its use or let the weapon change go through.
        camera.localEulerAngles = new Vector3(-80f, 0f, 0f);
        Game.Tap("war_01_item_02");
        Host.Player.Run(3f);
        Assert.Equal(1, GameContext.Instance.og_grenade_used);
        Game.Tap("war_01_item_03");
        Host.Player.Run(3f);
        Assert.Equal(1, GameContext.Instance.og_bomber_used);
        Game.Tap("war_01_item_01");
        Host.Player.Run(5f);
        Game.Tap("war_01_change_01");
        Host.Player.Run(1f);
        Assert.Equal("w_svd", soldier.weapon.weaponInfo.ID);

        // Cut short by a move to the next cover, the RPG's marker no longer follows the aim.
        RpgSkill rpg = (RpgSkill)soldier.skills[0];
        // 15 s pass before the RPG is used again, aimed at the enemy, and the move to the next
        // cover is tapped at once.
        Host.Player.Run(15f);
        camera.LookAt(Enemies[0].transform.position);
        Game.Tap("war_01_item_01");
        Game.Tap("war_01_btn51");
        Host.Player.Run(3f);
        // The marker's position is taken after the move, and turning the camera must leave it in
        // place.
        Vector3 marker = rpg.projector.transform.position;
        camera.localEulerAngles = Vector3.zero;
        Host.Player.Run(1f);
        Assert.Equal(marker, rpg.projector.transform.position);
    }

    [Fact]
    public void HelperTasks_MoveSoundStopAndOperate()
    {
        Start("m2_1");
        GameObject box = new GameObject("box");
        // After 1 s the box must be within 0.3 of the end point, and the POSITION value shared
        // through TaskManager must be past z 1.5.
        TaskManager.Instance.Submit(new MovingTask(Vector3.zero, new Vector3(0f, 0f, 2f), box, 4f));
        Host.Player.Run(1f);
        Assert.Equal(new Vector3(0f, 0f, 2f), box.transform.position, new VectorComparer());
        Assert.True(TaskManager.Instance.Get<Vector3>(TaskKey.POSITION).z > 1.5f);
        // The sound must be playing as soon as the task is submitted, with no frame in between.
        TaskManager.Instance.Submit(new SoundEffectTask("fx_explode2", Vector3.zero, true));
        Assert.True(ShooterSoundManager.Instance.IsPlaying("fx_explode2"));

        GameObject ball = new GameObject("ball");
        // The thrown ball must rise above y 1 within 0.5 s and pass z 9 one second later.
        TaskManager.Instance.Submit(new ParabolaTask(Vector3.zero, new Vector3(0f, 0f, 10f), ball));
        Host.Player.Run(0.5f);
        Assert.True(ball.transform.position.y > 1f);
        Host.Player.Run(1f);
        Assert.True(ball.transform.position.z > 9f);

        List<AbsItem> items = new List<AbsItem>(Enemies.ToArray());
        items.Add(Soldier);
        TaskManager.Instance.Set(TaskKey.ITEMS, items);
        int soldierHp = Soldier.characterInfo.currentHp;
        // Tracing the first enemy: OtherCamp from the soldier takes 10 (100 to 90) and leaves the
        // soldier alone, AllCamp takes 10 more (80), and Self on that enemy takes 5 (75); SelfCamp
        // hurts only the soldier.
        TaskManager.Instance.Submit(new ValueOperatorTask(new IntOperator("CURRENT_HP", -10, ValueType.Value), ValueOperatorTask.SourceType.OtherCamp, Soldier));
        Assert.Equal(90, Enemies[0].characterInfo.currentHp);
        Assert.Equal(soldierHp, Soldier.characterInfo.currentHp);
        TaskManager.Instance.Submit(new ValueOperatorTask(new IntOperator("CURRENT_HP", -10, ValueType.Value), ValueOperatorTask.SourceType.SelfCamp, Soldier));
        Assert.Equal(soldierHp - 10, Soldier.characterInfo.currentHp);
        TaskManager.Instance.Submit(new ValueOperatorTask(new IntOperator("CURRENT_HP", -10, ValueType.Value), ValueOperatorTask.SourceType.AllCamp, Soldier));
        Assert.Equal(80, Enemies[1].characterInfo.currentHp);
        TaskManager.Instance.Submit(new ValueOperatorTask(new IntOperator("CURRENT_HP", -5, ValueType.Value), ValueOperatorTask.SourceType.Self, Enemies[0]));
        Assert.Equal(75, Enemies[0].characterInfo.currentHp);

        GrenadeSkill skill = (GrenadeSkill)AbsSkill.CreateSkill("skill_grenade");
        skill.EnableProjector(true);
        // Stopping the skill through a task hides the projector it turned on.
        TaskManager.Instance.Submit(new StopSkillTask(skill));
        Assert.False(skill.projector.active);
    }

    /// <summary>
    /// Treats vectors within 0.3 of each other as equal; GetHashCode gives 0 for every vector, so
    /// hashing never separates two vectors that this test would match.
    /// </summary>
    class VectorComparer : IEqualityComparer<Vector3>
    {
        public bool Equals(Vector3 a, Vector3 b) { return Vector3.Distance(a, b) < 0.3f; }
        public int GetHashCode(Vector3 v) { return 0; }
    }
}
