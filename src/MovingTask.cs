/*
 * Moves a GameObject in a straight line from srcPosition to dstPosition at a constant speed,
 * stepping once per frame inside a coroutine. When no target is given, it takes the object stored
 * in the task data under TaskKey.OBJECT. Each frame it publishes the position it just set under
 * TaskKey.POSITION for other tasks to read. Elapsed time comes from game time, Unity's frame delta
 * or real time, chosen by timeType.
 */
using UnityEngine;
using System.Collections;
using Jalrinor.Tasks;
using Jalrinor.Cs;

public class MovingTask : AbsCoroutineTask
{
    public Vector3 srcPosition;
    public Vector3 dstPosition;

    public bool IsLookAt = false;

    public TimeType timeType = TimeType.Game;

    public GameObject target;

    /// <summary>
    /// This is in units per second; the move takes distance divided by velocity.
    /// </summary>
    public float velocity = 10.0f;

    public MovingTask(Vector3 srcPosition, Vector3 dstPosition, float velocity = 10, bool IsLookAt = false, TimeType timeType = TimeType.Game)
    {
        this.srcPosition = srcPosition;
        this.dstPosition = dstPosition;
        this.velocity = velocity;
        this.IsLookAt = IsLookAt;
        this.timeType = timeType;
    }

    public MovingTask(Vector3 srcPosition, Vector3 dstPosition, GameObject target, float velocity = 10, bool IsLookAt = false, TimeType timeType = TimeType.Game)
    {
        this.srcPosition = srcPosition;
        this.dstPosition = dstPosition;
        this.target = target;
        this.velocity = velocity;
        this.IsLookAt = IsLookAt;
        this.timeType = timeType;
    }

    public override IEnumerator OnProccess()
    {
        if (null == target)
        {
            target = Get<GameObject>(TaskKey.OBJECT);
        }

        // A distance of 20 at velocity 10 takes 2 s. With zero distance, totalTime is 0, the loop
        // is skipped, and the object is placed straight on dstPosition.
        float totalTime = Vector3.Distance(srcPosition, dstPosition) / velocity;
		
        float currentTime = 0;
        float realTime = Time.realtimeSinceStartup;
        float t = 0;

        Vector3 tempPosition = new Vector3();
        
        Transform targetTransform = target.transform;
        // The loop ends once elapsed time reaches totalTime, and the object is then put on
        // dstPosition; it also stops if the transform is destroyed.
        while (totalTime > currentTime && targetTransform!=null)
        {
            // The fraction t stays below 1 inside the loop, because the loop exits once
            // currentTime reaches totalTime; that is why the final placement after the loop is
            // needed.
            t = currentTime / totalTime;

            tempPosition.x = Mathf.Lerp(srcPosition.x, dstPosition.x, t);
            tempPosition.z = Mathf.Lerp(srcPosition.z, dstPosition.z, t);
            tempPosition.y = Mathf.Lerp(srcPosition.y, dstPosition.y, t);

            targetTransform.position = tempPosition;

            if (IsLookAt)
            {
                targetTransform.LookAt(dstPosition);
            }

            switch (timeType)
            {
                case TimeType.Game:
                    currentTime += GameManager.Instance.DeltaTime;
                    break;
                case TimeType.Normal:
                    currentTime += Time.deltaTime;
                    break;
                case TimeType.Real:
                    // Real mode measures from the realtimeSinceStartup value captured before the
                    // loop, so the time scale does not affect it. The other two modes add up
                    // per-frame deltas.
                    currentTime = Time.realtimeSinceStartup - realTime;
                    break;

            }

            Set(TaskKey.POSITION, tempPosition);

            yield return null;
        }

        if (targetTransform != null)
        {
            targetTransform.position = dstPosition;
        }
    }
}
