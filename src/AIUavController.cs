/*
 * Drives a flying unit's AI: a pivot (the parent of uavAnimation's transform) turns toward
 * targets, and a NavMeshAgent flies the unit between covers. Awake stores the pivot's local
 * position and creates a helper transform. AttackC turns the pivot toward the aim point, runs the
 * base attack inside its own loop, then puts the pivot back. AttackCTran and the end of AttackC
 * both reset the pivot to origPosition with zero local rotation. GotoC and DieC share the running
 * flag and the current blindage, which DieC clears once the unit is destroyed.
 */
using System.Collections;
using UnityEngine;
using Jalrinor.Cs;
using Jalrinor.Shooter.Messages;
using Jalrinor.Tasks;

public class AIUavController : AICarrierController
{

	/// <summary>
	/// Helper transform, used only to work out a look rotation without turning the real pivot.
	/// </summary>
	public Transform tmpTrans;

	/// <summary>
	/// Pivot local position that attacks restore, captured again at the start of each AttackC.
	/// </summary>
	Vector3 origPosition;
	/// <summary>
    /// 动画
    /// </summary>
    public Animation uavAnimation;


	public override void Awake()
	{
		base.Awake();

		// uavAnimation must be assigned and have a parent here, or Awake throws.
		origPosition = uavAnimation.transform.parent.localPosition;

		tmpTrans = new GameObject("tmpTrans").transform;



	}



	public override IEnumerator CrouchC()
	{
        uavAnimation.CrossFade("u_idle" + "_01", 0.1f);
		
		yield return null;
	}

	public override IEnumerator AttackC()
	{

		origPosition = uavAnimation.transform.parent.localPosition;

		tmpTrans.position = uavAnimation.transform.parent.position;
		tmpTrans.rotation = uavAnimation.transform.parent.rotation;

		// Copying the pivot pose and then calling LookAt gives the target rotation while the pivot
		// stays still.
		tmpTrans.LookAt(GetAimPosition());
		Quaternion targetAngle = tmpTrans.rotation;
		// Each frame closes deltaTime/changeLegRotateTime of the remaining angle, e.g. 0.02/0.2
		// gives 10%, until within 5 degrees; the LookAt that follows snaps the rest.
		while (Quaternion.Angle(uavAnimation.transform.parent.rotation, targetAngle) > 5)
		{
			uavAnimation.transform.parent.rotation = Quaternion.Lerp(uavAnimation.transform.parent.rotation, targetAngle, Time.deltaTime / SingletonScript<ShooterGameTricker>.Instance.changeLegRotateTime);
			yield return null;
		}

		uavAnimation.transform.parent.LookAt(GetAimPosition());
		
		// Because its steps are yielded from here, the pivot is restored only after the base
		// attack finishes.
		IEnumerator coroutine = base.AttackC();

		uavAnimation.CrossFade("u_attack" + "_01", 0.1f);

		while (coroutine.MoveNext())
		{
			yield return coroutine.Current;
		}
		
		uavAnimation.transform.parent.localPosition = origPosition;
		uavAnimation.transform.parent.localEulerAngles = Vector3.zero;
	}

	public override IEnumerator AttackCTran()
	{
		
		// Resetting before delegating clears any turn left by an interrupted AttackC.
		uavAnimation.transform.parent.localPosition = origPosition;
		uavAnimation.transform.parent.localEulerAngles = Vector3.zero;

		IEnumerator coroutine = base.AttackCTran();
		while (coroutine.MoveNext())
		{
			yield return coroutine.Current;
		}
	}



    public override void OnGoto(IBlindage blindage)
    {
        //飞机不需要有关掩体的动画
    }

