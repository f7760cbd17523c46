/*
 * Moves and turns a transform from where it stands onto a target over a span of real time, one
 * step per frame as a coroutine task.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Moves and turns a transform onto another over some real seconds.
/// </summary>
public class GotoTask : AbsShooterCoroutineTask
{
    Transform mover;
    Transform target;
    float time;

    public GotoTask(Transform mover, Transform target, float time)
    {
        this.mover = mover;
        this.target = target;
        this.time = time;
    }

    public override IEnumerator OnProccess()
    {
        Vector3 position = mover.position;
        Quaternion rotation = mover.rotation;
        float start = Time.realtimeSinceStartup;
        float t = 0f;
        while (t < 1f)
        {
            // Real time keeps the move going while game time is paused; a time of zero or less
            // jumps at once. Lerp clamps t above 1, so the target is reached exactly.
            t = time > 0f ? (Time.realtimeSinceStartup - start) / time : 1f;
            mover.position = Vector3.Lerp(position, target.position, t);
            mover.rotation = Quaternion.Lerp(rotation, target.rotation, t);
            yield return null;
        }
    }
}
