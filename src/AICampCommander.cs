/*
 * Start sorts the mission's AI rows into two paths. Rows with no gen condition or a whole-second
 * one go to the waiting list, which Update checks against the game timer. Every other row gets a
 * listener that calls Spawn itself. Spawn marks the row as generated, which both Spawn and
 * IsLastEnemy read. It gives each fighter its own copies of its character and weapon rows, then
 * follows it through its events until death removes it from combatants. Disable blocks both spawn
 * paths and stops the behaviour trees.
 */
using System.Collections.Generic;
using System.Reflection;
using Jalrinor.Cs;
using Jalrinor.Excel;
using Jalrinor.Res;
using Jalrinor.Shooter.Messages;
using UnityEngine;

/// <summary>
/// The enemy camp: brings in the mission's AI rows at their spawn points once their gen condition
/// holds (none: when the round starts; a whole number: that many seconds into it; else an
/// expression over GameContext), counts their deaths and orders them to shoot at the player when
/// their aim cooldown allows and the player shows from cover.
/// </summary>
public class AICampCommander : AbsCampCommander
{
    /// <summary>
    /// Rows whose spawn depends only on time. Update removes each row once its time has come.
    /// </summary>
    List<AIInfo> waiting = new List<AIInfo>();
    /// <summary>
    /// Set only by Disable. It stops Update early and makes Spawn ignore later calls, including
    /// calls from condition listeners.
    /// </summary>
    bool disabled;

    public AICampCommander()
    {
        camp = CampType.Enemy;
    }

    void Start()
    {
        MissionInfo mission = SingletonScript<GameManager>.Instance.playingSceneParam.missionInfo;
        foreach (AIInfo info in ShooterData.Instance.SelectAll<AIInfo>())
        {
            if (info.MissionInfo_ID == mission.ID)
            {
                // Spawn skips rows already marked generated, so the mark is cleared here to let
                // this row come in this round.
                info.generated = false;
                info.CalcGen();
                // For a condition of "30", the row waits here until the timer's CurrentTime
                // reaches 30.
                if (string.IsNullOrEmpty(info.gen_condition) || StringUtils.IsInteger(info.gen_condition))
                {
                    waiting.Add(info);
                }
                else
                {
                    info.StartListeningGen(Spawn);
                }
            }
        }
    }

    void OnDestroy()
    {
        // Listening is stopped on every row of the table, not only on this mission's rows.
        foreach (AIInfo info in ShooterData.Instance.SelectAll<AIInfo>())
        {
            info.StopListeningGen();
        }
    }

    void Update()
    {
        Timer timer = SingletonScript<GameManager>.Instance.gameTimer;
        if (disabled || !timer.isRunning)
        {
            return;
        }
        // A copy of the list is walked because rows are removed from waiting inside the loop.
        foreach (AIInfo info in waiting.ToArray())
        {
            // int.Parse is safe here because Start lets only empty or integer conditions into
            // waiting.
            if (string.IsNullOrEmpty(info.gen_condition) || timer.CurrentTime >= int.Parse(info.gen_condition))
            {
                waiting.Remove(info);
                Spawn(info);
            }
        }
        AbsItem player = SingletonScript<GameManager>.Instance.inputController as AbsItem;
        // A copy is walked so that removals from combatants during the loop do not break it.
        foreach (AbsCombatantController combatant in combatants.ToArray())
        {
            // Fighters that are dead, have no state yet, are still running a tick or are hostages
            // get no orders. All are skipped when there is no player.
            if (combatant == null || combatant.CurrentEnum == CombatantStateType.Die || combatant.CurrentEnum == CombatantStateType.None
                || combatant.behaviorTree.currentTickCoroutine != null || IsHostage(combatant) || player == null)
            {
                continue;
            }
            combatant.Target = player;
            // An attack is ordered only when the Aim countdown is complete (at least 1) and the
            // player answers IsShow as true.
            if (combatant.messageTickers.CountDownPercent(MessageType.Aim) >= 1f && player.Handle<bool>(combatant, MessageType.IsShow))
            {
                combatant.messageTickers.Trigger(MessageType.Aim);
                combatant.ChangeState(CombatantStateType.Attack);
            }
        }
    }

