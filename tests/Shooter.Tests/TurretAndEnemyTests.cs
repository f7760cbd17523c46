/*
 * Plays turret and enemy scenarios by starting missions, feeding keys, drags and damage through
 * the test host, then advancing the clock and checking cameras, health, ammo, positions, events
 * and end states. Turret reads the current input controller, which the carrier mission fills only
 * after its intro, and Enemy picks a spawned combatant by character ID. Damage goes through
 * IntOperator on CURRENT_HP, so shields and death handling apply as in play, and the shared
 * Commander is switched off where its fire would disturb the counts.
 */
using Jalrinor.Excel;
using Jalrinor.Shooter.Skills;
using UnityEngine;
using Xunit;

public class TurretAndEnemyTests
{
    /// <summary>
    /// Null until the intro hands control over, and the cast throws if another kind of input
    /// controller is active.
    /// </summary>
    static InputCarrierController Turret
    {
        get { return (InputCarrierController)GameManager.Instance.inputController; }
    }

    [Fact]
    public void CarrierMission_PlaysTheIntroThenHandsTheTurretOver()
    {
        Game.Reset();
        MissionTests.Play("m1_2", 1f);
        // Right after Play there is no input controller, the intro camera is live and the mission
        // timer is stopped; 3 s later the turret sits at the default cover, the player camera
        // takes over and the intro object is gone.
        Assert.Null(GameManager.Instance.inputController);
        Assert.Equal("Camera", Camera.main.name);
        Assert.False(GameManager.Instance.gameTimer.isRunning);
        Host.Player.Run(3f);
        AbsBlindage cover = PlayerBlindageGroup.Instance.defaultBlindage;
        Assert.Equal(cover, Turret.blindage);
        Assert.Equal(cover.transform.position, PlayerCarrier.Instance.transform.position);
        Assert.Equal("PlayerCamera", Camera.main.name);
        Assert.True(GameManager.Instance.gameTimer.isRunning);
        Assert.Null(GameObject.Find("CarrierIn"));
        // The item and weapon-change buttons stay hidden while the turret is in use.
        Assert.False(GameObjectPool.Instance.FindComponent<UIWidget>("war_01_item_01").enabled);
        Assert.False(GameObjectPool.Instance.FindComponent<UIWidget>("war_01_change_01").enabled);
    }

    [Fact]
    public void Turret_FiresOnFShieldsOnSpaceTurnsAndReloads()
    {
        Game.Reset();
        MissionTests.Play("m1_2");
        Host.Player.Run(2f);
        // With the commander disabled, only the turret's own shots and the test's damage change
        // the numbers below.
        MissionTests.Commander.Disable();
        InputCarrierController turret = Turret;
        AbsCombatantController enemy = MissionTests.Enemies[0];
        // 1.5 s of fire uses between 3 and 50 rounds of the 200 that a full magazine holds.
        MissionTests.Fire(enemy, 1.5f);
        Assert.InRange(turret.weapon.weaponInfo.currentCart, 150, 197);
        Assert.True(enemy.characterInfo.currentHp < 100);

        Transform camera = GameObjectPool.Instance.Find("PlayerCamera").transform;
        camera.localEulerAngles = Vector3.zero;
        // A horizontal drag of 40 turns the camera by 5 to 20 degrees of yaw.
        Host.Player.Drag(40f, 0f);
        Assert.InRange(camera.localEulerAngles.y, 5f, 20f);

        Host.Player.Key(KeyCode.Space, true);
        Host.Player.Key(KeyCode.Space, false);
        int hp = turret.characterInfo.currentHp;
        // With the shield up, 40 damage costs only 10 HP; 3.5 s later the shield is down and the
        // same hit costs the full 40, for hp - 50 in total.
        new IntOperator("CURRENT_HP", -40, ValueType.Value).Operate(turret);
        Assert.Equal(hp - 10, turret.characterInfo.currentHp);
        Host.Player.Run(3.5f);
        new IntOperator("CURRENT_HP", -40, ValueType.Value).Operate(turret);
        Assert.Equal(hp - 50, turret.characterInfo.currentHp);

        // An empty magazine and a trigger pull start a reload that refills to 200 within 3 s,
        // after which firing drains it again.
        turret.weapon.weaponInfo.currentCart = 0;
        MissionTests.Fire(enemy, 0.5f);
        Host.Player.Run(3f);
        Assert.Equal(200, turret.weapon.weaponInfo.currentCart);
        MissionTests.Fire(enemy, 0.5f);
        Assert.True(turret.weapon.weaponInfo.currentCart < 200);
    }

    static AbsCombatantController Enemy(string characterId)
    {
        // Find returns null when no spawned enemy has that ID.
        return MissionTests.Enemies.Find(e => e.characterInfo.ID == characterId);
    }

