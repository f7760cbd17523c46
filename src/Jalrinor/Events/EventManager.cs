/*
 * Routes events by the static type T given to Post, so Post<Derived> does not reach listeners
 * registered for a base type. Handlers for that type run in registration order, and the first one
 * returning true ends dispatch, so no further handler and no listener sees the event. The shared
 * instance comes from Singleton.
 */
using System;
using System.Collections.Generic;
using Jalrinor.Cs;

namespace Jalrinor.Events
{
    /// <summary>
    /// Publish/subscribe by payload type. Handlers run first and may consume the event by
    /// returning true; listeners then get it.
    /// </summary>
    public class EventManager : Singleton<EventManager>
    {
        Dictionary<Type, List<Delegate>> listeners = new Dictionary<Type, List<Delegate>>();
        Dictionary<Type, List<Delegate>> handlers = new Dictionary<Type, List<Delegate>>();

        public void Register<T>(Action<T> listener)
        {
            Get(listeners, typeof(T)).Add(listener);
        }

        public void Unregister<T>(Action<T> listener)
        {
            Get(listeners, typeof(T)).Remove(listener);
        }

        public void RegisterHandler<T>(Func<T, bool> handler)
        {
            Get(handlers, typeof(T)).Add(handler);
        }

        public void UnregisterHandler<T>(Func<T, bool> handler)
        {
            Get(handlers, typeof(T)).Remove(handler);
        }

        public void Post<T>(T evt)
        {
            // Iterating a copy lets a handler or listener register or unregister during dispatch
            // without breaking the loop.
            foreach (Delegate d in Get(handlers, typeof(T)).ToArray())
            {
                if (((Func<T, bool>)d)(evt))
                {
                    return;
                }
            }
            foreach (Delegate d in Get(listeners, typeof(T)).ToArray())
            {
                ((Action<T>)d)(evt);
            }
        }

        /// <summary>
        /// Creates an empty list on first use, so unregistering or posting a type that was never
        /// registered does nothing.
        /// </summary>
        static List<Delegate> Get(Dictionary<Type, List<Delegate>> map, Type type)
        {
            List<Delegate> list;
            if (!map.TryGetValue(type, out list))
            {
                list = new List<Delegate>();
                map[type] = list;
            }
            return list;
        }
    }
}