    void Spawn(AIInfo info)
    {
        // A row can reach Spawn from both Update and its listener; the generated mark lets it
        // through only once.
        if (disabled || info.generated)
        {
            return;
        }
        info.generated = true;
        // The shallow copy gives this fighter its own currentHp, so the row shared by others of
        // the same character is left unchanged.
        Jalrinor.Excel.CharacterInfo character = Copy(ShooterData.Instance.GetDataItem<Jalrinor.Excel.CharacterInfo>(info.character_id));
        GameObject go = (GameObject)ResManager.Instantiate(character.path);
        // Without a mission point, the fighter keeps the place where Instantiate put it.
        GameObject point = SingletonScript<MissionTerrain>.Instance.FindMissionPoint(info.spawn_id);
        if (point != null)
        {
            go.transform.position = point.transform.position;
            go.transform.rotation = point.transform.rotation;
        }
        AbsCombatantController combatant = go.GetComponent<AbsCombatantController>();
        combatant.camp = camp;
        combatant.characterInfo = character;
        character.currentHp = character.hp;
        if (combatant.weapon != null)
        {
            combatant.weapon.weaponInfo = Copy(ShooterData.Instance.GetWeaponInfo(character.weapon1));
            // Each spawned weapon starts with a full cartridge, taken from its own copied row.
            combatant.weapon.weaponInfo.currentCart = combatant.weapon.weaponInfo.cart;
        }
        IAIInfo ai = combatant as IAIInfo;
        if (ai != null)
        {
            ai.Info = info;
        }
        // When the object is released for recycling, it also leaves the combatants list.
        combatant.recycleItem = new GameObjectRecycle.GoRecycleItem(go, delegate(GameObject released)
        {
            combatants.Remove(combatant);
        });
        combatant.onItemEvent += OnCombatantEvent;
        combatant.Target = SingletonScript<GameManager>.Instance.inputController as AbsItem;
        AddCombatant(combatant);
        AbsBlindage cover = point == null ? null : point.GetComponent<AbsBlindage>();
        // A spawn point that carries cover sends the fighter to Goto that cover. Any other point
        // leaves it Idle.
        combatant.ChangeState(cover == null ? CombatantStateType.Idle : CombatantStateType.Goto, cover);
    }

    /// <summary>
    /// A killed enemy counts to og_enemy_killed and gives its experience and money; a killed
    /// hostage loses the mission.
    /// </summary>
    void OnCombatantEvent(AbsItemController<CombatantStateType> item, CombatantStateType state)
    {
        AbsCombatantController combatant = (AbsCombatantController)item;
        if (state != CombatantStateType.Die)
        {
            return;
        }
        // The dead fighter is dropped at once, so Update and IsLastEnemy stop counting it.
        combatants.Remove(combatant);
        GameContext context = GameContext.Instance;
        if (IsHostage(combatant))
        {
            context.SetKv("tmp_event_trigger", AIInfo.TAG_HOSTAGE);
            return;
        }
        context.player_exp_tmp += combatant.characterInfo.exp;
        context.player_money_tmp += combatant.characterInfo.money;
        // The persisted kill count goes up by one, for example from 3 to 4.
        context.SetKv("og_enemy_killed", context.GetKvPref<int>("og_enemy_killed") + 1);
    }

    static bool IsHostage(AbsCombatantController combatant)
    {
        IAIInfo ai = combatant as IAIInfo;
        // A fighter counts as a hostage by its controller type, or by its row's tag.
        return combatant is AIHostageController || (ai != null && ai.Info != null && AIInfo.TAG_HOSTAGE.Equals(ai.Info.tag));
    }

    /// <summary>
    /// Whether this enemy is the last one: no other is alive (hostages aside) and none is still
    /// to come.
    /// </summary>
    public bool IsLastEnemy(AbsCombatantController enemy)
    {
        MissionInfo mission = SingletonScript<GameManager>.Instance.playingSceneParam.missionInfo;
        foreach (AIInfo info in ShooterData.Instance.SelectAll<AIInfo>())
        {
            // Rows not yet generated are enemies still to come; rows tagged as hostages are left
            // out.
            if (info.MissionInfo_ID == mission.ID && !info.generated && !AIInfo.TAG_HOSTAGE.Equals(info.tag))
            {
                return false;
            }
        }
        foreach (AbsCombatantController combatant in combatants)
        {
            // The enemy asked about is skipped, so the question works while it is dying.
            if (combatant != enemy && combatant.CurrentEnum != CombatantStateType.Die && !IsHostage(combatant))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// A shot from the player's camp warns the enemies; their warning triggers count from then.
    /// </summary>
    public override T Handle<T>(IMessageHandler source, MessageType messageType, params object[] messages)
    {
        if (messageType == MessageType.Warning)
        {
            foreach (AbsCombatantController combatant in combatants)
            {
                IAIInfo ai = combatant as IAIInfo;
                if (ai != null && ai.Info != null)
                {
                    ai.Info.isWarned = true;
                }
            }
        }
        // Every message, Warning included, gets the default value of T.
        return default(T);
    }

    /// <summary>
    /// Stops the enemies for the round's ending.
    /// </summary>
    public void Disable()
    {
        disabled = true;
        foreach (AbsCombatantController combatant in combatants)
        {
            // Only the existing fighters are stopped; the disabled flag keeps new ones from
            // spawning.
            combatant.behaviorTree.StopBt();
        }
    }

    static T Copy<T>(T row)
    {
        // MemberwiseClone is protected, so it is reached by reflection. The result is a shallow
        // copy, and reference fields stay shared.
        return (T)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(row, null);
    }
}
