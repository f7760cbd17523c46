using System;
using System.Collections.Generic;

/// <summary>
/// An item's named values: each read through its registered getter (and written through its
/// setter), or kept as a plain value when none is registered.
/// </summary>
public class ValueDict
{
    class Entry
    {
        public Func<object> getter;
        public Action<object> setter;
        public object value;
    }

    Dictionary<string, Entry> entries = new Dictionary<string, Entry>();

    /// <summary>
    /// Registering a key again replaces it.
    /// </summary>
    public void Register<T>(string key, Func<T> getter, Action<T> setter = null)
    {
        Entry entry = new Entry();
        entry.getter = () => getter();
        if (setter != null)
        {
            entry.setter = value => setter((T)Convert.ChangeType(value, typeof(T)));
        }
        entries[key] = entry;
    }

    public object Get(string key)
    {
        Entry entry;
        if (!entries.TryGetValue(key, out entry))
        {
            return null;
        }
        return entry.getter != null ? entry.getter() : entry.value;
    }

    public void Set(string key, object value)
    {
        Entry entry;
        if (!entries.TryGetValue(key, out entry))
        {
            entry = new Entry();
            entries[key] = entry;
        }
        if (entry.setter != null)
        {
            entry.setter(value);
        }
        else
        {
            entry.getter = null;
            entry.value = value;
        }
    }
}
