/*
 * Plays a named sound effect at either the given position or, when isGetPosition is true, the
 * position another task stored under TaskKey.POSITION.
 */
using UnityEngine;
using Jalrinor;
using Jalrinor.Tasks;

public class SoundEffectTask : AbsNormalTask
{
    string name;
    Vector3 position;
    bool isGetPosition;

    public SoundEffectTask(string name, Vector3 position, bool isGetPosition = false)
    {
        this.name = name;
        this.position = position;
        this.isGetPosition = isGetPosition;
    }
    
    
    public override void OnProccess()
    {
        if(isGetPosition)
        {
            position = Get<Vector3>(TaskKey.POSITION);
        }

        ShooterSoundManager.Instance.PlayEffect(name, position);
    }

}
