using System;
using System.Collections.Generic;
using Jalrinor.Cs;
using UnityEngine;

/// <summary>
/// Runs callbacks on the main thread after a delay in real seconds, so slowed or paused game time
/// does not hold them back.
/// </summary>
public class Handler : SingletonScript<Handler>
{
    public class Message
    {
    }

    class Delayed
    {
        public float time;
        public Action<Message> callback;
    }

    List<Delayed> delayed = new List<Delayed>();

    public void HandleDelay(Action<Message> callback, float delay)
    {
        Delayed d = new Delayed();
        d.time = Time.realtimeSinceStartup + delay;
        d.callback = callback;
        delayed.Add(d);
    }

    void Update()
    {
        foreach (Delayed d in delayed.ToArray())
        {
            if (d.time <= Time.realtimeSinceStartup)
            {
                delayed.Remove(d);
                d.callback(new Message());
            }
        }
    }
}
