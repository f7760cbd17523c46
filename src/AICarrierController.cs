/*
 * Runs an enemy vehicle under a behavior tree. Start sets message tickers scaled by rage, loads up
 * to three skills from data, builds the on-screen enemy info tag and preloads one missile object.
 * Each frame Check advances the AI trigger timers and fires at most one pending trigger, mostly by
 * queuing a state through ChangeState. The tree then calls OnTick and OnTransition, which route
 * Patrol, UseSkill and Attack to coroutines here, with OnTick falling back to the base class for
 * other states. UseRpg, UseSkillCTran and DieC share runningSkill and runningSkillDisposable, so
 * an aiming projector can be torn down when the state changes or the carrier dies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using Jalrinor.Cs;
using Jalrinor.Excel;
using Jalrinor.Res;
using Jalrinor.Shooter.Messages;
using Jalrinor.Shooter.Skills;
using Jalrinor.Tasks;

public class AICarrierController : AbsCarrierController, IAIInfo
{
    /// <summary>
    /// Created in Start, refreshed in LateUpdate, shown or hidden by the Aimed and UnAimed
    /// messages, and torn down in OnDestroy.
    /// </summary>
    [HideInInspector] public AbsUITag infoTag;

    public AbsBlindageGroup blindageGroup;
    public Transform weaponTrans;
    /// <summary>
    /// Loaded once in Start, parked at y = -1 and handed to every RPG shot this carrier fires.
    /// </summary>
    private GameObject missile;

    [SerializeField] protected AIInfo aiInfo;

    /// <summary>
    /// Set by UseRpg while it aims. UseSkillCTran reads it to switch off the projector of a grenade
    /// or RPG skill.
    /// </summary>
    public AbsSkill runningSkill;

    /// <summary>
    /// Per-frame projector subscription made by UseRpg. It is disposed either when the shot
    /// finishes or by UseSkillCTran.
    /// </summary>
    public IDisposable runningSkillDisposable;

    /// <summary>
    /// -1 means the mask has not been built yet. Because it is static, GetAimHit builds it once and
    /// every carrier shares it.
    /// </summary>
    private static int layerMask = -1;

    public AIInfo Info
    {
        get { return aiInfo; }
        set { aiInfo = value; }
    }

    // Use this for initialization
    public override void Start()
    {
        // Each interval is a random base divided by rage. For example, a base of 4 s with rage 2
        // gives a 2 s tick, so a higher rage means more frequent actions, and a rage of 0 gives an
        // infinite interval.
        messageTickers.AddTicker(MessageType.Aim, 1 * UnityEngine.Random.Range(3f, 6f) / characterInfo.rage);
        messageTickers.AddTicker(MessageType.UseGrenade, 1 * UnityEngine.Random.Range(10f, 20f) / characterInfo.rage);
        messageTickers.AddTicker(MessageType.UseRpg, 1 * UnityEngine.Random.Range(10f, 20f) / characterInfo.rage);
        messageTickers.AddTicker(MessageType.UseHeal, 1 * UnityEngine.Random.Range(10f, 20f) / characterInfo.rage);

        // Setting generateTime to zero makes the trigger timers that Check advances count from
        // spawn.
        if (Info != null)
        {
            Info.generateTime = 0;
            Info.CalcAI();
        }

        // Each of the three skill slots is looked up on its own, and a slot whose data item is not
        // found adds no skill.
        SkillInfo skillInfo_1 = ShooterData.Instance.GetDataItem<SkillInfo>(characterInfo.SkillInfo_ID_1);
        if (skillInfo_1 != null)
        {
            var skill = AbsSkill.CreateSkill(skillInfo_1);
            AddSkill(skill);
        }

        SkillInfo skillInfo_2 = ShooterData.Instance.GetDataItem<SkillInfo>(characterInfo.SkillInfo_ID_2);
        if (skillInfo_2 != null)
        {
            var skill = AbsSkill.CreateSkill(skillInfo_2);
            AddSkill(skill);
        }

        SkillInfo skillInfo_3 = ShooterData.Instance.GetDataItem<SkillInfo>(characterInfo.SkillInfo_ID_3);
        if (skillInfo_3 != null)
        {
            var skill = AbsSkill.CreateSkill(skillInfo_3);
            AddSkill(skill);
        }

        // Starting HP comes from the "HP" entry in the value registry, not straight from
        // characterInfo.
        characterInfo.currentHp = Get<int>("HP");

        int missionType = SingletonScript<GameManager>.Instance.playingSceneParam.missionInfo.type;
        //目标infoUI 相关
        var pan = GameObjectPool.Instance.Find(SysInfoManager.IsSysLevelHigh ? "enemy_info_02panel" : "enemy_info_01panel");
        // The template panel chosen by system level is cloned under the same parent, with rotation
        // and scale reset and its UIAnchor switched on.
        var infoPanel = Instantiate(pan) as GameObject;
        infoPanel.transform.parent = pan.transform.parent;
        infoPanel.transform.eulerAngles = Vector3.zero;
        infoPanel.transform.localScale = Vector3.one;
        infoPanel.GetComponent<UIAnchor>().enabled = true;
        // The first flag is true only in mission type 3 when no assault, sniper, bomber or grenade
        // use is recorded. The second flag is simply whether the mission is type 3.
        infoTag = new EnemyTag(this, Camera.main, transform.Find("UITag"), infoPanel, characterInfo, Info, missionType == 3 && !Singleton<GameContext>.Instance.og_assault_used && !Singleton<GameContext>.Instance.og_sniper_used && Singleton<GameContext>.Instance.og_bomber_used <= 0 && !(Singleton<GameContext>.Instance.og_grenade_used > 0), missionType == 3);
        // Registered as a lambda, so every lookup of "ATK" reads the current atk value.
        valueDict.Register<int>("ATK", () => characterInfo.atk);

        missile = ResManager.Instantiate("Prefabs/Skill/WP_RPG_missle") as GameObject;
        missile.gameObject.transform.position = new Vector3(0, -1, 0);
        
        // The base Start runs last, after the tickers, skills, tag and value registrations above
        // are in place.
        base.Start();
    }

    // Update is called once per frame
    public override void Update()
    {
        base.Update();
        // Runs after base.Update each frame, so triggers react to the state the base update has
        // just produced.
        Check();
    }

    /// <summary>
    /// Runs after all Update calls, so the tag is placed using the carrier's position for this
    /// frame.
    /// </summary>
    void LateUpdate()
    {
        if (infoTag != null)
        {
            infoTag.Update();
        }
    }

    public override void OnDestroy()
    {
        if (infoTag != null)
        {
            infoTag.OnDestroy();
        }
    }

    /// <summary>
    /// Only queues NextEnum and its messages for the behavior tree. Nothing is queued when the tree
    /// or its input is missing, or when the last, current or next state is Die, so a late trigger
    /// cannot pull a dying carrier out of Die.
    /// </summary>
    public override void ChangeState(CombatantStateType itemStateType, params object[] messages)
    {
        if (behaviorTree != null && behaviorTree.input != null && behaviorTree.input.LastEnum != CombatantStateType.Die && behaviorTree.input.CurrentEnum != CombatantStateType.Die && behaviorTree.input.NextEnum != CombatantStateType.Die)
        {
            behaviorTree.input.NextEnum = itemStateType;
            behaviorTree.input.messages = messages;
        }
    }


    public override void Handle<T>(IMessageHandler source, SwitchMessage<MessageType, T> switchMessage, params object[] messages)
    {
        switchMessage
            .Case<bool>(MessageType.Aimed, () =>
            {
                // In mission type 3, a scannable tag appears only while the sniper camera action
                // is active, and a non-scannable tag appears on any aim. In every other mission
                // type, aiming always shows the tag.
                switch (SingletonScript<GameManager>.Instance.playingSceneParam.missionInfo.type)
                {
                    case 3:
                        if (infoTag != null)
                        {
                            if (infoTag is EnemyTag && ((EnemyTag) infoTag).isScannable &&
                                SingletonScript<CameraAction>.Instance.IsCameraAction(typeof(SniperAction)))
                            {
                                infoTag.Enabled = true;
                            }

                            else if (infoTag is EnemyTag && !((EnemyTag) infoTag).isScannable)
                            {
                                infoTag.Enabled = true;
                            }
                        }

                        break;
                    default:
                        if (infoTag != null)
                        {
                            infoTag.Enabled = true;
                        }

                        break;
                }


                // Fires the Aimed ticker and answers true, telling the sender the aim was
                // accepted.
                messageTickers.Trigger(MessageType.Aimed);
                return true;
            })
            .Case(MessageType.UnAimed, () =>
            {
                if (infoTag != null)
                {
                    infoTag.Enabled = false;
                }
            })
            .Case<bool>(MessageType.AimedExtra, () => { return false; })
            .Case<bool>(MessageType.IsTarget, () =>
            {
                // True only when the AI info's tag is exactly "Target". Calling Equals on the
                // literal makes a null tag give false.
                if (aiInfo != null && "Target".Equals(aiInfo.tag))
                {
                    return true;
                }

                return false;
            })
            ;
        // The cases above are registered first, then the message is passed on to the base handler.
        base.Handle(source, switchMessage, messages);
    }

    public override IEnumerator OnTick(CombatantStateType stateType, ItemInput<CombatantStateType> input)
    {
        // Patrol and UseSkill get coroutines from this class. UseSkill takes its skill from the
        // first queued message.
        IEnumerator coroutine = null;
        switch (stateType)
        {
            case CombatantStateType.Patrol:
                coroutine = PatrolC();
                break;
            case CombatantStateType.UseSkill:
                coroutine = UseSkillC((AbsSkill) input.messages[0]);
                break;
        }

        // Records whether this class supplied the coroutine, before the base fallback can replace
        // it.
        bool own = coroutine != null;
        if (coroutine == null)
        {
            coroutine = base.OnTick(stateType, input);
        }

        if (coroutine != null)
        {
            // The base handler tells its own states; only Patrol and UseSkill are told here.
            if (own && onItemEvent != null)
            {
                onItemEvent(this, stateType);
            }

            // The chosen coroutine is stepped by hand, so its yields pass through this iterator
            // and keep its timing.
            while (coroutine.MoveNext())
            {
                yield return coroutine.Current;
            }
        }
        else
        {
            // Yields once even when no coroutine exists, so the caller always gets at least one
            // step.
            yield return null;
        }
    }

    /// <summary>
    /// Only Attack and UseSkill have exit steps here. Other states yield once, with no fallback to
    /// the base class.
    /// </summary>
    public override IEnumerator OnTransition(CombatantStateType stateType, ItemInput<CombatantStateType> input)
    {
        IEnumerator coroutine = null;
        switch (stateType)
        {
            case CombatantStateType.Attack:
                coroutine = AttackCTran();
                break;
            case CombatantStateType.UseSkill:
                coroutine = UseSkillCTran();
                break;
        }

        if (coroutine != null)
        {
            while (coroutine.MoveNext())
            {
                yield return coroutine.Current;
            }
        }
        else
        {
            yield return null;
        }
    }

    /// <summary>
    /// The body is empty, so a weapon change requested through this method leaves the carrier's
    /// weapon as it is.
    /// </summary>
    public override void ChangeWeapon(IWeapon weapon)
    {
    }

    public override IEnumerator AttackC()
    {
        // Picks a fresh random aim point and turns the weapon toward it before firing.
        RandomAimPosition();
        weaponTrans.LookAt(GetAimPosition());
        if (weapon != null)
        {
            // Fires again while ammo remains and Random.value > 1 - rage. For example, rage 0.3
            // gives about a 30% chance of another burst each round, and a rage of 1 or more keeps
            // firing nearly until the cartridge runs out.
            do
            {
                var use = weapon.Use(this);
                while (use.MoveNext())
                {
                    yield return use.Current;
                }
            } while (weapon.CartEnough() && UnityEngine.Random.value > 1 - characterInfo.rage);
        }

        yield return null;
    }

    public virtual IEnumerator AttackCTran()
    {
        yield return null;
    }

    public virtual IEnumerator PatrolC()
    {
        // Patrols between the current cover and the cover at the mission point nearest to it, so
        // blindage must be set when patrol starts.
        var mp = SingletonScript<MissionTerrain>.Instance.FindNearest(blindage.gameObject);
        var ba = blindage;
        var bb = mp.GetComponent<AbsBlindage>();
        while (true)
        {
            // Heads for whichever of the two covers it is not at. When WalkTo succeeds it
            // reassigns blindage, so the next pass turns back. When the target is unavailable,
            // blindage is unchanged and the same target is tried again after the wait.
            var tb = (blindage == ba) ? bb : ba;

            var c = WalkTo(tb);
            if (c != null)
            {
                while (c.MoveNext())
                {
                    yield return c.Current;
                }
            }

            // Waits 3 to 10 seconds between legs. The loop has no exit of its own.
            yield return new WaitForSeconds(UnityEngine.Random.Range(3f, 10f));
        }
    }

    public override void Damage(IWeapon w)
    {
        // The weapon argument is not used. The hit comes from a raycast along this carrier's own
        // weapon.
        AbsShooterHit hit = null;
        if (GetAimHit(out hit))
        {
            SingletonScript<GameManager>.Instance.Attack(hit.gameObject, gameObject, hit);
        }
    }

    public override IEnumerator DieC(params object[] messageParams)
    {
        // Starts the skill exit step, which drops any projector subscription and hides the
        // projector of a grenade or RPG in use.
        StartCoroutine(UseSkillCTran());
        SingletonScript<ShooterSoundManager>.Instance.StopEffect(CarrierSound());
        // Clearing running also ends GotoC's movement loop.
        this.running = false;
        navMeshAgent.enabled = false;
        // When the carrier tagged "Target" is destroyed, it publishes "Target" under the event
        // key.
        if (aiInfo != null && "Target".Equals(aiInfo.tag))
        {
            Singleton<GameContext>.Instance.SetKv("tmp_event_trigger", "Target");
        }
        SingletonScript<EffectsManager>.Instance.Effect(selfTransform.position, selfTransform.rotation,
            EffectsManager.EffectType.WFXM_ExplosiveSmokeGroundSmall, 4f);
        SingletonScript<GameManager>.Instance.inputController.Handle(this, MessageType.Explode, this);
        Singleton<TaskManager>.Instance.Submit(new SoundEffectTask("fx_explode2", this.gameObject.transform.position));

        // The live mesh is hidden and a destroyed model is shown in its place for 5 seconds, then
        // the carrier leaves its cover and goes back to the pool.
        this.gameObject.GetComponent<MeshRenderer>().enabled = false;
        var dest = ResManager.Instantiate<GameObject>("Prefabs/Enemy/carrier_destroyed");
        dest.transform.parent = this.transform;
        dest.transform.position = this.gameObject.transform.position;
        dest.transform.rotation = this.gameObject.transform.rotation;
        yield return new WaitForSeconds(5);
        Destroy(dest);
        if (this.blindage != null)
        {
            this.blindage.OnLeave(this);
            this.blindage = null;
        }

        recycleItem.Release();
    }

    private bool GetAimHit(out AbsShooterHit hit)
    {
        if (AICarrierController.layerMask == -1)
        {
            // The mask excludes these four layers, so the shot ray passes through enemies, look-at
            // dummies, IK objects and bullets.
            layerMask = LayerHelper.ExceptLayer(LayerMask.NameToLayer("Enermy"),
                LayerMask.NameToLayer("DummyLookAt"),
                LayerMask.NameToLayer("IK"),
                LayerMask.NameToLayer("Bullet"));
        }

        // The ray starts at the weapon's fire position, so a weapon must be set before Damage is
        // called.
        Ray ray = new Ray(weapon.firePosition.transform.position, weapon.firePosition.transform.forward);

        return ShooterHitHelper.Raycast(ray, out hit, 999, layerMask);
    }

    public override bool IsSkillAvailable(int index)
    {
        // No skill is available while Info reports that not all triggers have fired. Otherwise the
        // base rules decide.
        if (Info != null && !Info.IsAllTriggered())
        {
            return false;
        }

        return base.IsSkillAvailable(index);
    }

    public override IEnumerator UseSkillC(AbsSkill skill)
    {
        // Skills run only on a high system level. Otherwise this coroutine ends without yielding.
        if (SysInfoManager.IsSysLevelHigh)
        {
            // The handler is picked by the skill's runtime type. A skill of any other type gives
            // no coroutine and a single null yield.
            var coroutine = ShooterMessageHelper.OnTypeC(skill)
                .Case<GrenadeSkill>(theSkill => UseGrenade(theSkill))
                .Case<HealSkill>(theSkill => UseHeal(theSkill))
                .Case<RpgSkill>(theSkill => UseRpg(theSkill))
                .coroutine;
            if (coroutine != null)
            {
                while (coroutine.MoveNext())
                {
                    yield return coroutine.Current;
                }
            }
            else
            {
                yield return null;
            }
        }
    }

    public virtual IEnumerator UseSkillCTran()
    {
        // Disposing first stops the per-frame projector updates before the projector is switched
        // off.
        if (runningSkillDisposable != null)
        {
            runningSkillDisposable.Dispose();
            runningSkillDisposable = null;
        }

        ShooterMessageHelper.OnType(runningSkill)
            .Case<GrenadeSkill>(theSkill => { theSkill.EnableProjector(false); })
            .Case<RpgSkill>(theSkill => { theSkill.EnableProjector(false); });
        yield return null;
    }

    private IEnumerator UseGrenade(GrenadeSkill theSkill)
    {
        yield return null;
    }

    private IEnumerator UseHeal(HealSkill theSkill)
    {
        // The heal is aimed at this carrier itself.
        theSkill.target = this;
        
        theSkill.Start();
        yield return null;
    }

    private IEnumerator UseRpg(RpgSkill theSkill)
    {
        if (aimTrans != null)
        {
            // Warns the current target before the shot, and marks the skill as running so an exit
            // step can cancel its projector.
            SingletonScript<GameManager>.Instance.Handle(this, Target, MessageType.Warning, theSkill);
            runningSkill = theSkill;

            // The target point is captured before a new random aim is picked, so the projector and
            // the missile use this point while later attacks get a new one.
            var target = GetAimPosition();
            RandomAimPosition();
            yield return new WaitForSeconds(0.3f);
            theSkill.EnableProjector(true);
            theSkill.InitProjector(target);
            // Keeps the projector on the fixed target every frame until the subscription is
            // disposed.
            IDisposable cd = Observable.EveryUpdate().Subscribe(_ => theSkill.UpdateProjector(target));
            runningSkillDisposable = cd;
            SingletonScript<ShooterSoundManager>.Instance.PlayEffect("fx_rpg", false);
            // The wind-up shortens as rage grows. For example, rage 0.5 waits 2.5 s before firing.
            yield return new WaitForSeconds(3 - characterInfo.rage * 1.0f);
            theSkill.target = target;
            theSkill.firePosition = weapon.firePosition;
            theSkill.missile = missile;
            theSkill.Start();
            // Three seconds after launch, the projector subscription and runningSkill are cleared.
            yield return new WaitForSeconds(3);
            cd.Dispose();
            runningSkillDisposable = null;
            runningSkill = null;
        }
        else
        {
            // Without an aim transform, no RPG is fired and the running skill is cleared.
            runningSkill = null;
            yield return null;
        }
    }

    public virtual void Check()
    {
        // Does nothing once the carrier is in Die.
        if (Info != null && CurrentEnum != CombatantStateType.Die)
        {
            // warningTime grows only while warned, while generateTime always grows. Both use the
            // game's delta time.
            if (Info.isWarned)
            {
                Info.warningTime += SingletonScript<GameManager>.Instance.DeltaTimeGame;
            }

            Info.generateTime += SingletonScript<GameManager>.Instance.DeltaTimeGame;
            // Only one trigger is read per frame, so triggers that become due together fire on
            // consecutive frames.
            var trigger = Info.NextTrigger();
            if (trigger != null)
            {
                switch (trigger.actionName)
                {
                    // Both Disappear variants publish their action name under the event key and
                    // return the carrier to the pool at once.
                    case "Disappear":
                    {
                        trigger.triggered = true;
                        Singleton<GameContext>.Instance.SetKv("tmp_event_trigger", trigger.actionName);
                        recycleItem.Release();
                        break;
                    }
                    case "Disappear_failed":
                    {
                        trigger.triggered = true;
                        Singleton<GameContext>.Instance.SetKv("tmp_event_trigger", trigger.actionName);
                        recycleItem.Release();
                        break;
                    }
                    case "Patrol":
                    {
                        trigger.triggered = true;
                        ChangeState(CombatantStateType.Patrol);
                        
                        break;
                    }
                    case "Idle":
                    {
                        trigger.triggered = true;
                        ChangeState(CombatantStateType.Idle1);
                        break;
                    }
                    case "Boss":
                    {
                        trigger.triggered = true;
                        var bossTask = new UIBossComingTask();
                        Singleton<TaskManager>.Instance.Submit(bossTask);
                        break;
                    }
                    case "GrenadeSkill":
                    {
                        trigger.triggered = true;
                        // The tags tell the behavior tree which skill message started the UseSkill
                        // state. The tree is used directly here, without ChangeState's null
                        // checks.
                        behaviorTree.input.tags = new object[] {MessageType.UseGrenade};
                        ChangeState(CombatantStateType.UseSkill, this.FindSkill<GrenadeSkill>());
                        break;
                    }
                    case "HealSkill":
                    {
                        trigger.triggered = true;
                        behaviorTree.input.tags = new object[] {MessageType.UseHeal};
                        ChangeState(CombatantStateType.UseSkill, (FindSkill<HealSkill>()));
                        break;
                    }
                    case "RpgSkill":
                    {
                        trigger.triggered = true;
                        behaviorTree.input.tags = new object[] {MessageType.UseRpg};
                        ChangeState(CombatantStateType.UseSkill, (FindSkill<RpgSkill>()));
                        break;
                    }
                    case "Gen":
                    {
                        trigger.triggered = true;
                        // Publishes this carrier's AI ID under "carrier_gen".
                        Singleton<GameContext>.Instance.SetKv("carrier_gen", aiInfo.ID);
                        break;
                    }
                    default:
                    {
                        // Any other action name is taken as a mission point name. If that cover is
                        // busy the trigger stays unfired and is tried again next frame. A name
                        // that matches no cover fires the trigger with no move.
                        var mp = SingletonScript<MissionTerrain>.Instance.FindMissionPoint(trigger.actionName);
                        var bl = mp == null ? null : mp.GetComponent<AbsBlindage>();
                        if (bl == null || bl.IsAvailable)
                        {
                            trigger.triggered = true;
                            if (bl != null)
                            {
                                ChangeState(CombatantStateType.Goto, bl);
                            }
                        }

                        break;
                    }
                }
            }
        }
    }

    public override IEnumerator GotoC(IBlindage targetBlindage)
    {
        // running stays true for the move and is cleared at the end. If the target is unavailable,
        // nothing else happens.
        running = true;
        if (targetBlindage != null && targetBlindage.IsAvailable)
        {
            if (blindage != null)
            {
                // Unsubscribes from the old cover's events before leaving it, so its events stop
                // reaching this carrier.
                blindage.onItemEvent -= this.OnBlindageEvent;
                blindage.OnLeave(this);
                OnLeave(blindage);
            }

            targetBlindage.OnPreArrive(this);

            ((AbsBlindage) targetBlindage).onItemEvent += this.OnBlindageEvent;
            var tb = (AbsBlindage) targetBlindage;
            blindage = tb;
            navMeshAgent.enabled = true;

            // Drives toward the cover's shirker position.
            navMeshAgent.SetDestination(tb.shirkerPosition.position);
            yield return null;
            // One frame plus 0.2 s lets the agent compute a path before remainingDistance is read.
            yield return new WaitForSeconds(0.2f);
            // Stops when running is cleared, the state leaves Goto, or the carrier is within 3
            // units of the destination.
            while (running && IsGoto(CurrentEnum) && tb != null && selfTransform != null && navMeshAgent.remainingDistance > 3f && (navMeshAgent.remainingDistance == float.PositiveInfinity || navMeshAgent.pathStatus != NavMeshPathStatus.PathComplete || navMeshAgent.remainingDistance > 0.1f))
            {
                if (Time.timeScale > 0)
                {
                    // The engine sound plays only while the game is not paused.
                    SingletonScript<ShooterSoundManager>.Instance.PlayEffect(CarrierSound(), false);
                }

                targetBlindage.OnGoto(this);
                OnGoto(targetBlindage);
                yield return null;
            }

            if (targetBlindage != null)
            {
                targetBlindage.OnArrive(this);
            }
            // After arriving, the cover's arrival coroutine plays through before OnArrive and the
            // engine sound is stopped.
            var c = OnPreArrive(targetBlindage);
            if (c != null)
            {
                while (c.MoveNext())
                {
                    yield return c.Current;
                }
            }

            OnArrive(targetBlindage);
            SingletonScript<ShooterSoundManager>.Instance.StopEffect(CarrierSound());
        }

        running = false;
        yield return null;
    }

    public virtual IEnumerator WalkTo(IBlindage targetBlindage)
    {
        // Slow patrol move at speed 1. Unlike GotoC, it neither checks the state nor calls this
        // controller's OnLeave.
        if (targetBlindage != null && targetBlindage.IsAvailable)
        {
            if (blindage != null)
            {
                blindage.onItemEvent -= this.OnBlindageEvent;
                blindage.OnLeave(this);
            }

            ((AbsBlindage) targetBlindage).onItemEvent += this.OnBlindageEvent;
            var tb = (AbsBlindage) targetBlindage;
            blindage = tb;
            navMeshAgent.speed = 1f;
            navMeshAgent.enabled = true;

            navMeshAgent.SetDestination(tb.shirkerPosition.position);
            yield return null;
            yield return new WaitForSeconds(0.2f);
            // Walks until within 0.1 units, playing the walk animation.
            while (tb != null && selfTransform != null && navMeshAgent.remainingDistance > 0.1f && (navMeshAgent.remainingDistance == float.PositiveInfinity || navMeshAgent.pathStatus != NavMeshPathStatus.PathComplete || navMeshAgent.remainingDistance > 0.1f))
            {
                targetBlindage.OnGoto(this);
                combatantAnimation.CrossFade("walk");
                yield return null;
            }

            if (targetBlindage != null)
            {
                targetBlindage.OnArrive(this);
            }

            var tr = TargetRotation(tb);
            // Turns toward the cover until within 5 degrees. The blend per frame is deltaTime /
            // changeLegRotateTime, so at 60 fps with 0.5 s that is about 0.033.
            while (selfTransform != null && tb != null && Quaternion.Angle(selfTransform.rotation, tr) > 5f)
            {
                selfTransform.rotation =
                    Quaternion.Lerp(selfTransform.rotation, tr, Time.deltaTime / SingletonScript<ShooterGameTricker>.Instance.changeLegRotateTime);
                yield return null;
            }

            combatantAnimation.CrossFade("idle_01");
        }

        yield return null;
    }

    public virtual void OnWalkTo(IBlindage targetBlindage)
    {
    }

    public override IEnumerator ReloadC(IWeapon weapon)
    {
        // Refills the cartridge to 300 at once, with no reload delay.
        weapon.GetWeaponInfo().currentCart = 300;
        yield return null;
    }

    /// <summary>
    /// The looped engine sound started in GotoC and stopped on arrival and on death. Subclasses can
    /// override it.
    /// </summary>
    public virtual string CarrierSound()
    {
        return "fx_vehicle";
    }
}
