/*
 * Shared base for combat characters. Awake registers the character's values in a dictionary: an
 * attack roll, a crit flag, and hit points scaled by multipliers. The class keeps lists of skills
 * and weapons and runs behaviour as a state machine, where OnTick maps each CombatantStateType to
 * a coroutine supplied here or by a subclass. Damage arrives as a write to CURRENT_HP;
 * OnValueDictChange then animates a floating damage label, updates kill counters in GameContext
 * and, at zero or below, restarts the behaviour tree in Die. Movement between cover goes through
 * GotoC, which moves the character to the target blindage with the NavMeshAgent and turns it to
 * face the way the cover faces.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;
using System.Collections.Generic;
using Jalrinor.Excel;
using Jalrinor.Cs;
using Jalrinor.Shooter.Skills;
using Jalrinor.Shooter.Messages;
using Jalrinor.Res;

//角色公用控制脚本
public abstract class AbsCombatantController : AbsItemController<CombatantStateType> ,IShirker ,ICombatant ,ISkillUser, IWeaponHolder
{
	/// <summary>
	/// Compared against ShooterSkinnedMeshHit.hitTag in GetWithParams and OnValueDictChange to
	/// choose head, body or leg handling.
	/// </summary>
	public const string HIT_TAG_HEAD = "Head";
	public const string HIT_TAG_BODY = "Body";
	public const string HIT_TAG_LEGS = "Legs";
	
	/// <summary>
	/// Holds currentHp, hp and power, which the keys registered in Awake read and write.
	/// </summary>
	public Jalrinor.Excel.CharacterInfo characterInfo;
	//武器
	public AbsWeapon weapon;
	//武器
	public List<AbsWeapon> weapons;
	//技能
	public List<AbsSkill> skills;
	//掩体
	public AbsBlindage blindage;
	public NavMeshAgent navMeshAgent;
	public CombatantAnimation combatantAnimation;
	public GameObjectRecycle.GoRecycleItem recycleItem;
	
	/// <summary>
	/// Written by each ATK roll and read back through IS_CRI, so it reflects only the most recent
	/// roll.
	/// </summary>
	public bool isCri = false;
	/// <summary>
	/// Set when GotoC starts and cleared when it ends; both movement loops in GotoC stop once it is
	/// false.
	/// </summary>
	protected bool running = false;//是否正在移动中

	/// <summary>
	/// Chosen by RandomAimPosition from the target's body; GetAimPosition returns Vector3.zero
	/// while it is null.
	/// </summary>
	public Transform aimTrans;//射击目标部位
	
	public abstract IEnumerator IdleC();
	
	public abstract IEnumerator StandC();
	
	public abstract IEnumerator CrouchC();
	
	public abstract IEnumerator ChangeC();
	
	public abstract IEnumerator ReloadC(IWeapon weapon);
	
	public abstract IEnumerator ShowC(IBlindage blindage);
	
	public abstract IEnumerator HideC(IBlindage blindage);

	public abstract void OnLeave(IBlindage blindage);

	public abstract void OnGoto(IBlindage blindage);

	public abstract IEnumerator OnPreArrive(IBlindage blindage);
	
	public abstract void OnArrive(IBlindage blindage);
	
	public abstract IEnumerator AttackC();
	
	public abstract IEnumerator AimC();

	public abstract IEnumerator UseSkillC(AbsSkill skill);

	public override void Awake(){
		base.Awake();
		
		selfTransform = transform;
		combatantAnimation = GetComponent<CombatantAnimation>();

		navMeshAgent = GetComponent<NavMeshAgent>();

		// Both multipliers start at 1, so ATK and HP equal the raw values until something changes
		// them.
		Set<float>("SCALE_ATK", 1);

		Set<float>("SCALE_HP", 1);

		valueDict.Register<int>("ATK", ()=>{
			float multiple = 1;
			// weaponInfo.cri is a percentage: cri 25 becomes 0.25, so a Random.value at or below
			// 0.25 doubles the damage.
			if (UnityEngine.Random.value <= this.weapon.weaponInfo.cri/100.0f)
			{
				isCri = true;
				multiple = 2;
			}else{
				isCri = false;
				multiple = 1;
			}
			// The roll is uniform over dmg·(1±dmg_range), then scaled by SCALE_ATK and the crit
			// multiple and truncated. Example: dmg 100, dmg_range 0.1, SCALE_ATK 1 and a crit give
			// 90..110 times 2, so a roll of 104.7 becomes 209.
			int damage = (int)(UnityEngine.Random.Range(weapon.weaponInfo.dmg * (1-weapon.weaponInfo.dmg_range), weapon.weaponInfo.dmg * (1 + weapon.weaponInfo.dmg_range) ) * Get<float>("SCALE_ATK") * multiple);
			return damage;
		});

		valueDict.Register<bool>("IS_CRI", ()=>isCri);

		valueDict.Register<int>("CURRENT_HP", ()=>characterInfo.currentHp, value=>characterInfo.currentHp = value);
		
		// The read scales stored hp by SCALE_HP and the write divides it back out: with SCALE_HP
		// 1.5 and hp 200 it reads 300, and writing 300 stores 200. CURRENT_HP is not scaled.
		valueDict.Register<int>("HP", ()=>(int)(characterInfo.hp*Get<float>("SCALE_HP")), value=>characterInfo.hp = (int)(value /Get<float>("SCALE_HP")));
		
		// Reads through Target, so this key needs a target to be set when it is read.
		valueDict.Register<int>("TARGET_POWER", ()=>Target.Get<int>("POWER"));
		
		valueDict.Register<int>("POWER", ()=>characterInfo.power);
	}

	/// <summary>
	/// Advances messageTickers each frame when present; IsSkillAvailable reads their countdowns.
	/// </summary>
	public virtual void Update(){
		if (messageTickers != null) {
			messageTickers.Update ();
		}
	}

	public virtual void OnDestroy(){
		for (int i = 0; i < skills.Count; i++) {
			skills[i].OnDestroy();
		}
	}

	/// <summary>
	/// Null and already-listed skills are skipped. Passive skills start as soon as they are added;
	/// other skills only get bound to this user.
	/// </summary>
	public virtual void AddSkill(AbsSkill skill){
		if (!skills.Contains(skill) && skill!=null) {
			skill.user = this;
			if(skill is AbsPassiveSkill){
				skill.Start();
			}
			skills.Add(skill);
		}
	}
	
	public virtual void RemoveSkill(AbsSkill skill){
		if (skills.Contains(skill) && skill!=null) {
			skills.Remove(skill);
		}
	}
	
	/// <summary>
	/// Returns the first skill in list order that is a T, subclasses included, or null when none
	/// match.
	/// </summary>
	public virtual T FindSkill<T> () where T : AbsSkill{
		for (int i = 0; i < skills.Count; i++) {
			AbsSkill skill = skills[i];
			if(skill is T){
				return skill as T;
			}
		}
		return default(T);
	}
	
	/// <summary>
	/// Returns null when the list is null or empty, or when the index is past its end.
	/// </summary>
	public virtual AbsSkill GetSkill(int index){
		if(skills != null && skills.Count>0 && skills.Count > index){
			return skills[index];
		}
		return null;
	}
	
	/// <summary>
	/// The integer Random.Range picks from 0..Count-1; for an empty list it passes 0 and GetSkill
	/// returns null.
	/// </summary>
	public virtual AbsSkill RandomSkill(){
		return GetSkill(UnityEngine.Random.Range(0, skills.Count));
		
	}

	/// <summary>
	/// Matches by exact runtime type, not by reference, so another instance of the same skill class
	/// finds that slot; returns -1 when there is no match.
	/// </summary>
	public virtual int GetSkillIndex(AbsSkill skill){
		for (int i = 0; i < skills.Count; i++) {
			AbsSkill skl = skills[i];
			if(skl.GetType() == skill.GetType()){
				return i;
			}
		}
		return -1;
	}
	
	/// <summary>
	/// Only slots 0 to 2 map to cooldown channels UseSkill1..3. A slot is ready once its countdown
	/// percent reaches 1; any other index gives false.
	/// </summary>
	public virtual bool IsSkillAvailable(int index){
		switch (index) {
			case 0:
				return messageTickers.CountDownPercent(MessageType.UseSkill1) >= 1;
			case 1:
				return messageTickers.CountDownPercent(MessageType.UseSkill2) >= 1;
			case 2:
				return messageTickers.CountDownPercent(MessageType.UseSkill3) >= 1;
			default:
				return false;
		}
	}

	/// <summary>
	/// Picks the message type by the skill's class: heal, grenade and RPG skills each have their
	/// own, and anything else falls to UseSkillPassive.
	/// </summary>
	public virtual MessageType GetSkillType(int index){
		AbsSkill skill = GetSkill (index);
		
		return ShooterMessageHelper.OnType<MessageType>(new object[]{skill}).Case<HealSkill>(theSkill=>MessageType.UseHeal)
			.Case<GrenadeSkill>(theSkill=>MessageType.UseGrenade)
				.Case<RpgSkill>(theSkill=>MessageType.UseRpg)
					.Default(()=>MessageType.UseSkillPassive).result;
	}
	
	/// <summary>
	/// CanKill answers true when current HP is at or below the proposed damage and false without
	/// characterInfo; IsShow always answers true; Damaged does nothing here. The base handler runs
	/// after these cases.
	/// </summary>
	public override void Handle<T>(IMessageHandler source, SwitchMessage<MessageType, T> switchMessage, params object[] messages){
		switchMessage.Case<AbsCombatantController, AbsShooterHit>(MessageType.Damaged, (item, hit)=>{

		})
			.Case<int, bool>(MessageType.CanKill, damage=>{
				if(characterInfo != null && characterInfo.currentHp <= damage){
					return true;
				}
				return false;
			})

			.Case<bool>(MessageType.IsShow, ()=>{
				return true;
			})

		;
		
		base.Handle<T> (source, switchMessage, messages);
	}

	/// <summary>
	/// When a hit is passed, ATK gets a location multiplier: head ×1.5, legs ×0.5, body and
	/// anything else unchanged. A roll of 120 becomes 180 on a head tag and 60 on legs. Hits that
	/// are not skinned-mesh hits are judged by the struck object's name, where only the head bone
	/// is boosted. Each call rolls ATK again through Get.
	/// </summary>
	public override T GetWithParams<T>(string key, params object[] objects){
		if("ATK".Equals(key)){
			int atk = Get<int>(key);
			ShooterMessageHelper.OnType(objects).Case<AbsShooterHit>(hit=>{
				if(hit is ShooterSkinnedMeshHit){
					ShooterSkinnedMeshHit skinnedMeshHit = (ShooterSkinnedMeshHit)hit;
					switch (skinnedMeshHit.hitTag) {
						case HIT_TAG_HEAD:
							atk = (int)(1.5f*atk);
							break;
						case HIT_TAG_BODY:
							break;
						case HIT_TAG_LEGS:
							atk = (int)(0.5f*atk);
							break;
						default:
							break;
					}
				}else{
					switch (hit.gameObject.name) {
						case "Bip001 Head":
							atk = (int)(1.5f*atk);
							break;
						case "Bip001 Spine1":
							break;
						default:
							break;
					}
				}
			});
			// Convert.ChangeType returns the int as whatever T the caller asked for.
			return (T)Convert.ChangeType(atk, typeof(T));
		}
		return base.GetWithParams<T>(key, objects);
	}
	
	//是否展示伤害效果
	public virtual bool IsShowDamage(){
		return true;
	}

	/// <summary>
	/// Only writes to CURRENT_HP do anything here. A pooled damage label shows the HP lost at the
	/// hit point, coloured red for crits, yellow for head-bone hits and white otherwise. The label
	/// then drifts and fades, and when HP reaches zero the kill is counted and Die is forced.
	/// </summary>
	public override void OnValueDictChange<T>(string key, ref T value, T oldValue=default(T), AbsOperator valueOperator=null){
		if("CURRENT_HP".Equals(key)){
			UILabel damageText = ResManager.InstantiateComponent<UILabel>(GameObjectPool.Instance.Find("damage"));
			UIAnchor anchor = damageText.GetComponent<UIAnchor>();
			TweenAnchor tweenAnchor = damageText.GetComponent<TweenAnchor>();
			int currentHp = Convert.ToInt32(value);
			int lastHp = Convert.ToInt32(oldValue);
			// delta is the HP lost on this write and is the number shown; a heal makes it
			// negative.
			int delta = lastHp - currentHp;
			bool isHead = false;
			// The label sits one unit above the character unless the messages carry a hit and crit
			// pair.
			Vector3 worldPoint = selfTransform.position + new Vector3(0, 1, 0);
			ShooterMessageHelper.OnType(valueOperator.messages).Case<AbsShooterHit, bool>((hit, isCri)=>{
				if(!IsShowDamage()){
					return ;
				}
				worldPoint = hit.point;
				if(hit is ShooterSkinnedMeshHit){
					ShooterSkinnedMeshHit skinnedMeshHit = (ShooterSkinnedMeshHit)hit;
					switch (skinnedMeshHit.hitTag) {
						case HIT_TAG_HEAD:
							int oldHp = Get<int>("CURRENT_HP");
							// Counts a headshot kill and shows the headshot sprite for two seconds
							// when the loss is at least the positive HP that Get reports.
							if(delta >= oldHp && oldHp > 0){
								Singleton<GameContext>.Instance.og_head_shot ++;
								UISprite headShot = GameObjectPool.Instance.FindComponent<UISprite>("combo_01_headshot");
								headShot.enabled = true;
								SingletonScript<Handler>.Instance.HandleDelay((message)=>{
									if(headShot!=null){
										headShot.enabled = false;
									}
								}, 2);
							}
							break;
						case HIT_TAG_BODY:
							break;
						case HIT_TAG_LEGS:
							break;
						default:
							break;
					}
				}else{
					switch (hit.gameObject.name) {
						case "Bip001 Head":
							// isHead is only set on this bone-name path, so skinned-mesh head-tag
							// hits show red or white and do not play the headshot sound.
							isHead = true;
							int oldHp = Get<int>("CURRENT_HP");
							if(delta >= oldHp && oldHp > 0){
								Singleton<GameContext>.Instance.og_head_shot ++;
								UISprite headShot = GameObjectPool.Instance.FindComponent<UISprite>("combo_01_headshot");
								headShot.enabled = true;
								SingletonScript<Handler>.Instance.HandleDelay((message)=>{
									if(headShot!=null){
										headShot.enabled = false;
									}
								}, 2);
							}
							break;
						case "Bip001 Spine1":
							break;
						case HIT_TAG_LEGS:
							break;
						default:
							break;
					}
				}
				if(isCri){
					damageText.color = Color.red;
				}else if(isHead){
					damageText.color = Color.yellow;
				}else{
					damageText.color = Color.white;
				}
			});
			damageText.text = delta.ToString();
			// Dividing by screen size gives the 0..1 relative offset that UIAnchor uses; x 480 on
			// a 960-wide screen gives 0.5.
			Vector2 screenPos = Camera.mainCamera.WorldToScreenPoint(worldPoint);
			anchor.relativeOffset.x = screenPos.x / Screen.width;
			anchor.relativeOffset.y = screenPos.y / Screen.height;
			tweenAnchor.duration = 0.3f;
			float fromX = anchor.relativeOffset.x;
			float fromY = anchor.relativeOffset.y;
			// In the first 0.3 s phase the label rises about 5% of screen height, with a small
			// random sideways jitter.
			float offsetX = UnityEngine.Random.Range(-0.02f, 0.02f);
			float offsetY = 0.05f + UnityEngine.Random.Range(-0.01f, 0.01f);
			tweenAnchor.from.x = fromX;
			tweenAnchor.from.y = fromY;
			tweenAnchor.to.x = fromX + offsetX;
			tweenAnchor.to.y = fromY + offsetY;
			if(IsShowDamage()){
				TweenStretchRelative stretch = damageText.GetComponent<TweenStretchRelative>();
				stretch.duration = 0.3f;
				// The label grows from a random 0.8–1.2 scale to 1.6–2.0, with x and y kept equal.
				stretch.from.x = UnityEngine.Random.Range(0.8f, 1.2f);
				stretch.from.y = stretch.from.x;
				stretch.to.x = UnityEngine.Random.Range(1.6f, 2.0f);;
				stretch.to.y = stretch.to.x;
				stretch.ResetToBeginning();
				stretch.enabled = true;
				damageText.enabled = true;
				damageText.GetComponent<TweenAnchor>().enabled = true;
			}

			// RestartWithState ignores later calls once Die is the last, current or next state, so
			// repeated lethal writes do not restart dying.
			if(currentHp <= 0){
				if(isHead){
					SingletonScript<ShooterSoundManager>.Instance.PlayEffect("fx_headshot");
				}

				// Kill-source counters skip InputSoldierController and InputCarrierController and
				// count by the source named in the messages: oil drum, grenade or bomber.
				if (!(this is InputSoldierController) && !(this is InputCarrierController)) {
					ShooterMessageHelper.OnType(valueOperator.messages).Case<OilDrumController>(oilDrum=>{
						Singleton<GameContext>.Instance.og_oildrum_killed ++;
					})
					.Case<GrenadeSkill>(grenade=>{
						Singleton<GameContext>.Instance.og_grenade_killed ++;
						
						Singleton<GameContext>.Instance.st_grenade_kill ++;
					})
					.Case<BomberSkill>(bomber=>{
						Singleton<GameContext>.Instance.og_bomber_killed ++;
						
						Singleton<GameContext>.Instance.st_bomber_kill ++;
					});
				}

				RestartWithState(CombatantStateType.Die, valueOperator.messages);
			}

			if(IsShowDamage()){
				// After the first phase, the second 0.3 s phase moves the label further sideways
				// and back down to its start height while the alpha fades.
				SingletonScript<Handler>.Instance.HandleDelay((message)=>{
					if(damageText != null){
						tweenAnchor.enabled = false;
						tweenAnchor.from.x = fromX + offsetX;
						tweenAnchor.from.y = fromY + offsetY;
						tweenAnchor.to.x = fromX + offsetX + offsetX;
						tweenAnchor.to.y = fromY ;
						tweenAnchor.ResetToBeginning();
						tweenAnchor.enabled = true;
						TweenAlpha tweenAlpha = damageText.GetComponent<TweenAlpha>();
						tweenAlpha.duration = 0.3f;
						tweenAlpha.ResetToBeginning();
						tweenAlpha.enabled = true;
					}
				}, 0.3f);
			}

			// The label is destroyed at 0.6 s, after both phases, whether or not it was shown.
			SingletonScript<Handler>.Instance.HandleDelay((message)=>{
				if(damageText!=null){
					UnityEngine.Object.Destroy(damageText.gameObject);
				}
			}, 0.6f);
		}
	}

	public virtual IEnumerator Init(){
		yield return null;
	}

	/// <summary>
	/// The cover's OnLeave runs for this character and the reference is cleared before the drop
	/// roll.
	/// </summary>
	public virtual IEnumerator DieC(params object[] messageParams){
		if (blindage != null) {
			blindage.OnLeave (this);
			blindage = null;
		}
		
		Drop ();
		yield return null;
	}

	/// <summary>
	/// The mission's Drop returns an item key or an empty string; for a key, the item's icon and
	/// text are shown for 0.8 s.
	/// </summary>
	public virtual void Drop(){
		string drop = SingletonScript<GameManager>.Instance.playingSceneParam.missionInfo.Drop ();
		if (!string.IsNullOrEmpty (drop)) {
			UISprite us = GameObjectPool.Instance.FindComponent<UISprite>("drop_item");
			UILabel ul = GameObjectPool.Instance.FindComponent<UILabel>("drop_item_txt");
			NGUIRes.SetIcon(us, ShooterData.Instance.GetItemInfo(drop).icon, true);
			us.enabled = true;
			ul.enabled = true;
			SingletonScript<Handler>.Instance.HandleDelay((message)=>{
				if(us != null){
					us.enabled = false;
				}
				if(ul != null){
					ul.enabled = false;
				}
			}, 0.8f);
		}
	}

	/// <summary>
	/// Records the trigger name in GameContext, then hands the object back to its recycler.
	/// </summary>
	public virtual IEnumerator DisappearC(params object[] messageParams){
		Singleton<GameContext>.Instance.SetKv("tmp_event_trigger", "Disappear");
		recycleItem.Release ();
		yield return null;
	}

	public virtual IEnumerator DisappearFailedC(params object[] messageParams){
		Singleton<GameContext>.Instance.SetKv("tmp_event_trigger", "Disappear_failed");
		recycleItem.Release ();
		yield return null;
	}
	
	#region IWeaponHolder impl
	public IWeapon CurrentWeapon() {
		return weapon;
	}
	
	/// <summary>
	/// The as-cast stores null when the IWeapon is not an AbsWeapon.
	/// </summary>
	public virtual void ChangeWeapon(IWeapon weapon) {
		this.weapon = weapon as AbsWeapon;
	}

	public virtual void AddWeapon(IWeapon weapon) {
		weapons.Add (weapon as AbsWeapon);
	}
	#endregion IWeaponHolder
	
	#region IShirker impl
	public IBlindage CurrentBlindage {
		get { 
			return blindage; 
		}
		set {
			blindage = (AbsBlindage)value; 
		} 
	}
	#endregion IShirker

	//展现
	public virtual IEnumerator Show(){
		IEnumerator coroutine = ShowC(CurrentBlindage);
		while (coroutine.MoveNext()) {
			yield return coroutine.Current;
		}
	}

	//隐藏
	public virtual IEnumerator Hide(){
		IEnumerator coroutine = HideC(CurrentBlindage);
		while (coroutine.MoveNext()) {
			yield return coroutine.Current;
		}
	}

	//左移
	public virtual IEnumerator GotoLeft(){
		if (blindage != null) {
			IEnumerator coroutine = GotoC(blindage.LastBlindage);
			while (coroutine.MoveNext()) {
				yield return coroutine.Current;
			}
		}
	}

	//右移
	public virtual IEnumerator GotoRight(){
		if (blindage != null) {
			IEnumerator coroutine = GotoC(blindage.NextBlindage);
			while (coroutine.MoveNext()) {
				yield return coroutine.Current;
			}
		}
	}

	//位移到
	public virtual IEnumerator GotoC(IBlindage targetBlindage){
		running = true;

		if (targetBlindage != null &&targetBlindage.IsAvailable) {
			if(blindage != null){
				blindage.onItemEvent -= OnBlindageEvent;
				blindage.OnLeave(this);
				OnLeave(blindage);
			}

			targetBlindage.OnPreArrive(this);

			((AbsBlindage)targetBlindage).onItemEvent += OnBlindageEvent;

			AbsBlindage absTargetBlindage = targetBlindage as AbsBlindage;

			blindage = absTargetBlindage;

			navMeshAgent.enabled = true;
			
			navMeshAgent.SetDestination(absTargetBlindage.shirkerPosition.position);

			yield return null;

			// Waits one frame plus 0.2 s before checking the agent, which gives it time to work
			// out a path first.
			yield return new WaitForSeconds(0.2f);

			// Keeps walking while in Goto and running, until the path is complete and at most 0.1
			// units remain; an infinite remaining distance keeps the loop going. Each frame both
			// the cover and the subclass get OnGoto.
			while (running && IsGoto(CurrentEnum) && absTargetBlindage != null && selfTransform != null 
			       && (navMeshAgent.remainingDistance == float.PositiveInfinity
			    || navMeshAgent.pathStatus != NavMeshPathStatus.PathComplete || navMeshAgent.remainingDistance > 0.1f)){
				targetBlindage.OnGoto(this);

				OnGoto(targetBlindage);

				yield return null;
			}
			
			if(targetBlindage != null){
				targetBlindage.OnArrive(this);
			}
			
			// A subclass may return null here, and then this step is skipped.
			IEnumerator coroutine = OnPreArrive(targetBlindage);
			if(coroutine != null){
				while (coroutine.MoveNext()) {
					yield return coroutine.Current;
				}
			}
			
			Quaternion targetRotation = TargetRotation(absTargetBlindage);
			
			// Turns by Lerp with a factor of deltaTime / changeLegRotateTime each frame, until
			// within 5 degrees of the cover's rotation or the state leaves Goto.
			while (running && IsGoto(CurrentEnum) && selfTransform != null && absTargetBlindage != null
				&& (Quaternion.Angle(selfTransform.rotation, targetRotation) > 5)) {
				selfTransform.rotation = Quaternion.Lerp(selfTransform.rotation, targetRotation, Time.deltaTime / SingletonScript<ShooterGameTricker>.Instance.changeLegRotateTime);
				yield return null;
			}

			OnArrive(targetBlindage);
		}
		running = false;
		yield return null;
	}
	
	/// <summary>
	/// Drops the current cover when that cover reports Die and ignores all other events.
	/// </summary>
	public virtual void OnBlindageEvent(AbsItemController<BlindageStateType> combatant, BlindageStateType combatantType){
		switch (combatantType) {
			case BlindageStateType.Die:
				if(blindage == combatant){
					blindage = null;
				}
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Picks the coroutine for the state. Reload and Goto need a weapon or blindage as the first
	/// message, otherwise nothing runs this tick. onItemEvent fires only when a coroutine was
	/// found, and the coroutine then runs step by step inside this one.
	/// </summary>
	public override IEnumerator OnTick(CombatantStateType stateType, ItemInput<CombatantStateType> input){
		IEnumerator coroutine = null;
		switch (stateType) {
			case CombatantStateType.Attack:
				coroutine = AttackC();
				break;
			case CombatantStateType.Aim:
				coroutine = AimC();
				break;
			case CombatantStateType.Crouch:
				coroutine = CrouchC();
				break;
			case CombatantStateType.Stand:
				coroutine = StandC();
				break;
			case CombatantStateType.Change:
				coroutine = ChangeC();
				break;
			case CombatantStateType.Reload:
				if(input.messages != null && input.messages.Length >= 1 && input.messages[0] is IWeapon){
					coroutine = ReloadC((IWeapon)input.messages[0]);
				}
				break;
			case CombatantStateType.Goto:
				if(input.messages != null && input.messages.Length >= 1 && input.messages[0] is AbsBlindage){
					coroutine = GotoC((AbsBlindage)input.messages[0]);
				}
				break;
			case CombatantStateType.Idle:
				coroutine = IdleC();
				break;
			case CombatantStateType.Init:
				coroutine = Init();
				break;
			case CombatantStateType.Die:
				coroutine = DieC(input.messages);
				break;
			case CombatantStateType.Disappear:
				coroutine = DisappearC(input.messages);
				break;
			case CombatantStateType.DisappearFailed:
				coroutine = DisappearFailedC(input.messages);
				break;
			case CombatantStateType.UseSkill:
				coroutine = UseSkillC((AbsSkill)input.messages[0]);
				break;
		}

		if (coroutine != null) {

			if (onItemEvent != null) {
				onItemEvent(this, stateType);
			}

			while (coroutine.MoveNext()) {
				yield return coroutine.Current;
			}
		}else{
			yield return null;
		}
	}
	
	public bool IsGoto(CombatantStateType stateType){
		return stateType == CombatantStateType.Goto;
	}
	
	public virtual void Recoil(IWeapon weapon) {
	}
	
	public virtual void Damage(IWeapon weapon) {
	}

	public virtual bool IsShowFire(){
		return true;
	}

	public virtual bool IsShowTrajectory(){
		return true;
	}

	/// <summary>
	/// Passes the weapon along; OnTick's Reload case expects it as the first message.
	/// </summary>
	public virtual void Reload (IWeapon weapon) {
		ChangeState (CombatantStateType.Reload, weapon);
	}

	/// <summary>
	/// Resets every state field of the tree to None, clears its messages and coroutines, restarts
	/// it, and then stops each skill.
	/// </summary>
	public virtual void Restart(){
		if(behaviorTree != null && behaviorTree.input != null){
			behaviorTree.StopBt();
			behaviorTree.input.LastEnum = CombatantStateType.None;
			behaviorTree.input.CurrentEnum = CombatantStateType.None;
			behaviorTree.input.RunningEnum = CombatantStateType.None;
			behaviorTree.input.NextEnum = CombatantStateType.None;
			behaviorTree.input.messages = null;
			behaviorTree.currentNode = null;
			behaviorTree.currentTickCoroutine = null;
			behaviorTree.currentTransitionCoroutine = null;
			behaviorTree.StartBt();
		}

		for (int i = 0; i < skills.Count; i++) {
			skills[i].Stop();
		}
	}

	/// <summary>
	/// Sets the given state and messages as the next run of the tree, unless Die is already the
	/// last, current or next state, so this call never moves a character out of dying. LastEnum and
	/// CurrentEnum keep their values.
	/// </summary>
	public override void RestartWithState(CombatantStateType itemStateType, params object [] messages){
		if(behaviorTree != null && behaviorTree.input != null 
		   && behaviorTree.input.LastEnum != CombatantStateType.Die 
		   && behaviorTree.input.CurrentEnum != CombatantStateType.Die
		   && behaviorTree.input.NextEnum != CombatantStateType.Die){
			behaviorTree.StopBt();
			behaviorTree.input.RunningEnum = CombatantStateType.None;
			behaviorTree.input.NextEnum = itemStateType;
			behaviorTree.input.messages = messages;
			behaviorTree.currentNode = null;
			behaviorTree.currentTickCoroutine = null;
			behaviorTree.currentTransitionCoroutine = null;
			behaviorTree.StartBt();
		}
	}

	public virtual void RandomAimPosition(){
		if (Target != null) {
			aimTrans = Target.RandomBody();
		}
	}

	public virtual Vector3 GetAimPosition(){
		return aimTrans == null ? Vector3.zero : aimTrans.position;
	}

	/// <summary>
	/// The cover's own rotation is the facing GotoC turns toward on arrival.
	/// </summary>
	public virtual Quaternion TargetRotation(AbsBlindage targetBlindage){
		return targetBlindage == null ? new Quaternion() : targetBlindage.transform.rotation;
	}
}
