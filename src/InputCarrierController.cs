/*
 * Drives the player's carrier from input: screen drags turn the camera, the F key starts and stops
 * attack tasks, and Space asks for a timed shield. Awake reads stats and the extra skill from
 * GameContext, hides item widgets, and links the shield button's progress display to the Shield
 * cooldown ticker. Each frame, Update polls the keys and the aim hit to send Aimed and UnAimed
 * messages. Attack, reload and transition coroutines override the combatant's state handling and
 * share the Attacking flag. While the isShield flag is set, incoming HP loss is scaled down in
 * OnValueDictChange.
 */
using System;
using System.Collections;
using UnityEngine;
using Jalrinor.Excel;
using Jalrinor.Shooter.Messages;
using Jalrinor.Shooter.Skills;
using Jalrinor.Cs;
using Jalrinor.Tasks;

/// <summary>
/// 输入控制器_载台输入.
/// </summary>
public class InputCarrierController : AbsCarrierController, IInputController
{
    public PlayerTag playerTag;
    public Rotater rotater;

    /// <summary>
    /// Read through the virtual CanDrag property, which OnDrag checks before it turns any drag into
    /// rotation.
    /// </summary>
    public bool canDrag = true;
    public virtual bool CanDrag
    {
        get { return canDrag; }
        set { canDrag = value; }
    }

    /// <summary>
    /// Stays null unless GameContext names an extra skill and AbsSkill.CreateSkill returns one;
    /// OnDestroy stops it.
    /// </summary>
    public AbsSkill extraSkill;

    /// <summary>
    /// Must have "up_01" and "down_01" animations, because Awake and ShieldC play them by name.
    /// </summary>
    public GameObject shieldGo;