	/// <summary>
	/// 前往某个掩体
	/// </summary>
	/// <param name="targetBlindage"></param>
	/// <returns></returns>
	public override IEnumerator GotoC(IBlindage targetBlindage)
	{


		// The sound always plays; if the target is null or unavailable the method only clears
		// running and waits a frame.
		SingletonScript<ShooterSoundManager>.Instance.PlayEffect(CarrierSound(), false);

		running = true;
		if (targetBlindage != null && targetBlindage.IsAvailable)
		{
			// Unsubscribing first stops the old cover from still sending events to this unit.
			if (blindage != null)
	        {
				blindage.onItemEvent -= OnBlindageEvent;

				//blindage自己处理离开
				blindage.OnLeave(this);
				OnLeave(blindage);
			}


	 		//掩体处理即将移动
			targetBlindage.OnPreArrive(this);

			((AbsBlindage)targetBlindage).onItemEvent += OnBlindageEvent;
			AbsBlindage absBlindage = (AbsBlindage)targetBlindage;
			blindage = absBlindage;




	        //前往新掩体
	        navMeshAgent.enabled = true;
	        navMeshAgent.SetDestination(absBlindage.shirkerPosition.position);


	        uavAnimation.CrossFade("u_fly_01", 0.1f);
	        yield return null;

	        //过渡
	        yield return new WaitForSeconds(0.2f);

	        // Any distance over 3 also satisfies the last clause, so the loop runs until within 3
	        // units, or until running is cleared or the state stops being a goto.
	        while (running && 
	                IsGoto(CurrentEnum) && 
	                absBlindage != null &&
				   selfTransform != null &&
	                navMeshAgent.remainingDistance > 3f &&
	                (navMeshAgent.remainingDistance == float.PositiveInfinity || navMeshAgent.pathStatus != NavMeshPathStatus.PathComplete || navMeshAgent.remainingDistance > 0.1f))
	        {
	            targetBlindage.OnGoto(this);
	            OnGoto(targetBlindage);
	            yield return null;
	        }


	        // The body then turns toward the cover with the same per-frame lerp rule, down to 5
	        // degrees.
	        Quaternion targetRotation = TargetRotation(absBlindage);
	        while (
	            running && 
	            IsGoto(CurrentEnum) && 
	            selfTransform != null &&
	            absBlindage != null && 
	            Quaternion.Angle(selfTransform.rotation, targetRotation) > 5)
	        {
	            selfTransform.rotation = Quaternion.Lerp(selfTransform.rotation, targetRotation, Time.deltaTime / SingletonScript<ShooterGameTricker>.Instance.changeLegRotateTime);
	            yield return null;
	        }


	        //掩体到达
	        if (targetBlindage != null)
	        {
	            targetBlindage.OnArrive(this);
	        }

	        //通知内部即将到达掩体
	        IEnumerator coroutine = OnPreArrive(targetBlindage);
	        // The pre-arrive coroutine runs to completion before OnArrive is called.
	        if (coroutine != null)
	        {
	            while (coroutine.MoveNext())
	            {
	                yield return coroutine.Current;
	            }
	        }

	        //通知内部到达掩体
	        OnArrive(targetBlindage);
		}

		running = false;
		//等待一帧，隔开两次调用
		yield return null;
    }

	/// <summary>
    /// 飞机坠毁
    /// </summary>
    /// <returns></returns>
    public override IEnumerator DieC(params object[] messageParams)
    {
		// Skill cleanup starts as a separate coroutine, so it runs alongside the crash.
		StartCoroutine(UseSkillCTran());

		running = false;
        navMeshAgent.enabled = false;

		AIUavController AIController = this;
		if (AIController.aiInfo != null)
		{
			//目标飞行器被摧毁
			if ("Target".Equals(AIController.aiInfo.tag))
			{
                // A destroyed unit tagged "Target" records the event in the shared game context.
                Singleton<GameContext>.Instance.SetKv("tmp_event_trigger", "Target");
			}
		}

        SingletonScript<EffectsManager>.Instance.Effect(selfTransform.position, selfTransform.rotation, EffectsManager.EffectType.WFXM_ExplosiveSmokeGroundSmall, 4f);
        SingletonScript<GameManager>.Instance.inputController.Handle(this, MessageType.Explode, this);
        Singleton<TaskManager>.Instance.Submit(new SoundEffectTask("fx_explode2", gameObject.transform.position, false));

		SingletonScript<ShooterSoundManager>.Instance.StopEffect(CarrierSound());

		// Meshes are hidden rather than destroyed; after 0.5s the unit leaves its cover and
		// recycleItem is released.
		MeshRenderer[] renders = GetComponentsInChildren<MeshRenderer>();

		for (int i = 0; i < renders.Length; i++)
		{
			renders[i].enabled = false;
		}

        yield return new WaitForSeconds(0.5f);

        //离开掩体
        if (blindage != null)
        {
            blindage.OnLeave(this);
            blindage = null;
        }

		recycleItem.Release();
    }

    public override string CarrierSound()
    {
        // The same key starts the loop in GotoC and stops it in DieC.
        return "fx_uav";
    }
}
