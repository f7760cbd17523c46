/*
 * Moves a GameObject along an arc: x and z are interpolated linearly from source to destination,
 * while y follows projectile motion under gravity. The horizontal speed velocity.z sets the flight
 * time. The vertical launch speed is then solved so that the arc ends at the destination height.
 * The target defaults to the object stored under TaskKey.OBJECT.
 */
using UnityEngine;
using System.Collections;
using Jalrinor.Tasks;
using Jalrinor.Cs;

public class ParabolaTask : AbsCoroutineTask
{
    public static Vector3 sDefaultVelocity = new Vector3(0f, 19.6f, 10f);
    public static float sDefaultGravity = 9.8f;

    public Vector3 srcPosition;
    public Vector3 dstPosition;

    public GameObject target;

    public Vector3 velocity = sDefaultVelocity;
    public float gravity = 9.8f;

    public ParabolaTask(Vector3 srcPosition, Vector3 dstPosition) : this(srcPosition, dstPosition, null, sDefaultVelocity) { }
    public ParabolaTask(Vector3 srcPosition, Vector3 dstPosition, GameObject target) : this(srcPosition, dstPosition, target, sDefaultVelocity) { }
    public ParabolaTask(Vector3 srcPosition, Vector3 dstPosition, GameObject target, Vector3 velocity) : this(srcPosition, dstPosition, target, velocity, sDefaultGravity) { }

    public ParabolaTask(Vector3 srcPosition, Vector3 dstPosition, GameObject target, Vector3 velocity, float gravity)
    {
        this.srcPosition = srcPosition;
        this.dstPosition = dstPosition;
        this.target = target;
        this.velocity = velocity;
        this.gravity = gravity;
    }

    public override IEnumerator OnProccess()
    {
        if (null == target)
        {
            target = Get<GameObject>(TaskKey.OBJECT);
        }

        // Only horizontal distance counts, so 20 units at the default velocity.z of 10 gives 2 s.
        float totalTime = Vector2.Distance(new Vector2(srcPosition.x, srcPosition.z), new Vector2(dstPosition.x, dstPosition.z)) / velocity.z;
        if (totalTime > 0)
        {
            // From y_dst = y_src + vT - gT²/2, the launch speed is v = (dy + gT²/2)/T, which
            // replaces any given velocity.y. With dy 0, g 9.8 and T 2, v is 9.8.
            velocity.y = (dstPosition.y - srcPosition.y + 0.5f * gravity * Mathf.Pow(totalTime, 2)) / totalTime;
        }
        float currentTime = 0;
        float t = 0;

        Vector3 tempPosition = new Vector3();

        Transform targetTransform = target.transform;
        // The object is not snapped to dstPosition after the loop, so it rests at its last frame
        // position. Time here advances only by the game delta.
        while (totalTime > currentTime)
        {
            t = currentTime / totalTime;

            tempPosition.x = Mathf.Lerp(srcPosition.x, dstPosition.x, t);
            tempPosition.z = Mathf.Lerp(srcPosition.z, dstPosition.z, t);
            tempPosition.y = srcPosition.y + velocity.y * currentTime - 0.5f * gravity * Mathf.Pow(currentTime, 2);

            targetTransform.position = tempPosition;

            targetTransform.LookAt(dstPosition);

            currentTime += GameManager.Instance.DeltaTime;

            yield return null;
        }
    }
}
