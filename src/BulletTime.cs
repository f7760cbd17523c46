/*
 * Plays one slow-motion shot by moving a bullet transform from the muzzle to the hit point over
 * duration seconds, with a follow camera kept a fixed distance behind it. The callbacks run in the
 * order onStart, onHit, onEnd. Then the object destroys itself, so each BulletTime serves a single
 * shot.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The slow-motion kill shot: a bullet flies from the gun to the hit point with a camera
/// following it. Timed in real seconds, since the game's time scale is slowed meanwhile.
/// </summary>
public class BulletTime : MonoBehaviour
{
    public Camera followCamera;
    public Transform bulletTrans;
    public float followDistance = 1f;
    public float afterHitTime = 0.5f;

    public void Shoot(AbsWeapon weapon, Vector3 point, Action<BulletTime> onStart, Action<BulletTime> onHit, Action<BulletTime> onEnd, float duration)
    {
        StartCoroutine(ShootC(weapon, point, onStart, onHit, onEnd, duration));
    }

    IEnumerator ShootC(AbsWeapon weapon, Vector3 point, Action<BulletTime> onStart, Action<BulletTime> onHit, Action<BulletTime> onEnd, float duration)
    {
        // The start point falls back from the weapon's muzzle, to bulletTrans, to this object's
        // own position.
        Vector3 from = transform.position;
        if (weapon != null && weapon.firePosition != null)
        {
            from = weapon.firePosition.position;
        }
        else if (bulletTrans != null)
        {
            from = bulletTrans.position;
        }
        Vector3 direction = (point - from).normalized;

        if (followCamera != null)
        {
            followCamera.enabled = true;
        }
        Follow(from, direction);
        if (onStart != null)
        {
            onStart(this);
        }

        float start = Time.realtimeSinceStartup;
        while (true)
        {
            // Progress is real elapsed time over duration, clamped to 1. For example, with
            // duration 2 and 0.5 s elapsed, t is 0.25, a quarter of the way. A zero or negative
            // duration jumps straight to the point.
            float t = duration > 0f ? Mathf.Clamp01((Time.realtimeSinceStartup - start) / duration) : 1f;
            Follow(Vector3.Lerp(from, point, t), direction);
            // The check comes after Follow, so the last frame puts the bullet exactly on the point
            // before onHit runs.
            if (t >= 1f)
            {
                break;
            }
            yield return null;
        }

        if (onHit != null)
        {
            onHit(this);
        }

        float hitTime = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - hitTime < afterHitTime)
        {
            yield return null;
        }

        if (onEnd != null)
        {
            onEnd(this);
        }
        // Destroying the object also ends this coroutine, so a BulletTime cannot fire a second
        // shot.
        Destroy(gameObject);
    }

    /// <summary>
    /// Puts the bullet at a point of its flight and the camera just behind it.
    /// </summary>
    void Follow(Vector3 position, Vector3 direction)
    {
        if (bulletTrans != null)
        {
            bulletTrans.position = position;
            // When the start equals the hit point the direction is zero, and the rotation is left
            // alone, since LookRotation needs a nonzero vector.
            if (direction.magnitude > 0f)
            {
                bulletTrans.rotation = Quaternion.LookRotation(direction);
            }
        }
        if (followCamera != null)
        {
            followCamera.transform.position = position - direction * followDistance;
            if (direction.magnitude > 0f)
            {
                followCamera.transform.rotation = Quaternion.LookRotation(direction);
            }
        }
    }
}
