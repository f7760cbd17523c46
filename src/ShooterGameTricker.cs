using Jalrinor.Cs;
using UnityEngine;

/// <summary>
/// The game's feel: the game time scale (it is the engine's), the camera fields of view, the
/// drag sensitivity and camera shakes.
/// </summary>
public class ShooterGameTricker : SingletonScript<ShooterGameTricker>
{
    public float idleFov = 60f;
    public float aimFov = 40f;
    public float strafeFov = 55f;
    public float sniperFov = 20f;
    public float allRotateScale = 1f;
    public float changeLegRotateTime = 0.2f;
    public float shakeScale;
    public bool startShake;
    public float idleTime;
    public float sniperOutTime = 0.3f;

    public float timeScale
    {
        get { return Time.timeScale; }
        set { Time.timeScale = value; }
    }

    /// <summary>
    /// Back to the fields of view, time scale and shake a round starts with.
    /// </summary>
    public void Reset()
    {
        idleFov = 60f;
        aimFov = 40f;
        strafeFov = 55f;
        sniperFov = 20f;
        timeScale = 1f;
        shakeScale = 0f;
        startShake = false;
    }
}
