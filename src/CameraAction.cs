/*
 * Drives the player camera through the AbsCameraAction components on the same object.
 * SetCurrentAction enables the chosen one and disables the others, and the chosen type picks the
 * field of view from ShooterGameTricker. Rotate, Recoil and SetBlindageInfo all write the camera's
 * local Euler angles, while LateUpdate moves the parent to the player, keeping position and aim
 * apart. Shake requests pass through the tricker's startShake flag, which Update turns into
 * shakeScale.
 */
using System;
using Jalrinor.Cs;
using UnityEngine;

/// <summary>
/// Holds the player's camera ("PlayerCamera"): which way of holding it is current (idle, aim,
/// sniper, strafe) with its field of view, turning, recoil and shakes.
/// </summary>
public class CameraAction : SingletonScript<CameraAction>
{
    public AbsCameraAction currentAction;

    public float maxPitch = 60f;
    public float shakeScale;
    public float acc;
    public AnimInfo animInfo;
    public Vector3 lookPoint;

    Camera theCamera;

    public override void Awake()
    {
        base.Awake();
        theCamera = GetComponent<Camera>();
    }

    void Update()
    {
        ShooterGameTricker tricker = SingletonScript<ShooterGameTricker>.Instance;
        if (currentAction != null && currentAction.enabled)
        {
            // The field of view is applied again every frame, so changes to the tricker's fov
            // values take effect while an action is current.
            SetFov(FovOf(currentAction.GetType()));
        }
        // Takes the one-shot request that Shake sets and copies its strength here; clearing the
        // flag makes each request read only once.
        if (tricker.startShake)
        {
            tricker.startShake = false;
            shakeScale = tricker.shakeScale;
        }
    }

    void LateUpdate()
    {
        // The view goes with the player from cover to cover.
        AbsCombatantController player = GameManager.Instance.inputController as AbsCombatantController;
        if (player != null)
        {
            // Moves the parent rather than this transform, so the local angles set by Rotate and
            // Recoil are kept.
            transform.parent.position = player.transform.position;
        }
    }

    public bool IsCameraAction(Type type)
    {
        return currentAction != null && type.IsInstanceOfType(currentAction);
    }

    public void SetCurrentAction(Type type)
    {
        AbsCameraAction action = null;
        AbsCameraAction[] actions = GetComponents<AbsCameraAction>();
        foreach (AbsCameraAction a in actions)
        {
            // Only an exact type match is reused here, although IsCameraAction also accepts
            // subclasses.
            if (a.GetType() == type)
            {
                action = a;
            }
        }
        if (action == null)
        {
            // Only the four known actions can be added; for any other type this gives null, and
            // the call returns without changing the current action.
            action = AddAction(type);
        }
        if (action == null)
        {
            Debug.Log("CameraAction: not a camera action: " + type);
            return;
        }
        // The actions array was taken before AddAction, so a newly added component is not in it;
        // it is enabled just below.
        foreach (AbsCameraAction a in actions)
        {
            a.enabled = a == action;
        }
        action.enabled = true;
        currentAction = action;
        SetFov(FovOf(type));
    }

    public void SetCurrentAction(Type type, Vector3 lookPoint)
    {
        this.lookPoint = lookPoint;
        SetCurrentAction(type);
    }

    /// <summary>
    /// Turns the camera by an offset in radians (x pitch, y yaw), scaled by the drag setting.
    /// </summary>
    public void Rotate(Vector3 offset, float t)
    {
        // Converts radians to degrees, with t clamped to 0..1. For example, with allRotateScale 1
        // and t 1, an offset.y of 0.1 turns yaw by about 5.73 degrees.
        float scale = SingletonScript<ShooterGameTricker>.Instance.allRotateScale * Mathf.Clamp01(t) * Mathf.Rad2Deg;
        Vector3 angles = transform.localEulerAngles;
        // Local angles are read in 0..360, so Signed maps 350 to -10 before pitch is clamped to
        // plus or minus maxPitch; yaw is not clamped.
        float pitch = Mathf.Clamp(Signed(angles.x) + offset.x * scale, -maxPitch, maxPitch);
        float yaw = angles.y + offset.y * scale;
        transform.localEulerAngles = new Vector3(pitch, yaw, angles.z);
    }

    /// <summary>
    /// Kicks the camera up by value degrees; the player drags it back down.
    /// </summary>
    public void Recoil(float value)
    {
        Vector3 angles = transform.localEulerAngles;
        // Subtracting from x tilts the view up, since a negative x rotation looks upward in Unity.
        float pitch = Mathf.Clamp(Signed(angles.x) - value, -maxPitch, maxPitch);
        transform.localEulerAngles = new Vector3(pitch, angles.y, angles.z);
    }

    public void Shake(float value)
    {
        ShooterGameTricker tricker = SingletonScript<ShooterGameTricker>.Instance;
        tricker.shakeScale = value;
        tricker.startShake = true;
    }

    public void SetAcc(float acc)
    {
        this.acc = acc;
    }

    public void SetAnimInfo(AnimInfo animInfo)
    {
        this.animInfo = animInfo;
    }

    /// <summary>
    /// Points the camera the way the cover looks out.
    /// </summary>
    public void SetBlindageInfo(BlindageInfo info)
    {
        if (info == null)
        {
            return;
        }
        Vector3 angles = transform.localEulerAngles;
        // Replaces pitch and yaw outright with the cover's angles and keeps only the roll.
        transform.localEulerAngles = new Vector3(info.eulerAngles.x, info.eulerAngles.y, angles.z);
    }

    AbsCameraAction AddAction(Type type)
    {
        if (type == typeof(IdleAction))
        {
            return gameObject.AddComponent<IdleAction>();
        }
        if (type == typeof(AimAction))
        {
            return gameObject.AddComponent<AimAction>();
        }
        if (type == typeof(SniperAction))
        {
            return gameObject.AddComponent<SniperAction>();
        }
        if (type == typeof(StrafeAction))
        {
            return gameObject.AddComponent<StrafeAction>();
        }
        return null;
    }

    /// <summary>
    /// IsAssignableFrom lets subclasses share their base action's fov; every other type, IdleAction
    /// included, gets idleFov.
    /// </summary>
    static float FovOf(Type type)
    {
        ShooterGameTricker tricker = SingletonScript<ShooterGameTricker>.Instance;
        if (typeof(AimAction).IsAssignableFrom(type))
        {
            return tricker.aimFov;
        }
        if (typeof(SniperAction).IsAssignableFrom(type))
        {
            return tricker.sniperFov;
        }
        if (typeof(StrafeAction).IsAssignableFrom(type))
        {
            return tricker.strafeFov;
        }
        return tricker.idleFov;
    }

    void SetFov(float fov)
    {
        if (currentAction != null)
        {
            currentAction.cameraFov = fov;
        }
        if (theCamera == null)
        {
            theCamera = GetComponent<Camera>();
        }
        if (theCamera != null)
        {
            theCamera.fieldOfView = fov;
        }
    }

    static float Signed(float angle)
    {
        // Maps 0..360 onto -180..180: 270 becomes -90, while 180 stays 180.
        return angle > 180f ? angle - 360f : angle;
    }
}