    [Fact]
    public void ScriptRows_SendEnemiesToPointsWarnOfTheBossAndFireTheRpg()
    {
        Game.Reset();
        MissionTests.Play("m1_2");
        Host.Player.Run(2f);
        // Holding F for 0.5 s fires the turret; 2.5 s later the script rows have shown the warning
        // and armed the carrier's RPG projector.
        Host.Player.Key(KeyCode.F, true);
        Host.Player.Run(0.5f);
        Host.Player.Key(KeyCode.F, false);
        Host.Player.Run(2.5f);
        AbsCombatantController carrier = Enemy("carrier_1");
        Assert.True(GameObjectPool.Instance.FindComponent<UIWidget>("war_01_warning102").enabled);
        Assert.True(((RpgSkill)carrier.skills.Find(x => x is RpgSkill)).projector.active);
        int hp = Turret.characterInfo.currentHp;
        // Raising the shield before the rocket lands limits the loss to between 20 and 25 HP.
        Host.Player.Key(KeyCode.Space, true);
        Host.Player.Key(KeyCode.Space, false);
        Host.Player.Run(3f);
        Assert.InRange(Turret.characterInfo.currentHp, hp - 25, hp - 20);
        Assert.True(GameObjectPool.Instance.FindComponent<UIPanel>("warningpanel").enabled);
        Host.Player.Run(2f);
        // About 10 s in, the carrier and the UAV stand at their script points, mirrored at x = -8
        // and x = 8.
        Assert.Equal(new Vector3(-8f, 0f, 24f), carrier.transform.position);
        Assert.Equal(new Vector3(8f, 0f, 24f), Enemy("uav_1").transform.position);
    }

    [Fact]
    public void ScriptRows_APointNotInTheSceneFiresWithNoMove()
    {
        Game.Reset();
        // The row is rewritten before Play so the mission loads an action naming point mp_9; after
        // 6 s every trigger has fired, yet the carrier stays at (-4, 0, 30) instead of moving.
        ShooterData.Instance.GetDataItem<AIInfo>("ai_2_1").ai_action = "mp_9,RpgSkill";
        MissionTests.Play("m1_2");
        Host.Player.Run(6f);
        AICarrierController carrier = (AICarrierController)Enemy("carrier_1");
        Assert.True(carrier.Info.IsAllTriggered());
        Assert.Equal(new Vector3(-4f, 0f, 30f), carrier.transform.position);
    }

    [Fact]
    public void Death_ExplodesLeavesAWreckFreesTheCoverAndTheTargetWins()
    {
        MissionTests.Start("m1_3");
        AbsCombatantController target = Enemy("carrier_1");
        AbsBlindage cover = target.blindage;
        // One second after the kill the Target event fires, the mesh hides, a wreck child appears
        // and the cover is held; by 6 s the wreck is gone, the cover is free and the object
        // inactive, and the win follows within 14 s.
        new IntOperator("CURRENT_HP", -200, ValueType.Value).Operate(target);
        Host.Player.Run(1f);
        Assert.Equal("Target", GameContext.Instance.GetKvPref<string>("tmp_event_trigger"));
        Assert.False(target.GetComponent<MeshRenderer>().enabled);
        Assert.NotNull(target.transform.Find("carrier_destroyed"));
        Assert.False(cover.IsAvailable);
        Host.Player.Run(5f);
        Assert.Null(target.transform.Find("carrier_destroyed"));
        Assert.True(cover.IsAvailable);
        Assert.False(target.gameObject.active);
        Host.Player.Run(8f);
        Assert.Equal("STATE_WIN", Game.State);
    }

    [Fact]
    public void Hostage_RunsToCoverAndItsDeathLosesTheMission()
    {
        MissionTests.Start("m1_3");
        AbsCombatantController hostage = Enemy("hostage_1");
        // The hostage starts its run within 0.5 s and reaches (0, 0, 20) by 6.5 s; killing it
        // shows a toast at once, and the loss follows within 6 s.
        Host.Player.Run(0.5f);
        Assert.Equal("H1run_01", hostage.combatantAnimation.currentAnim);
        Host.Player.Run(6f);
        Assert.Equal(new Vector3(0f, 0f, 20f), hostage.transform.position);
        new IntOperator("CURRENT_HP", -200, ValueType.Value).Operate(hostage);
        Host.Player.Run(1f);
        Assert.Equal("Hostage has been killed", UIToaster.Instance.label.text);
        Host.Player.Run(5f);
        Assert.Equal("STATE_LOSE", Game.State);
    }

    [Fact]
    public void Escape_OfADisappearingEnemyLosesTheMission()
    {
        MissionTests.Start("m2_2");
        // Two seconds in, the m2_2 enemy's escape has raised Disappear_failed and its toast, and
        // the loss comes within 8 s more.
        Host.Player.Run(2f);
        Assert.Equal("Disappear_failed", GameContext.Instance.GetKvPref<string>("tmp_event_trigger"));
        Assert.Equal("Target has been escaped", UIToaster.Instance.label.text);
        Host.Player.Run(8f);
        Assert.Equal("STATE_LOSE", Game.State);
    }

    [Fact]
    public void InfoTag_ShowsWhileAimedAndOnASniperMissionOnlyThroughTheScope()
    {
        MissionTests.Start("m1_1");
        Transform camera = GameObjectPool.Instance.Find("PlayerCamera").transform;
        AICarrierController enemy = (AICarrierController)MissionTests.Enemies[0];
        // Aiming one unit above the enemy's origin puts it under the crosshair: on m1_1 the tag
        // shows, while on m1_3 it stays hidden until the camera switches to the sniper action.
        camera.LookAt(enemy.transform.position + Vector3.up);
        Host.Player.Run(0.2f);
        Assert.True(enemy.infoTag.Enabled);

        MissionTests.Start("m1_3");
        camera = GameObjectPool.Instance.Find("PlayerCamera").transform;
        enemy = (AICarrierController)Enemy("carrier_1");
        camera.LookAt(enemy.transform.position + Vector3.up);
        Host.Player.Run(0.2f);
        Assert.False(enemy.infoTag.Enabled);
        CameraAction.Instance.SetCurrentAction(typeof(SniperAction));
        Host.Player.Run(0.2f);
        Assert.True(enemy.infoTag.Enabled);
    }
}
