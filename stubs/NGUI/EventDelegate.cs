// Stand-in for NGUI: a callback kept in a widget's event list.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    Callback mCall;

    public EventDelegate(Callback call)
    {
        mCall = call;
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev)
    {
        if (!list.Contains(ev))
            list.Add(ev);
    }

    /// <summary>Calls each delegate of the list; a copy is walked so callbacks may change the list.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate ev in list.ToArray())
            if (ev.mCall != null)
                ev.mCall();
    }
}