    public override void Awake()
    {
        base.Awake();
        //技能准备.
        try
        {
            // Any exception while building or starting the extra skill is swallowed by the empty
            // catch, so the rest of Awake still runs.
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
        catch(Exception)
        {
        }

        //角色信息.
        characterInfo.hp = GameContext.Instance.player_hp;
        // Max HP comes from the context, while current HP is read from this item's own "HP" value.
        characterInfo.currentHp = ((AbsItem)this).Get<int>("HP");
        characterInfo.atk = 100;
        playerTag = new PlayerTag(this, characterInfo);
        playerTag.Enabled = true;

        //进入作战指挥.
        GameCommander.Instance.FindCampCommander(camp).AddCombatant(this);

        //更新弹箱.
        UpdateCart();

        //隐藏ui.
        TaskManager.Instance.Submit(new UIShowUIWidgetTask("war_01_item_01", false));
        TaskManager.Instance.Submit(new UIShowUIWidgetTask("war_01_item_02", false));
        TaskManager.Instance.Submit(new UIShowUIWidgetTask("war_01_item_03", false));
        TaskManager.Instance.Submit(new UIShowUIWidgetTask("war_01_item_bg_01", false));
        TaskManager.Instance.Submit(new UIShowUIWidgetTask("war_01_item_bg_02", false));
        TaskManager.Instance.Submit(new UIShowUIWidgetTask("war_01_item_bg_03", false));
        TaskManager.Instance.Submit(new UIShowUIWidgetTask("war_01_item_ring_01", false));
        TaskManager.Instance.Submit(new UIShowUIWidgetTask("war_01_item_ring_02", false));
        TaskManager.Instance.Submit(new UIShowUIWidgetTask("war_01_item_ring_03", false));
        TaskManager.Instance.Submit(new UIShowUIWidgetTask("war_01_itemnub01", false));
        TaskManager.Instance.Submit(new UIShowUIWidgetTask("war_01_itemnub02", false));
        TaskManager.Instance.Submit(new UIShowUIWidgetTask("war_01_itemnub03", false));
        TaskManager.Instance.Submit(new UIShowUIWidgetTask("war_01_itemnub01extra", false));
        TaskManager.Instance.Submit(new UIShowUIWidgetTask("war_01_itemnub02extra", false));
        TaskManager.Instance.Submit(new UIShowUIWidgetTask("war_01_itemnub03extra", false));
        TaskManager.Instance.Submit(new UIShowUIWidgetTask("war_01_change_01", false));
        TaskManager.Instance.Submit(new UIShowUIWidgetTask("war_01_bg01", false));
        TaskManager.Instance.Submit(new UIShowUIWidgetTask("war_01_bg02", false));

        //取消护盾.
        messageTickers.AddTicker(MessageType.Shield, Jalrinor.Cs.Singleton<GameContext>.Instance.player_shield_cold);
        // ClampForever holds the last frame of each clip, so the shield stays raised or lowered
        // until the other clip plays.
        shieldGo.animation["up_01"].wrapMode = WrapMode.ClampForever;
        shieldGo.animation["down_01"].wrapMode = WrapMode.ClampForever;
        // The shield starts out lowered, to match isShield being false.
        shieldGo.animation.Play("down_01", PlayMode.StopAll);

        //按钮.
        GameObjectPool.Instance.FindComponent<UISprite>("war_01_crouch_01").enabled = false;
        GameObjectPool.Instance.FindComponent<BoxCollider>("war_01_crouch_01").enabled = false;
        GameObjectPool.Instance.FindComponent<UISprite>("war_01_shield_01").enabled = true;
        GameObjectPool.Instance.FindComponent<BoxCollider>("war_01_shield_01").enabled = true;
        var b0 = new FuncData<float>();
        var icon = GameObjectPool.Instance.FindComponent<UISprite>("war_01_shield_01");
        // The progress component polls this function; the icon is fully opaque only when the
        // Shield cooldown reports 1 or more, and half transparent otherwise.
        b0.func = () =>
        {
            var p = messageTickers.CountDownPercent(MessageType.Shield);
            if(p >= 1f)
            {
                icon.alpha = 1f;
            }
            else
            {
                icon.alpha = 0.5f;
            }
            return p;
        };
        GameObjectPool.Instance.FindComponent<FuncProgress>("war_01_shield_01").theData = b0;

        //DPI屏幕密度,1in(0.0254m，25.4mm)长度内像素点的总数，像素密度越大的，画面越细腻。
        dpi = Screen.dpi;
    }

    public override void Start()
    {
        base.Start();
        // Replaces any inherited body list with the single "carrier_body" child.
        bodies.Clear();
        bodies.Add(transform.FindChild("carrier_body"));

        //进入作战指挥.
        GameObjectPool.Instance.FindComponent<PlayerCampCommader>("_GameCommander").AddCombatant(this);

        //设置遮挡.
        blindage = AbsSingletonBlindageGroup<PlayerBlindageGroup>.Instance.defaultBlindage;

        //更新ui.
        TaskManager.Instance.Submit(new UIShowSniperUITask(false));
        TaskManager.Instance.Submit(new UIShowIdleUITask(true));
        TaskManager.Instance.Submit(new UIShowAimUITask(false));
        // Turns on random trajectories for this carrier's weapon.
        weapon.isRandomTrajectory = true;
    }

    public override void Update()
    {
        base.Update();


        // Key-down and key-up of F submit attack start and stop tasks; because this is an else-if
        // chain, Space release is checked only on frames where F neither went down nor came up.
        if(Input.GetKeyDown(KeyCode.F))
        {
            TaskManager.Instance.Submit(new PlayerAttackTask(true));
        }
        else if(Input.GetKeyUp(KeyCode.F))
        {
            TaskManager.Instance.Submit(new PlayerAttackTask(false));
        }

        //自己的脉冲护盾.
        else if(Input.GetKeyUp(KeyCode.Space))
        {
            TaskManager.Instance.Submit(new PlayerShield());
        }

        //提示瞄准.
        if(InputSoldierController.GetAimHit(out aimHit))
        {
            var ai = aimHit.gameObject.GetComponent<AbsItem>();
            if(ai != null && aimHit.extraHit == null)
            {
                TaskManager.Instance.Submit(new PlayerAimedTask(GameManager.Instance.Handle<bool>(this, ai, MessageType.Aimed)));
                if(oldAimItem != ai)
                {
                    GameManager.Instance.Handle<bool>(this, oldAimItem, MessageType.UnAimed);
                }
                oldAimItem = ai;
            }
            else if(ai != null && aimHit.extraHit != null)
            {
                var ai2 = aimHit.extraHit.gameObject.GetComponent<AbsItem>();
                TaskManager.Instance.Submit(new PlayerAimedTask(GameManager.Instance.Handle<bool>(this, ai2, MessageType.AimedExtra)));
                // oldAimItem tracks the main hit item, not the extra one, so UnAimed goes out only
                // when the main target changes.
                if(oldAimItem != ai)
                {
                    GameManager.Instance.Handle<bool>(this, oldAimItem, MessageType.UnAimed);
                }
                oldAimItem = ai;
            }
            else
            {
                // A hit that has no AbsItem, or no hit at all, clears the aimed UI.
                TaskManager.Instance.Submit(new PlayerAimedTask(false));
            }
        }
        else
        {
            TaskManager.Instance.Submit(new PlayerAimedTask(false));
        }

        // The player tag is updated last, after the input and aim handling for this frame.
        playerTag.Update();
    }

    void OnDestroy()
    {
        try
        {
            // Clears the chosen extra skill in the shared context, so a later carrier's Awake will
            // not create it again unless it is set anew.
            GameContext.Instance.player_skill_extra = string.Empty;
            if(extraSkill != null)
            {
                extraSkill.Stop();
            }
        }
        catch(Exception)
        {
        }
    }

    /// <summary>
    /// 处理.
    /// </summary>
    public override void Handle<T>(IMessageHandler source, SwitchMessage<MessageType, T> switchMessage, params object[] messages)
    {
        // Each Case runs only when both the message type and the payload types match; all messages
        // then also go to the base handler.
        switchMessage
        .Case<AbsItem, AbsShooterHit>(MessageType.Hitted, (item, hit) =>
        {
            TaskManager.Instance.Submit(new UIPlayerAttackedTask(item));
            SingletonScript<ShooterGameTricker>.Instance.shakeScale = 0.03f;
            SingletonScript<ShooterGameTricker>.Instance.startShake = true;
        })
        .Case<Vector3>(MessageType.Explode, position =>
        {
            // Shake strength falls off with distance and has a floor of 0.2: an explosion 5 units
            // away gives 1 - 5/20 = 0.75, while one 18 units away would give 0.1 and is raised to
            // 0.2.
            SingletonScript<ShooterGameTricker>.Instance.shakeScale = Mathf.Max(1f - Vector3.Distance(position, selfTransform.position) / 20, 0.2f);
            SingletonScript<ShooterGameTricker>.Instance.startShake = true;
            // The attacked UI appears only for explosions this carrier did not send itself.
            if (source != this)
            {
                TaskManager.Instance.Submit(new UIPlayerAttackedTask(null));
            }
        })
        .Case<AbsSkillItem>(MessageType.Explode, skillItem =>
        {
            SingletonScript<ShooterGameTricker>.Instance.shakeScale = Mathf.Max(1f - Vector3.Distance(skillItem.gameObject.transform.position, selfTransform.position) / 20, 0.2f);
            SingletonScript<ShooterGameTricker>.Instance.startShake = true;
            if (source != this)
            {
                TaskManager.Instance.Submit(new UIPlayerAttackedTask(null));
            }
        })
        .Case<GrenadeSkill>(MessageType.Warning, theSkill =>
        {
            TaskManager.Instance.Submit(new UIWarningTask("war_01_warning101", 3f));
        })
        .Case<RpgSkill>(MessageType.Warning, theSkill =>
        {
            TaskManager.Instance.Submit(new UIWarningTask("war_01_warning102", 3f));
        });
        base.Handle(source, switchMessage);
    }

    /// <summary>
    /// 射击位置.
    /// </summary>
    public override Vector3 GetAimPosition()
    {
        AbsShooterHit hit = null;
        if(InputSoldierController.GetAimHit(out hit))
        {
            return hit.point;
        }
        return Vector3.zero;
    }

    public void OnDrag(GameObject go, Vector2 delta)
    {
        if(Time.timeScale <= 0 || !CanDrag)
        {
            return;
        }
        var offset_x = 0f;
        var offset_y = 0f;

        // Drags smaller than one unit on an axis leave that axis at zero; with dpi 320 the divisor
        // is 480, so a 48-unit horizontal drag gives 0.1.
        if(delta.x >= 1)
        {
            offset_x = delta.x / (dpi > 0 ? (dpi * 1.5f) : 200f);
        }
        if(delta.y >= 1)
        {
            // Vertical movement is negated before being divided by the same divisor.
            offset_y = (delta.y * -1) / (dpi > 0 ? (dpi * 1.5f) : 200f);
        }
        if(delta.x <= -1)
        {
            offset_x = delta.x / (dpi > 0 ? (dpi * 1.5f) : 200f);
        }
        if(delta.y <= -1)
        {
            offset_y = (delta.y * -1) / (dpi > 0 ? (dpi * 1.5f) : 200f);
        }
        // The vertical offset goes into the first component and the horizontal one into the
        // second, so vertical drags feed the first rotation axis and horizontal drags the second.
        Rotate(new Vector3(offset_y, offset_x), 1);
    }

    /// <summary>
    /// 转动载台.
    /// </summary>
    private void Rotate(Vector3 offset, float t)
    {
        CameraAction.Instance.Rotate(offset, t);
    }

    /// <summary>
    /// 改变状态.
    /// </summary>
    public override void ChangeState(CombatantStateType itemStateType, params object[] messages)
    {
        switch(itemStateType)
        {
#region 攻击.
            case CombatantStateType.Attack:
                // Attack cannot start while dying or reloading; the early return keeps the base
                // state change from running for Attack.
                if((CurrentEnum != CombatantStateType.Die)
                && (CurrentEnum != CombatantStateType.Reload))
                {
                    RestartWithState(itemStateType, messages);
                }
                return;
#endregion
            default:
                break;
        }
        base.ChangeState(itemStateType, messages);
    }

    #region 攻击状态.
    //攻击状态.
    public override IEnumerator AttackC()
    {
        //ui.
        TaskManager.Instance.Submit(new UIShowIdleUITask(false));
        TaskManager.Instance.Submit(new UIShowAimUITask(true));

        // Narrows the strafe field of view to 40 while firing; the end of the loop and AttackCTran
        // restore it to 55.
        SingletonScript<ShooterGameTricker>.Instance.strafeFov = 40.0f;

        //射击时超速旋转.
        rotater.start = true;
        SingletonScript<ShooterSoundManager>.Instance.PlayEffect("fx_gatlin", false);

        //等待.
        yield return new WaitForSeconds(0.3f);
        while(Attacking)
        {
            if(weapon != null)
            {
                // Runs the weapon's Use coroutine to the end on each pass, then waits one frame,
                // until Attacking turns false.
                var cc = weapon.Use(this);
                while(cc.MoveNext())
                {
                    yield return cc.Current;
                }
            }
            yield return null;
        }

        SingletonScript<ShooterSoundManager>.Instance.StopEffect("fx_gatlin");
        rotater.start = false;

        // Once firing stops, the state goes back to Aim, so a later F press can attack again.
        behaviorTree.input.CurrentEnum = CombatantStateType.Aim;
        SingletonScript<ShooterGameTricker>.Instance.strafeFov = 55.0f;

        //ui.
        TaskManager.Instance.Submit(new UIShowIdleUITask(true));
        TaskManager.Instance.Submit(new UIShowAimUITask(false));
        yield return null;
    }

    /// <summary>
    /// Cleanup when leaving Attack through a transition: it clears Attacking so the AttackC loop
    /// ends, and resets the sound, rotater, FOV and UI the same way.
    /// </summary>
    public IEnumerator AttackCTran()
    {
        //ui.
        TaskManager.Instance.Submit(new UIShowIdleUITask(true));
        TaskManager.Instance.Submit(new UIShowAimUITask(false));

        SingletonScript<ShooterSoundManager>.Instance.StopEffect("fx_gatlin");

        rotater.start = false;
        Attacking = false;
        SingletonScript<ShooterGameTricker>.Instance.strafeFov = 55.0f;
        yield return null;
    }
    #endregion

    public override IEnumerator ReloadC(IWeapon weapon)
    {
        var weaponInfo = weapon.GetWeaponInfo();
        // A full magazine skips the reload and only yields one frame before the state returns to
        // Aim.
        if(weaponInfo.currentCart < weaponInfo.cart)
        {
            float reloadTime = weaponInfo.rld;

            //ui.
            TaskManager.Instance.Submit(new UIPlayerReloadTask(true, reloadTime));
            yield return new WaitForSeconds(reloadTime);

            TaskManager.Instance.Submit(new UIPlayerReloadTask(false, 0));
            // The magazine is refilled only after the full reload time has passed, then the new
            // counts are published.
            weaponInfo.currentCart = weaponInfo.cart;
            GameObjectPool.Instance.FindComponent<UISprite>("war_01_ring_02").enabled = false;
            UpdateCart();
        }
        else
        {
            yield return null;
        }
        // As when firing ends, the state returns to Aim, so F fires again.
        behaviorTree.input.CurrentEnum = CombatantStateType.Aim;
    }

    public override void Recoil(IWeapon weapon)
    {
        // Each recoil scales the crosshair, kicks the camera by 0.1 and republishes the ammo
        // counts.
        TaskManager.Instance.Submit(new UICrossHairScaleTask());
        SingletonScript<CameraAction>.Instance.Recoil(0.1f);
        UpdateCart();
    }

    public override void Damage(IWeapon weapon)
    {
        AbsShooterHit hit = null;
        // Damage goes to whatever is under the crosshair when the shot happens; the shot counter
        // rises even when nothing is hit.
        if(InputSoldierController.GetAimHit(out hit))
        {
            SingletonScript<GameManager>.Instance.Attack(hit.gameObject, gameObject, hit);
        }
        Singleton<GameContext>.Instance.og_shot_count++;
        UpdateCart();
    }

    private void UpdateCart()
    {
        // Publishes the current and maximum magazine counts to the context as "og_cart_current"
        // and "og_cart".
        Singleton<GameContext>.Instance.SetKv<int>("og_cart_current", weapon.GetWeaponInfo().currentCart);
        Singleton<GameContext>.Instance.SetKv<int>("og_cart", weapon.GetWeaponInfo().cart);
    }

    #region .
    //当前按键.
    public bool Attacking{ get { return attacking; } set { attacking = value; } }

    // 开火指示.
    private AbsShooterHit aimHit;
    private AbsItem oldAimItem;

    /// <summary>
    /// Set once in Awake from Screen.dpi and used as the drag sensitivity divisor (dpi * 1.5).
    /// </summary>
    private float dpi;
    private bool attacking;
    /// <summary>
    /// True only while ShieldC is between raising and lowering the shield.
    /// </summary>
    private bool isShield;
    #endregion

    public override IEnumerator OnTransition(CombatantStateType stateType, ItemInput<CombatantStateType> input)
    {
        // Only Attack has an exit routine; every other state just yields one frame.
        IEnumerator cc = null;
        switch(stateType)
        {
            case CombatantStateType.Attack:
                cc = AttackCTran();
                break;
            default:
                break;
        }
        if(cc != null)
        {
            while(cc.MoveNext())
            {
                yield return cc.Current;
            }
        }
        else
        {
            yield return null;
        }
    }

    public override void OnArrive(IBlindage blindage)
    {
        var ab = (AbsBlindage)blindage;
        // Hands the blindage info to the camera and hides the btn51 and btn52 widgets before the
        // base arrival logic runs.
        CameraAction.Instance.SetBlindageInfo(ab.blindageInfo);
        //ui.
        TaskManager.Instance.Submit(new UIShowUIWidgetTask("war_01_btn52", false));
        TaskManager.Instance.Submit(new UIShowUIWidgetTask("war_01_btn51", false));
        TaskManager.Instance.Submit(new UIShowUIWidgetTask("war_01_btn52box", false));
        TaskManager.Instance.Submit(new UIShowUIWidgetTask("war_01_btn51box", false));
        base.OnArrive(blindage);
    }

    public void Shield()
    {
        // Does nothing while the Shield cooldown ticker is running or a shield is already up.
        if(!messageTickers.IsRunning(MessageType.Shield) && !isShield)
        {
            StartCoroutine(ShieldC());
        }
    }

    public IEnumerator ShieldC()
    {
        shieldGo.animation.Play("up_01", PlayMode.StopAll);
        // The cooldown ticker starts when the shield goes up, not when it comes down.
        messageTickers.Trigger(MessageType.Shield);
        isShield = true;
        // The shield stays up for player_shield_time seconds.
        yield return new WaitForSeconds(GameContext.Instance.player_shield_time);
        isShield = false;
        shieldGo.animation.Play("down_01", PlayMode.StopAll);
    }

    public override void OnValueDictChange<T>(string key, ref T value, T oldValue = default(T), AbsOperator valueOperator = null)
    {
        // Only CURRENT_HP changes made while the shield is up are changed; all other keys and
        // unshielded changes pass to the base unchanged.
        if("CURRENT_HP".Equals(key))
        {
            if(isShield)
            {
                var v0 = (int)Convert.ToInt32(value);
                var o0 = (int)Convert.ToInt32(oldValue);
                var delta = o0 - v0;
                // Scales the loss by (1 - player_shield_def): old 100, new 60, def 0.75 gives a
                // loss of 40, reduced to (int)(0.25 * 40) = 10, so 90 is stored; a rise in HP
                // gives a negative delta and is scaled the same way.
                delta = (int)((1f - GameContext.Instance.player_shield_def) * delta);
                // Converts back to T so the ref value keeps the caller's type.
                var t0 = (T)Convert.ChangeType(o0 - delta, typeof(T));
                value = t0;
                base.OnValueDictChange(key, ref value, oldValue, valueOperator);
            }
            else
            {
                base.OnValueDictChange(key, ref value, oldValue, valueOperator);
            }
        }
        else
        {
            base.OnValueDictChange(key, ref value, oldValue, valueOperator);
        }
    }

    public override IEnumerator OnTick(CombatantStateType stateType, ItemInput<CombatantStateType> input)
    {
        // Records the current state in the shared context before the base tick routine runs.
        GameContext.Instance.playerState = stateType;
        var cc = base.OnTick(stateType, input);
        while(cc.MoveNext())
        {
            yield return cc.Current;
        }
    }

    public override bool IsShowDamage()
    {
        // Returns false in every case.
        return false;
    }

    #region .
    public virtual void OnComboTrigger()
    {
        // Passes combo triggers to the player tag's combo object.
        playerTag.combo.ComboTrigger();
    }
    #endregion
}
