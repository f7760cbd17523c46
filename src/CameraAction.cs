using System;
using Jalrinor.Cs;
using UnityEngine;

public class CameraAction : SingletonScript<CameraAction>
{
    public AbsCameraAction currentAction;

    public bool IsCameraAction(Type type)
    {
        return currentAction != null && type.IsInstanceOfType(currentAction);
    }

    public void SetCurrentAction(Type type)
    {
    }

    public void SetCurrentAction(Type type, Vector3 lookPoint)
    {
    }

    public void Rotate(Vector3 offset, float t)
    {
    }

    public void Recoil(float value)
    {
    }

    public void Shake(float value)
    {
    }

    public void SetAcc(float acc)
    {
    }

    public void SetAnimInfo(AnimInfo animInfo)
    {
    }

    public void SetBlindageInfo(BlindageInfo info)
    {
    }
}
