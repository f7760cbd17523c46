/*
 * Moves carrierTrans in a straight line, distance units along its own forward axis, over totalTime
 * seconds of game time. Each frame cameraTrans is turned to keep looking at it.
 */
using System.Collections;
using Jalrinor.Cs;
using UnityEngine;

/// <summary>
/// The carrier mission's intro: the carrier drives forward while a camera watches it.
/// </summary>
public class CarrierIn : SingletonScript<CarrierIn>
{
    public Transform carrierTrans;
    public Transform cameraTrans;
    public float totalTime = 3f;
    public float distance = 15f;

    public void StartCarrierIn()
    {
        StartCoroutine(CarrierInC());
    }

    IEnumerator CarrierInC()
    {
        if (carrierTrans == null)
        {
            yield break;
        }
        Vector3 from = carrierTrans.position;
        Vector3 to = from + carrierTrans.forward * distance;
        float elapsed = 0f;
        while (true)
        {
            // Stops if the carrier is destroyed partway through the move.
            if (carrierTrans == null)
            {
                yield break;
            }
            // With totalTime 3 and distance 15, after 1.5 s t is 0.5 and the carrier is 7.5 units
            // along; a zero totalTime snaps it to the end.
            float t = totalTime > 0f ? Mathf.Clamp01(elapsed / totalTime) : 1f;
            carrierTrans.position = Vector3.Lerp(from, to, t);
            if (cameraTrans != null)
            {
                cameraTrans.LookAt(carrierTrans.position);
            }
            if (t >= 1f)
            {
                yield break;
            }
            yield return null;
            // Elapsed time is added after the yield, so the first frame shows t at 0, at the start
            // position.
            elapsed += Time.deltaTime;
        }
    }
}
