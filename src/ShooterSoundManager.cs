using System.Collections.Generic;
using Jalrinor.Cs;
using UnityEngine;

/// <summary>
/// Sound effects and music. There is no audio here: what starts playing is logged, an effect
/// plays for a second from its last start, the music until it is stopped.
/// </summary>
public class ShooterSoundManager : SingletonScript<ShooterSoundManager>
{
    public const float EFFECT_TIME = 1f;

    Dictionary<string, float> effects = new Dictionary<string, float>();
    public string music;

    public bool IsPlaying(string name)
    {
        float end;
        return name == music || (effects.TryGetValue(name, out end) && end > Time.realtimeSinceStartup);
    }

    public void PlayEffect(string name)
    {
        PlayEffect(name, false);
    }

    /// <summary>
    /// With restart unset, an effect already playing goes on as it is.
    /// </summary>
    public void PlayEffect(string name, bool restart)
    {
        if (restart || !IsPlaying(name))
        {
            Debug.Log("[sound] " + name);
        }
        effects[name] = Time.realtimeSinceStartup + EFFECT_TIME;
    }

    public void PlayEffect(string name, Vector3 position)
    {
        Debug.Log("[sound] " + name + " at " + position);
        effects[name] = Time.realtimeSinceStartup + EFFECT_TIME;
    }

    public void StopEffect(string name)
    {
        effects.Remove(name);
    }

    public void PlayMusic(string name)
    {
        if (music != name)
        {
            Debug.Log("[music] " + name);
        }
        music = name;
    }

    public void StopMusic(string name)
    {
        if (music == name)
        {
            music = null;
        }
    }
}
