using System;
using System.Collections.Generic;
using Jalrinor.Cs;
using Jalrinor.Events;
using UnityEngine;

/// <summary>
/// Wall-clock timers, one per session, saved across runs. Each frame a due item is posted
/// through EventManager until its owner removes or replaces it.
/// </summary>
public class BgTimer : SingletonScript<BgTimer>
{
    const string KEY = "BgTimer";

    public class BgTimerItem
    {
        /// <summary>
        /// The epoch of server times given in seconds.
        /// </summary>
        public static DateTime sFromTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public string session;
        public DateTime time;
    }

    List<BgTimerItem> items;

    List<BgTimerItem> Items
    {
        get
        {
            if (items == null)
            {
                items = new List<BgTimerItem>();
                string saved = GameContext.Instance.GetKvPref<string>(KEY) ?? string.Empty;
                foreach (string cell in saved.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] parts = cell.Split('=');
                    BgTimerItem item = new BgTimerItem();
                    item.session = parts[0];
                    item.time = new DateTime(long.Parse(parts[1]), DateTimeKind.Utc);
                    items.Add(item);
                }
            }
            return items;
        }
    }

    /// <summary>
    /// Adds a timer, replacing any of the same session.
    /// </summary>
    public void Add(BgTimerItem item)
    {
        Items.RemoveAll(i => i.session == item.session);
        Items.Add(item);
        Save();
    }

    public BgTimerItem GetItem(string session)
    {
        return Items.Find(i => i.session == session);
    }

    public void Remove(string session)
    {
        Items.RemoveAll(i => i.session == session);
        Save();
    }

    public void Remove(BgTimerItem item)
    {
        Items.Remove(item);
        Save();
    }

    void Save()
    {
        List<string> cells = new List<string>();
        foreach (BgTimerItem item in Items)
        {
            cells.Add(item.session + "=" + item.time.Ticks);
        }
        GameContext.Instance.SetKvPref<string>(KEY, string.Join(";", cells));
    }

    void Update()
    {
        foreach (BgTimerItem item in Items.ToArray())
        {
            if (item.time <= DateTime.UtcNow && Items.Contains(item))
            {
                EventManager.Instance.Post(item);
            }
        }
    }
}
