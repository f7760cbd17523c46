using Jalrinor.Cs;
using Jalrinor.Shooter.Skills;
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using Jalrinor.Ai.BehaviorTree;
using Jalrinor.Excel;
using Jalrinor.Shooter.Messages;
using Jalrinor.Tasks;

public class InputSoldierController : AbsSoldierController, IInputController
{
    public PlayerTag playerTag;

    public List<AbsWeapon> weapons;

    public AbsSkill extraSkill;

    #region 水平操作

    private bool attacking;

    public bool canDrag = true;

    #endregion

    #region 枪和皮肤

    public Transform weaponBack;

    public int weaponIndex = 0;

    #endregion

    public AbsSkill runningSkill;

    public IDisposable runningSkillDisposable;

    private AbsShooterHit aimHit;

    private AbsItem oldAimItem;

    private float dpi = 0.0f;

    public event Action<AbsItem, bool> onAimedTarget;

    public override void Awake()
    {
        base.Awake();

        bodies.Clear();
        bodies.Add(selfTransform.Find("Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1"));
        bodies.Add(selfTransform.Find("Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck"));
        bodies.Add(selfTransform.Find("Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 Head"));

        onItemEvent += OnCombatantEvent;

        var weapon1Id = GameContext.Instance.player_weapon1;
        var weapon2Id = GameContext.Instance.player_weapon2;

        var sceneParam = ShooterSceneParam.GetSceneParam<PlayingSceneParam>("ShooterPlaying");
        if (!sceneParam.missionInfo.isTried && !string.IsNullOrEmpty(sceneParam.missionInfo.support))
        {
            var weaponInfo = ShooterData.Instance.GetWeaponInfo(sceneParam.missionInfo.support);
            if (weaponInfo.type == ShooterData.Instance.Weapon1().type && weaponInfo.power > ShooterData.Instance.Weapon1().power)
            {
                weapon1Id = sceneParam.missionInfo.support;
            }
            else if (weaponInfo.type == ShooterData.Instance.Weapon2().type && weaponInfo.power > ShooterData.Instance.Weapon2().power)
            {
                weapon2Id = sceneParam.missionInfo.support;
            }
        }

        AbsWeapon.CreateWeapon(weapon1Id, weapon1 =>
            {
                AddWeapon(weapon1);
                AbsWeapon.CreateWeapon(weapon2Id, weapon2 =>
                    {
                        AddWeapon(weapon2);
                        ChangeWeapon(weapon2);
                        ChangeWeapon(weapon1);

                        SetSkill(GameContext.Instance.player_skill1, "war_01_item_01", "war_01_item_ring_01", MessageType.UseSkill1);
                        SetSkill(GameContext.Instance.player_skill2, "war_01_item_02", "war_01_item_ring_02", MessageType.UseSkill2);
                        SetSkill(GameContext.Instance.player_skill3, "war_01_item_03", "war_01_item_ring_03", MessageType.UseSkill3);
                        try
                        {
                            if (!string.IsNullOrEmpty(GameContext.Instance.player_skill_extra))
                            {
                                extraSkill = AbsSkill.CreateSkill(GameContext.Instance.player_skill_extra);
                                if (extraSkill != null)
                                {
                                    extraSkill.user = this;
                                    extraSkill.Start();
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }

                        characterInfo.hp = GameContext.Instance.player_hp;
                        characterInfo.currentHp = Get<int>("HP");

                        playerTag = new PlayerTag(this, characterInfo);
                        playerTag.Enabled = true;

                        GameCommander.Instance.FindCampCommander(camp).AddCombatant(this);

                        TaskManager.Instance.Submit(new UIPlayerUpdateGun(weapons[0].weaponInfo.icon_id, weapons[1].weaponInfo.icon_id));

                        UpdateCart();

                        valueDict.Register<int>("POWER", () => weapon1.weaponInfo.power + weapon2.weaponInfo.power);
                    });
            });

#if UNITY_IPHONE || UNITY_ANDROID
        dpi = Screen.dpi;
#endif
    }

    private void SetSkill(string skillId, string iconName, string progressName, MessageType skillMessage)
    {
        var skillInfo = ShooterData.Instance.GetDataItem<SkillInfo>(skillId);
        if (skillInfo != null)
        {
            AbsSkill skill = AbsSkill.CreateSkill(skillInfo);
            AbsSkill.SetSkillIcon(skillInfo, iconName);
            AddSkill(skill);
            messageTickers.AddTicker(skillMessage, skillInfo.cold);

            var itemInfo = ShooterData.Instance.GetItemInfo(skillInfo.ID);

            FuncData<float> progressData = new FuncData<float>();
            var icon = GameObjectPool.Instance.FindComponent<UISprite>(iconName);
            var progress = GameObjectPool.Instance.FindComponent<UISprite>(progressName);
            progressData.func = () =>
            {
                float percent = messageTickers.CountDownPercent(skillMessage);
                if (percent >= 1.0f && itemInfo.count > 0)
                {
                    icon.alpha = 1.0f;
                    progress.alpha = 1.0f;
                }
                else
                {
                    icon.alpha = 0.5f;
                    progress.alpha = 0.5f;
                }
                
                return percent;
            };
            GameObjectPool.Instance.FindComponent<FuncProgress>(progressName).theData = progressData;
        }
    }

    public override void Start()
    {
        base.Start();

        GameObjectPool.Instance.FindComponent<PlayerCampCommader>("_GameCommander").AddCombatant(this);

        transform.position = PlayerBlindageGroup.Instance.playerStart.position;
        blindage = PlayerBlindageGroup.Instance.defaultBlindage;
        ChangeState(CombatantStateType.Goto, blindage);
    }

    public override void Update()
    {
        base.Update();

        if (GetAimHit(out aimHit))
        {
            var aimedResult = false;

            AbsItem item = aimHit.gameObject.GetComponent<AbsItem>();

            if (item != null && aimHit.extraHit == null)
            {
                aimedResult = GameManager.Instance.Handle<bool>(this, item, MessageType.Aimed);
                TaskManager.Instance.Submit(new PlayerAimedTask(aimedResult));

                if (oldAimItem != item)
                {
                    GameManager.Instance.Handle<bool>(this, oldAimItem, MessageType.UnAimed);
                }
                oldAimItem = item;
            }
            else if (item != null && aimHit.extraHit != null)
            {
                AbsItem extraItem = aimHit.extraHit.gameObject.GetComponent<AbsItem>();

                aimedResult = GameManager.Instance.Handle<bool>(this, extraItem, MessageType.AimedExtra);
                TaskManager.Instance.Submit(new PlayerAimedTask(aimedResult));

                if (oldAimItem != item)
                {
                    GameManager.Instance.Handle<bool>(this, oldAimItem, MessageType.UnAimed);
                }
                oldAimItem = item;
            }
            else
            {
                TaskManager.Instance.Submit(new PlayerAimedTask(false));
            }

            if (onAimedTarget != null)
            {
                onAimedTarget(item, aimedResult);
            }
        }
        else
        {
            TaskManager.Instance.Submit(new PlayerAimedTask(false));

            if (onAimedTarget != null)
            {
                onAimedTarget(null, false);
            }
        }

        if (playerTag != null)
        {
            playerTag.Update();
        }
    }

    void OnDestroy()
    {
        try
        {
            GameContext.Instance.player_skill_extra = string.Empty;
            // 技能记得退出
            if (extraSkill != null)
            {
                extraSkill.Stop();
            }
        }
        catch (Exception)
        {
        }
    }

    public virtual bool CanDrag
    {
        get
        {
            return canDrag;
        }
        set
        {
            canDrag = value;
        }
    }

    public void OnDrag(GameObject go, Vector2 delta)
    {
        if (Time.timeScale > 0.0f && CanDrag)
        {
            #region 转动镜头
            if (delta.x >= 1.0f)
            {
                this.Rotate(new Vector3(0.0f, delta.x / ((dpi > 0) ? dpi * 1.5f : 200.0f), 0.0f), 1.0f);
            }

            if (delta.y >= 1.0f)
            {
                this.Rotate(new Vector3(delta.y * -1.0f / ((dpi > 0) ? dpi * 1.5f : 200.0f), 0.0f, 0.0f), 1.0f);
            }

            if (delta.x <= -1.0f)
            {
                this.Rotate(new Vector3(0.0f, delta.x / ((dpi > 0) ? dpi * 1.5f : 200.0f), 0.0f), 1.0f);
            }

            if (delta.y <= -1.0f)
            {
                this.Rotate(new Vector3(delta.y * -1.0f / ((dpi > 0) ? dpi * 1.5f : 200.0f), 0.0f, 0.0f), 1.0f);
            }
            #endregion
        }
    }

    public override void SetAnimInfo(AnimInfo animInfo)
    {
        base.SetAnimInfo(animInfo);

        if (weapon != null)
        {
            weapon.transform.parent = animInfo.handTrans;
            weapon.transform.localPosition = Vector3.zero;
            weapon.transform.localEulerAngles = Vector3.zero;
        }

        SingletonScript<CameraAction>.Instance.SetAnimInfo(animInfo);
    }

    private void SetCurrentAction(ICameraAction cameraAction, params object[] messages)
    {
    }

    private void Rotate(Vector3 offset, float t)
    {
        SingletonScript<CameraAction>.Instance.Rotate(offset, t);
    }

    private void Move(Vector3 offset, float t)
    {
        transform.position = Vector3.Lerp(transform.position, (transform.position + Camera.mainCamera.transform.localRotation * offset), t);

        animation.CrossFade("stand_run_left");
    }

    public override void Handle<T>(IMessageHandler source, SwitchMessage<MessageType, T> switchMessage, params object[] messages)
    {
        switchMessage.Case(MessageType.Hitted, (AbsItem item, AbsShooterHit hit) =>
            {
                SingletonScript<EffectsManager>.Instance.Effect(hit.point, hit.gameObject.transform.rotation, EffectsManager.EffectType.FX_Bloodshot_01, 0.3f);
                
                TaskManager.Instance.Submit(new UIPlayerAttackedTask(item));
                SingletonScript<ShooterGameTricker>.Instance.shakeScale = 0.03f;
                SingletonScript<ShooterGameTricker>.Instance.startShake = true;
            })
            .Case(MessageType.Explode, (Vector3 position) =>
            {
                SingletonScript<ShooterGameTricker>.Instance.shakeScale = Mathf.Max(1.0f - (Vector3.Distance(position, selfTransform.position) / 20.0f), 0.2f);
                SingletonScript<ShooterGameTricker>.Instance.startShake = true;
            })
            .Case(MessageType.Explode, (AbsSkillItem skillItem) =>
            {
                SingletonScript<ShooterGameTricker>.Instance.shakeScale = Mathf.Max(1.0f - (Vector3.Distance(skillItem.gameObject.transform.position, selfTransform.position) / 20.0f), 0.2f);
                SingletonScript<ShooterGameTricker>.Instance.startShake = true;
            })
            .Case(MessageType.Explode, (AbsCombatantController contronller) =>
            {
                SingletonScript<ShooterGameTricker>.Instance.shakeScale = Mathf.Max(1.0f - (Vector3.Distance(contronller.gameObject.transform.position, selfTransform.position) / 20.0f), 0.2f);
                SingletonScript<ShooterGameTricker>.Instance.startShake = true;
            })
            .Case(MessageType.Warning, (GrenadeSkill theSkill) =>
            {
                TaskManager.Instance.Submit(new UIWarningTask("war_01_warning101", 3.0f));
            })
            .Case(MessageType.Warning, (RpgSkill theSkill) =>
            {
                TaskManager.Instance.Submit(new UIWarningTask("war_01_warning102", 3.0f));
            })
            .Case(MessageType.IsShow, () =>
            {
                if (CurrentEnum == CombatantStateType.Crouch)
                {
                    return false;
                }
                return true;
            })
            ;

        base.Handle<T>(source, switchMessage);
    }

    #region 修改成状态
    public override IEnumerator OnTransition(CombatantStateType stateType, ItemInput<CombatantStateType> input)
    {
        IEnumerator coroutine = null;
        switch (stateType)
        {
            case CombatantStateType.Reload:
                coroutine = ReloadCTran();
                break;
            case CombatantStateType.UseSkill:
                coroutine = UseSkillCTran();
                break;
            case CombatantStateType.Attack:
                coroutine = AttackCTran();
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
            yield return SKIP;
        }
    }

    #endregion

    private void OnCombatantEvent(AbsItemController<CombatantStateType> item, CombatantStateType itemStateType)
    {
    }

    #region 攻击
    public override IEnumerator AttackC()
    {
        switch (weapon.weaponInfo.type)
        {
            case 1: GameContext.Instance.og_assault_used = true; break;
            case 2: GameContext.Instance.og_sniper_used = true; break;
        }

        while (Attacking)
        {
            #region 可以攻击
            if (weapon != null)
            {
                IEnumerator coroutine = weapon.Use(this);
                while (coroutine.MoveNext())
                {
                    yield return coroutine.Current;
                }

                if (weapon is SniperGun)
                {
                    SingletonScript<ShooterSoundManager>.Instance.PlayEffect("fx_bullet", false);
                }
            }
            #endregion

            yield return null;
        }
    }

    public IEnumerator AttackCTran()
    {
        Attacking = false;

        yield return SKIP;
    }
    #endregion

    public override IEnumerator AimC()
    {
        IEnumerator coroutine = Show();
        while (coroutine.MoveNext())
        {
            yield return coroutine.Current;
        }
    }

    public override void Recoil(IWeapon weapon)
    {
        TaskManager.Instance.Submit(new UICrossHairScaleTask());

        SingletonScript<CameraAction>.Instance.Recoil(0.1f);

        UpdateCart();
    }

    public override void Damage(IWeapon weapon)
    {
        AbsShooterHit hit = null;
        if (GetAimHit(out hit))
        {
            SingletonScript<GameManager>.Instance.Attack(hit.gameObject, gameObject, hit);
        }

        GameContext.Instance.og_shot_count++;

        UpdateCart();
    }

    public override bool IsShowTrajectory()
    {
        if (weapon is SniperGun)
        {
            return false;
        }

        AbsShooterHit hit = null;
        if (GetAimHit(out hit))
        {
            int atk = this.GetWithParams<int>("ATK", hit);
            var item = hit.gameObject.GetComponent<AbsItem>();
            AbsItemController<CombatantStateType> controller = item as AbsItemController<CombatantStateType>;
            if (SingletonScript<GameCommander>.Instance.IsLastShoot(this, controller, atk))
            {
                return false;
            }
        }

        return base.IsShowTrajectory();
    }

    public override bool IsShowFire()
    {
        return IsShowTrajectory();
    }

    private void UpdateCart()
    {
        GameContext.Instance.SetKv<int>("og_cart_current", weapon.GetWeaponInfo().currentCart);
        GameContext.Instance.SetKv<int>("og_cart", weapon.GetWeaponInfo().cart);
    }

    #region 换弹
    /// <summary>
    /// 换弹
    /// </summary>
    /// <param name="weapon"></param>
    /// <returns></returns>
    public override IEnumerator ReloadC(IWeapon weapon)
    {
        if (weapon.GetWeaponInfo().currentCart < weapon.GetWeaponInfo().cart)
        {
            // 摄像机拉远
            CameraOut();

            WeaponInfo weaponInfo = weapon.GetWeaponInfo();

            float reloadTime = weaponInfo.rld;
            combatantAnimation.CrossFade(currentAnimInfo.reloadAnim);

            TaskManager.Instance.Submit(new UIPlayerReloadTask(true, reloadTime));
            while (reloadTime >= 0)
            {
                reloadTime -= Time.deltaTime;
                yield return null;
            }
            TaskManager.Instance.Submit(new UIPlayerReloadTask(false, 0.0f));

            weaponInfo.currentCart = weaponInfo.cart;

            UpdateCart();
        }
        else
        {
            yield return SKIP;
        }
    }

    public IEnumerator ReloadCTran()
    {
        TaskManager.Instance.Submit(new UIPlayerReloadTask(false, 0.0f));

        UpdateCart();

        yield return SKIP;
    }
    #endregion

    public override Vector3 GetAimPosition()
    {
        AbsShooterHit hit = null;
        if (GetAimHit(out hit))
        {
            return hit.point;
        }
        return Vector3.zero;
    }

    #region 换枪
    /// <summary>
    /// 换枪
    /// </summary>
    /// <returns></returns>
    public override IEnumerator ChangeC()
    {
        string animName = currentAnimInfo.hideChangeAnim;
        string nextAnim = currentAnimInfo.hideAnim;
        switch (TempLastEnum)
        {
            case CombatantStateType.Aim:
            case CombatantStateType.Attack:
                animName = currentAnimInfo.showChangeAnim;
                nextAnim = currentAnimInfo.shootAnim;
                Attacking = false;
                break;
            case CombatantStateType.Change:
                if (combatantAnimation.currentAnim.Contains("stand"))
                {
                    animName = currentAnimInfo.showChangeAnim;
                }
                break;
            case CombatantStateType.Idle:
            case CombatantStateType.Stand:
                animName = currentAnimInfo.showChangeAnim;
                break;
            case CombatantStateType.Crouch:
                break;
        }

        combatantAnimation.CrossFade(animName);

        switch (weapon.weaponInfo.type)
        {
            case 2:
                {
                    // 如果是蹲下的动作，动画长一些, 要推后显示枪
                    if (animName.Contains("crouch"))
                    {
                        yield return new WaitForSeconds(0.3f);
                    }
                    break;
                }
            default:
                {
                    yield return new WaitForSeconds(0.3f);
                    break;
                }
        }
        

        int lastWeaponIndex = weaponIndex;

        weaponIndex = (weaponIndex == 0) ? 1 : 0;

        ChangeWeapon(weapons[weaponIndex]);

        TaskManager.Instance.Submit(new UIPlayerUpdateGun(weapons[weaponIndex].weaponInfo.icon_id, 
            weapons[lastWeaponIndex].weaponInfo.icon_id));

        UpdateCart();

        switch (weapon.weaponInfo.type)
        {
            case 2:
                {
                    yield return new WaitForSeconds(0.5f);
                    break;
                }
            default:
                {
                    break;
                }
        }

        if (!string.IsNullOrEmpty(nextAnim))
        {
            combatantAnimation.CrossFade(nextAnim);
        }

        yield return SKIP;
    }

    public override void ChangeWeapon(IWeapon weapon)
    {
        if (this.weapon != null && weaponBack != null)
        {
            this.weapon.gameObject.transform.parent = weaponBack;

            this.weapon.gameObject.transform.localPosition = Vector3.zero;
            this.weapon.gameObject.transform.localEulerAngles = Vector3.zero;
        }
        AbsWeapon _weapon = (AbsWeapon)weapon;

        _weapon.gameObject.transform.parent = currentAnimInfo == null ? null : currentAnimInfo.handTrans;
        _weapon.gameObject.transform.localPosition = Vector3.zero;
        _weapon.gameObject.transform.localEulerAngles = Vector3.zero;

        _weapon.gameObject.SetActiveRecursively(true);
        this.weapon = _weapon;

        base.ChangeWeapon(weapon);

        combatantAnimation.animation[currentAnimInfo.recoilAnim].speed = combatantAnimation.animation[currentAnimInfo.recoilAnim].length / ((AbsGun)weapon).Interval;

        SingletonScript<CameraAction>.Instance.SetAcc(weapon.GetWeaponInfo().acc);

        SingletonScript<Handler>.Instance.HandleDelay(
        (info) =>
        {
            if (this.weapon.weaponInfo.currentCart <= 0)
            {
                TaskManager.Instance.Submit(new PlayerReloadTask());
            }
        }, 0.3f);
    }

    #endregion

    #region 武器管理

    public virtual void AddWeapon(AbsWeapon weapon)
    {
        if (!weapons.Contains(weapon) && weapon != null)
        {
            weapon.isRandomTrajectory = true;

            weapon.gameObject.transform.parent = currentAnimInfo.handTrans;
            weapon.gameObject.transform.localPosition = Vector3.zero;
            weapon.gameObject.transform.localEulerAngles = Vector3.zero;
            weapon.gameObject.SetActiveRecursively(false);
            weapons.Add(weapon);

            if (weapon is SniperGun)
            {
                SniperGun sniperGun = (SniperGun)weapon;
                Destroy(sniperGun.laserLine);
                sniperGun.laserLine = null;
            }
        }
    }

    public virtual void RemoveWeapon(AbsWeapon weapon)
    {
        if (weapon != null)
        {
            if (weapons.Contains(weapon))
            {
                weapons.Remove(weapon);
            }
            Destroy(weapon.gameObject);
        }
    }
    #endregion

    #region 出现隐藏
    public override IEnumerator ShowC(IBlindage blindage)
    {
        if (combatantAnimation.currentAnim == "stand_shoot_left" ||
           combatantAnimation.currentAnim == "stand_shoot_right" ||
           combatantAnimation.currentAnim == "crouch2stand_left" ||
           combatantAnimation.currentAnim == "crouch2stand_right" ||
           combatantAnimation.currentAnim == "stand_fire_left" ||
           combatantAnimation.currentAnim == "stand_fire_right")
        {
            CameraIn();
        }
        else
        {
            combatantAnimation.CrossFade(currentAnimInfo.showAnim, 0.25f);
            CameraIn();
            yield return new WaitForSeconds(0.3f);
        }

        combatantAnimation.CrossFade(currentAnimInfo.shootAnim, 0.25f);
    }

    public override IEnumerator HideC(IBlindage blindage)
    {
        CameraOut();
        combatantAnimation.CrossFade(currentAnimInfo.hideAnim);
        yield return SKIP;
    }
    #endregion

    public override IEnumerator DieC(params object[] messageParams)
    {
        SingletonScript<ShooterSoundManager>.Instance.PlayEffect("fx_dead", false);

        CameraOut();

        enabled = false;
        running = false;

        navMeshAgent.enabled = false;

        behaviorTree.started = false;

        yield return SKIP;
    }

    #region 技能

    public override bool IsSkillAvailable(int index)
    {
        var skill = GetSkill(index);

        bool isAvailable = base.IsSkillAvailable(index);
        if (!isAvailable)
        {
            return isAvailable;
        }

        switch (index)
        {
            case 0:
                if (GameContext.Instance.player_skill1_extra > 0)
                {
                    isAvailable = true;
                }
                else
                {
                    var itemInfo = ShooterData.Instance.GetItemInfo(skill.skillInfo.ID);
                    if (itemInfo.count <= 0)
                    {
                        isAvailable = false;
                    }
                }
                break;
            case 1:
                if (GameContext.Instance.player_skill2_extra > 0)
                {
                    isAvailable = true;
                }
                else
                {
                    var itemInfo = ShooterData.Instance.GetItemInfo(skill.skillInfo.ID);
                    if (itemInfo.count <= 0)
                    {
                        isAvailable = false;
                    }
                }
                break;
            case 2:
                if (GameContext.Instance.player_skill3_extra > 0)
                {
                    isAvailable = true;
                }
                else
                {
                    var itemInfo = ShooterData.Instance.GetItemInfo(skill.skillInfo.ID);
                    if (itemInfo.count <= 0)
                    {
                        isAvailable = false;
                    }
                }
                break;
        }
        return isAvailable;
    }

    public override IEnumerator UseSkillC(AbsSkill skill)
    {
        IEnumerator coroutine = ShooterMessageHelper.OnTypeC(skill)
            .Case<GrenadeSkill>(UseGrenade)
            .Case<HealSkill>(UseHeal)
            .Case<RpgSkill>(UseRpg)
            .Case<BomberSkill>(UseBomber)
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
            yield return SKIP;
        }

        int skillIndex = GetSkillIndex(skill);
        switch (skillIndex)
        {
            case 0:
            { 
                if (GameContext.Instance.player_skill1_extra > 0)
                {
                    // 额外次数优先消耗
                    GameContext.Instance.player_skill1_extra--;
                }
                else
                {
                    // 否则消耗道具数
                    var itemInfo = ShooterData.Instance.GetItemInfo(skill.skillInfo.ID);
                    ShooterData.Instance.UpdateItemInfo("Use", itemInfo, -1, true, true);
                }
            }
                break;
            case 1:
            {
                if (GameContext.Instance.player_skill2_extra > 0)
                {
                    // 额外次数优先消耗
                    GameContext.Instance.player_skill2_extra--;
                }
                else
                {
                    // 否则消耗道具数
                    var itemInfo = ShooterData.Instance.GetItemInfo(skill.skillInfo.ID);
                    ShooterData.Instance.UpdateItemInfo("Use", itemInfo, -1, true, true);
                }
            }
                break;
            case 2:
            {
                if (GameContext.Instance.player_skill3_extra > 0)
                {
                    // 额外次数优先消耗
                    GameContext.Instance.player_skill3_extra--;
                }
                else
                {
                    // 否则消耗道具数
                    var itemInfo = ShooterData.Instance.GetItemInfo(skill.skillInfo.ID);
                    ShooterData.Instance.UpdateItemInfo("Use", itemInfo, -1, true, true);
                }
            }
                break;
        }

        FlurryLogger.Instance.Booster_Use(skill.skillInfo.ID, GameContext.Instance.st_install_day,
                                  GameContext.Instance.st_mission_max);
    }

    public virtual IEnumerator UseSkillCTran()
    {
        TaskManager.Instance.Submit(new UIPlayerReloadTask(false, 0.0f));

        if (runningSkillDisposable != null)
        {
            runningSkillDisposable.Dispose();
            runningSkillDisposable = null;
        }

        ShooterMessageHelper.OnType(runningSkill)
            .Case<GrenadeSkill>((theSkill) =>
            {
                theSkill.EnableProjector(false);
                theSkill.EnableGrenade(currentAnimInfo.throwHandTrans, false);
            })
            .Case<RpgSkill>((theSkill) =>
            {
                theSkill.EnableProjector(false);
            })
            .Case<BomberSkill>((theSkill) =>
            {
                theSkill.EnableProjector(false);
            })
            ;

        yield return SKIP;
    }

    void TriggerSkill(AbsSkill skill)
    {
        for (int i = 0; i < skills.Count; i++)
        {
            if (skill.Equals(skills[i]))
            {
                switch (i)
                {
                    case 0: messageTickers.Trigger(MessageType.UseSkill1); break;
                    case 1: messageTickers.Trigger(MessageType.UseSkill2); break;
                    case 2: messageTickers.Trigger(MessageType.UseSkill3); break;
                }
            }
        }
    }

    private IEnumerator UseGrenade(GrenadeSkill theSkill)
    {
        combatantAnimation.CrossFade(currentAnimInfo.hideAnim);

        runningSkill = theSkill;

        /** 释放手雷 **/
        CameraOut();

        theSkill.srcPosition = this.selfTransform.position;
        theSkill.EnableProjector(true);

        theSkill.EnableGrenade(currentAnimInfo.throwHandTrans, true);

        Vector3 point = GetProjectorPoint(50);
        theSkill.InitProjector(point);

        IDisposable cd = Observable.EveryUpdate().Subscribe(_ =>
            {
                Vector3 newPoint = GetProjectorPoint(50);
                if (Vector3.Distance(point, newPoint) > 0.1f)
                {
                    point = Vector3.Lerp(point, newPoint, 0.1f);
                }
                theSkill.UpdateProjector(point);
            });
        runningSkillDisposable = cd;

        TaskManager.Instance.Submit(new UIPlayerReloadTask(true, 3.0f));

        yield return new WaitForSeconds(0.5f);

        TaskManager.Instance.Submit(new UIPlayerReloadTask(false, 0.0f));

        combatantAnimation.CrossFade(currentAnimInfo.throwAnim);

        yield return new WaitForSeconds(0.3f);

        cd.Dispose();
        runningSkillDisposable = null;

        theSkill.EnableGrenade(currentAnimInfo.throwHandTrans, false);

        theSkill.srcPosition = currentAnimInfo.throwHandTrans.position;
        theSkill.dstPosition = point;
        theSkill.Start();

        GameContext.Instance.og_grenade_used++;

        yield return new WaitForSeconds(0.3f);

        ChangeWeapon(weapon);
        TriggerSkill(theSkill);
        runningSkill = null;
    }

    private IEnumerator UseBomber(BomberSkill theSkill)
    {
        combatantAnimation.CrossFade(currentAnimInfo.hideAnim);

        runningSkill = theSkill;

        /** 释放炸弹 **/
        CameraOut();

        TaskManager.Instance.Submit(new UIPlayerReloadTask(true, 0.5f));

        AbsShooterHit hit = null;
        GetAimHit(out hit);

        combatantAnimation.CrossFade(currentAnimInfo.throwAnim);

        yield return new WaitForSeconds(0.8f);

        // With nothing aimed at there is no point to bomb, as the RPG does not fire then.
        if (hit != null)
        {
            theSkill.srcPosition = this.selfTransform.position;
            theSkill.dstPosition = hit.point;
            theSkill.Start();
        }

        TriggerSkill(theSkill);
        runningSkill = null;

        GameContext.Instance.og_bomber_used++;

        yield return new WaitForSeconds(0.5f);

        TaskManager.Instance.Submit(new UIPlayerReloadTask(false, 0.0f));
    }

    private IEnumerator UseHeal(HealSkill theSkill)
    {
        CameraOut();

        if (characterInfo.currentHp * 1.0f / (this.Get<int>("HP") * 1.0f) <= 0.05f)
        {
            GameContext.Instance.st_heal_intime++;
        }

        theSkill.target = this;
        theSkill.Start();
        TriggerSkill(theSkill);

        yield return SKIP;
    }

    private IEnumerator UseRpg(RpgSkill theSkill)
    {
        AbsShooterHit hit = null;
        IWeapon weapon = CurrentWeapon();

        string animName = currentAnimInfo.showChangeAnim;
        switch (LastEnum)
        {
            case CombatantStateType.Aim:
            case CombatantStateType.Attack:
                animName = currentAnimInfo.showChangeAnim;
                break;
            case CombatantStateType.Change:
                break;
            case CombatantStateType.Idle:
            case CombatantStateType.Stand:
                animName = currentAnimInfo.showChangeAnim;
                break;
            case CombatantStateType.Crouch:
                animName = currentAnimInfo.hideChangeAnim;
                break;
        }

        combatantAnimation.CrossFade(animName);

        yield return new WaitForSeconds(0.3f);

        if (GetAimHit(out hit))
        {
            SingletonScript<CameraAction>.Instance.SetCurrentAction(typeof(AimAction), hit.point);
        }
        else
        {
            SingletonScript<CameraAction>.Instance.SetCurrentAction(typeof(AimAction));
        }
        ChangeWeapon(rpg);

        combatantAnimation.CrossFade(currentAnimInfo.rpgAnim);

        // 开启火箭筒
        {
            theSkill.EnableProjector(true);
            GetAimHit(out hit);
            if (hit != null)
            {
                theSkill.InitProjector(hit.point);
            }

            IDisposable cd = Observable.EveryUpdate().Subscribe(_ =>
                {
                    GetAimHit(out hit);
                    if (hit != null)
                    {
                        theSkill.UpdateProjector(hit.point);
                    }
                });
            runningSkillDisposable = cd;

            yield return new WaitForSeconds(3.0f);

            cd.Dispose();
            runningSkillDisposable = null;

            if (GetAimHit(out hit) && hit.distance < 100)
            {
                theSkill.target = hit.point;
                theSkill.firePosition = rpg.firePosition;
                theSkill.missile = ((Rpg)rpg).missile;
                theSkill.Start();
            }
        }

        yield return new WaitForSeconds(0.3f);

        ChangeWeapon(weapon);

        TriggerSkill(theSkill);
    }

    #endregion

    #region 镜头拉近拉远
    /// <summary>
    /// 镜头拉近
    /// </summary>
    public virtual void CameraIn()
    {
        if (weapon != null && weapon.weaponInfo != null)
        {
            SingletonScript<ShooterGameTricker>.Instance.idleTime = SingletonScript<ShooterGameTricker>.Instance.idleTime;

            Type actionType = typeof(AimAction);
            switch (weapon.weaponInfo.type)
            {
                case 2:
                {
                    SingletonScript<ShooterSoundManager>.Instance.PlayEffect("fx_zoomin", false);
                    actionType = typeof(SniperAction);
                    TaskManager.Instance.Submit(new UIShowSniperUITask(true));
                    TaskManager.Instance.Submit(new UIShowIdleUITask(false));
                    TaskManager.Instance.Submit(new UIShowAimUITask(false));
                    break;
                }
                default:
                {
                    actionType = typeof(AimAction);
                    TaskManager.Instance.Submit(new UIShowSniperUITask(false));
                    TaskManager.Instance.Submit(new UIShowIdleUITask(false));
                    TaskManager.Instance.Submit(new UIShowAimUITask(true));
                    break;
                }
            }
            AbsShooterHit hit = null;
            if (GetAimHit(out hit))
            {
                SingletonScript<CameraAction>.Instance.SetCurrentAction(actionType, hit.point);
            }
            else
            {
                SingletonScript<CameraAction>.Instance.SetCurrentAction(actionType);
            }
        }
    }

    /// <summary>
    /// 镜头拉远
    /// </summary>
    public virtual void CameraOut()
    {
        if (weapon != null && weapon.weaponInfo != null)
        {
            switch (weapon.weaponInfo.type)
            {
                case 2:
                {
                    SingletonScript<ShooterGameTricker>.Instance.idleTime = SingletonScript<ShooterGameTricker>.Instance.sniperOutTime;
                    TaskManager.Instance.Submit(new UIShowSniperUITask(false));
                    TaskManager.Instance.Submit(new UIShowIdleUITask(true));
                    TaskManager.Instance.Submit(new UIShowAimUITask(false));
                    break;
                }
                default:
                {
                    SingletonScript<ShooterGameTricker>.Instance.idleTime = SingletonScript<ShooterGameTricker>.Instance.idleTime;
                    TaskManager.Instance.Submit(new UIShowSniperUITask(false));
                    TaskManager.Instance.Submit(new UIShowIdleUITask(true));
                    TaskManager.Instance.Submit(new UIShowAimUITask(false));
                    break;
                }
            }

            AbsShooterHit hit = null;

            if (SingletonScript<CameraAction>.Instance.currentAction is SniperAction)
            {
                SingletonScript<ShooterSoundManager>.Instance.PlayEffect("fx_zoomout", false);
            }

            if (GetAimHit(out hit))
            {
                SingletonScript<CameraAction>.Instance.SetCurrentAction(typeof(IdleAction), hit.point);
            }
            else
            {
                SingletonScript<CameraAction>.Instance.SetCurrentAction(typeof(IdleAction));
            }
        }
    }

    /// <summary>
    /// 前进
    /// </summary>
    /// <param name="targetBlindage"></param>
    /// <returns></returns>
    public override IEnumerator GotoC(IBlindage targetBlindage)
    {
        TaskManager.Instance.Submit(new UIShowUIWidgetTask("war_01_btn52", false));
        TaskManager.Instance.Submit(new UIShowUIWidgetTask("war_01_btn51", false));

        CameraOut();

        IEnumerator coroutine = base.GotoC(targetBlindage);
        while (coroutine.MoveNext())
        {
            yield return coroutine.Current;
        }

        yield return SKIP;
    }

    #endregion

    #region 射线碰撞

    static Camera aimCamera;

    static int layerMask = -1;

    public static void ForceHit(bool forceHit, AbsShooterHit hit = null)
    {
        sForceHit = forceHit;
        sResult = forceHit;
        sHit = hit;
    }

    static AbsShooterHit sHit = null;

    static bool sResult = false;

    static float sLastHitTime = 0;

    static bool sForceHit = false;

    public static bool GetAimHit(out AbsShooterHit hit)
    {
        if (sForceHit)
        {
            hit = sHit;
            return true;
        }

        if (Time.realtimeSinceStartup - sLastHitTime > 0.05f)
        {
            sLastHitTime = Time.realtimeSinceStartup;

            if (layerMask == -1)
            {
                layerMask = LayerHelper.ExceptLayer(new int[] { LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("DummyLookAt"), LayerMask.NameToLayer("IK") });
            }

            if (aimCamera == null)
            {
                aimCamera = GameObjectPool.Instance.FindComponent<Camera>("PlayerCamera");
            }

            var result = ShooterHitHelper.Raycast(aimCamera.ScreenPointToRay(GetAimScreenPosition()), out hit, layerMask);
            sHit = hit;
            sResult = result;
            return result;
        }
        hit = sHit;
        return sResult;
    }

    public static Vector3 GetProjectorPoint(float distance)
    {
        AbsShooterHit hit = null;
        GetAimHit(out hit);
        if (hit == null || hit.distance > distance)
        {
            var ray = Camera.main.ScreenPointToRay(GetAimScreenPosition());
            return ray.origin + ray.direction.normalized * distance;
        }
        return hit.point;
    }

    private static Vector2 aimPosition = Vector2.zero;
    public static Vector2 GetAimScreenPosition()
    {
        if (aimPosition == Vector2.zero)
        {
            aimPosition = new Vector2(Screen.width / 2.0f, Screen.height / 2.0f);
        }

        return aimPosition;
    }
    #endregion

    #region 相机控制

    public void Zoom(float value)
    {
    }

    public void Shake(float value)
    {
        SingletonScript<CameraAction>.Instance.Shake(value);
    }

    public void ResetSight()
    {
        
    }
    #endregion

    #region 行为模式
    public override void OnArrive(IBlindage blindage)
    {
        AbsBlindage destBlindage = (AbsBlindage)blindage;
        SingletonScript<CameraAction>.Instance.SetBlindageInfo(destBlindage.blindageInfo);

        TaskManager.Instance.Submit(new UIShowUIWidgetTask("war_01_btn52", destBlindage.LastBlindage != null));
        TaskManager.Instance.Submit(new UIShowUIWidgetTask("war_01_btn51", destBlindage.NextBlindage != null));
        TaskManager.Instance.Submit(new UIShowUIWidgetTask("war_01_btn52box", destBlindage.LastBlindage != null));
        TaskManager.Instance.Submit(new UIShowUIWidgetTask("war_01_btn51box", destBlindage.NextBlindage != null));

        base.OnArrive(blindage);

        SingletonScript<Handler>.Instance.HandleDelay(
        (info) =>
            {
                if (weapon.weaponInfo.currentCart <= 0)
                {
                    TaskManager.Instance.Submit(new PlayerReloadTask());
                }
            }, 0.3f);
    }

    #endregion

    #region OnTick复写

    public override IEnumerator OnTick(CombatantStateType stateType, ItemInput<CombatantStateType> input)
    {
        GameContext.Instance.playerState = stateType;

        IEnumerator coroutine = base.OnTick(stateType, input);
        while (coroutine.MoveNext())
        {
            yield return coroutine.Current;
        }
    }

    #endregion

    #region 水平操作处理
    public bool Attacking
    {
        get
        {
            return attacking;
        }
        set
        {
            attacking = value;
        }
    }
    #endregion

    public override bool IsShowDamage()
    {
        return false;
    }

    public virtual void OnComboTrigger()
    {
        playerTag.combo.ComboTrigger();
    }
}
