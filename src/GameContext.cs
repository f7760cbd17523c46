/*
 * Holds all game state in one dictionary keyed by name, with each typed property reaching its own
 * entry through Kv and CallerMemberName. Reads go through Raw, which falls back to the key's
 * DbInfo row when nothing is held in memory, and Convert turns stored objects or saved text into
 * the requested type. Each set goes through Set, which stores the value, saves prefix-matched or
 * forced keys as invariant text, then calls that key's listeners with the old and new values.
 * Prepare and OgReset clear round keys from memory only.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using Jalrinor.Cs;
using Jalrinor.Excel;

/// <summary>
/// The listener receives both the old and the new value already converted to T.
/// </summary>
public delegate void KvListener<T>(string key, T oldValue, T newValue, params object[] messages);

/// <summary>
/// Game state as one key/value store: each typed member below is the value stored under its own
/// name, so st_x++ and SetKv("st_x", ...) change the same value and both fire the listeners of
/// that key. Keys starting with st_, player_, setting_ or tutorials_, and keys set with
/// SetKvPref, are saved across runs (DbInfo rows); a key never set reads its DbInfo row as the
/// default.
/// </summary>
public class GameContext : Singleton<GameContext>
{
    /// <summary>
    /// original is kept so UnregisterKvListener can find the entry by delegate equality, while
    /// invoke hides T so listeners of different types share one list.
    /// </summary>
    class Listener
    {
        public Delegate original;
        public Action<object, object, object[]> invoke;
    }

    /// <summary>
    /// A key present here wins over saved data, even when it holds null, so it never falls back to
    /// its DbInfo row.
    /// </summary>
    Dictionary<string, object> values = new Dictionary<string, object>();
    Dictionary<string, List<Listener>> listeners = new Dictionary<string, List<Listener>>();

    // one game
    public bool og_assault_used { get { return Kv<bool>(); } set { Kv(value); } }
    /// <summary>
    /// Like every og_ member, this is dropped by OgReset and then reads its DbInfo row again; og_
    /// is no pref prefix, so it is never saved.
    /// </summary>
    public int og_bomber_killed { get { return Kv<int>(); } set { Kv(value); } }
    public int og_bomber_used { get { return Kv<int>(); } set { Kv(value); } }
    public int og_combo_count { get { return Kv<int>(); } set { Kv(value); } }
    public int og_combo_count_max { get { return Kv<int>(); } set { Kv(value); } }
    public int og_grenade_killed { get { return Kv<int>(); } set { Kv(value); } }
    public int og_grenade_used { get { return Kv<int>(); } set { Kv(value); } }
    public int og_head_shot { get { return Kv<int>(); } set { Kv(value); } }
    public float og_hp_left { get { return Kv<float>(); } set { Kv(value); } }
    public int og_oildrum_killed { get { return Kv<int>(); } set { Kv(value); } }
    public int og_shot_count { get { return Kv<int>(); } set { Kv(value); } }
    public bool og_sniper_used { get { return Kv<bool>(); } set { Kv(value); } }
    public int og_time_used { get { return Kv<int>(); } set { Kv(value); } }
    public bool og_win { get { return Kv<bool>(); } set { Kv(value); } }

    // player
    public int player_exp { get { return Kv<int>(); } set { Kv(value); } }
    /// <summary>
    /// The player_ prefix makes this and player_money_tmp prefs that are saved on each set,
    /// although Prepare zeroes both each round.
    /// </summary>
    public int player_exp_tmp { get { return Kv<int>(); } set { Kv(value); } }
    public int player_hp { get { return Kv<int>(); } set { Kv(value); } }
    public int player_level { get { return Kv<int>(); } set { Kv(value); } }
    public int player_money_tmp { get { return Kv<int>(); } set { Kv(value); } }
    public string player_name { get { return Kv<string>(); } set { Kv(value); } }
    public float player_shield_cold { get { return Kv<float>(); } set { Kv(value); } }
    public float player_shield_def { get { return Kv<float>(); } set { Kv(value); } }
    public float player_shield_time { get { return Kv<float>(); } set { Kv(value); } }
    public string player_skill1 { get { return Kv<string>(); } set { Kv(value); } }
    public int player_skill1_extra { get { return Kv<int>(); } set { Kv(value); } }
    public string player_skill2 { get { return Kv<string>(); } set { Kv(value); } }
    public int player_skill2_extra { get { return Kv<int>(); } set { Kv(value); } }
    public string player_skill3 { get { return Kv<string>(); } set { Kv(value); } }
    public int player_skill3_extra { get { return Kv<int>(); } set { Kv(value); } }
    public string player_skill_extra { get { return Kv<string>(); } set { Kv(value); } }
    public string player_weapon1 { get { return Kv<string>(); } set { Kv(value); } }
    public string player_weapon2 { get { return Kv<string>(); } set { Kv(value); } }
    public CombatantStateType playerState { get { return Kv<CombatantStateType>(); } set { Kv(value); } }

    // settings
    public bool newquest { get { return Kv<bool>(); } set { Kv(value); } }
    /// <summary>
    /// setting_ members are saved, but newquest above has no pref prefix and stays in memory only.
    /// </summary>
    public float setting_controll { get { return Kv<float>(); } set { Kv(value); } }
    public bool setting_moregames { get { return Kv<bool>(); } set { Kv(value); } }
    public bool setting_quest { get { return Kv<bool>(); } set { Kv(value); } }
    public bool setting_shop { get { return Kv<bool>(); } set { Kv(value); } }

    // statistics
    public int st_bomber_kill { get { return Kv<int>(); } set { Kv(value); } }
    public int st_challeng_count { get { return Kv<int>(); } set { Kv(value); } }
    public int st_combo_count { get { return Kv<int>(); } set { Kv(value); } }
    public int st_combo_count_max { get { return Kv<int>(); } set { Kv(value); } }
    public int st_continuously_7 { get { return Kv<int>(); } set { Kv(value); } }
    public int st_enemy_killed_total { get { return Kv<int>(); } set { Kv(value); } }
    public int st_grenade_kill { get { return Kv<int>(); } set { Kv(value); } }
    public int st_heal_intime { get { return Kv<int>(); } set { Kv(value); } }
    public int st_install_day { get { return Kv<int>(); } set { Kv(value); } }
    public int st_mission_complete { get { return Kv<int>(); } set { Kv(value); } }
    public int st_mission_complete_all { get { return Kv<int>(); } set { Kv(value); } }
    public int st_mission_max { get { return Kv<int>(); } set { Kv(value); } }
    public int st_notplay_7 { get { return Kv<int>(); } set { Kv(value); } }
    public int st_pvp_play { get { return Kv<int>(); } set { Kv(value); } }
    public int st_star_count { get { return Kv<int>(); } set { Kv(value); } }
    public int st_time_left_min { get { return Kv<int>(); } set { Kv(value); } }

    // this run
    public bool tmp_ad { get { return Kv<bool>(); } set { Kv(value); } }
    /// <summary>
    /// tmp_ keys are not saved and are cleared by neither Prepare nor OgReset, so they last until
    /// the process ends.
    /// </summary>
    public float tmp_combo_time_current { get { return Kv<float>(); } set { Kv(value); } }
    public float tmp_combo_time_once { get { return Kv<float>(); } set { Kv(value); } }
    public int tmp_failed { get { return Kv<int>(); } set { Kv(value); } }
    public bool tmp_failed_showed { get { return Kv<bool>(); } set { Kv(value); } }
    public float tmp_game_cash { get { return Kv<float>(); } set { Kv(value); } }
    public float tmp_game_exp { get { return Kv<float>(); } set { Kv(value); } }
    public int tmp_played { get { return Kv<int>(); } set { Kv(value); } }

    // tutorials
    public bool tutorials_all { get { return Kv<bool>(); } set { Kv(value); } }
    public bool tutorials_mission { get { return Kv<bool>(); } set { Kv(value); } }
    public bool tutorials_upgrade { get { return Kv<bool>(); } set { Kv(value); } }

    /// <summary>
    /// CallerMemberName fills key with the property's name, so renaming a property changes its key
    /// and leaves its saved value and DbInfo default behind.
    /// </summary>
    T Kv<T>([CallerMemberName] string key = null)
    {
        return GetKvPref<T>(key);
    }

    void Kv<T>(T value, [CallerMemberName] string key = null)
    {
        Set(key, value, IsPref(key));
    }

    static bool IsPref(string key)
    {
        // This is a plain prefix test: og_, tmp_ and unprefixed names are never saved unless they
        // are set through SetKvPref.
        return key.StartsWith("st_") || key.StartsWith("player_") || key.StartsWith("setting_") || key.StartsWith("tutorials_");
    }

    public void SetKv<T>(string key, T value)
    {
        Set(key, value, IsPref(key));
    }

    /// <summary>
    /// This saves the key whatever its prefix; later reads still check memory first, then DbInfo.
    /// </summary>
    public void SetKvPref<T>(string key, T value)
    {
        Set(key, value, true);
    }

    /// <summary>
    /// Reads any key, saved or not, and converts it to T; a key with no value reads as default(T),
    /// such as 0, false or null.
    /// </summary>
    public T GetKvPref<T>(string key)
    {
        return (T)Convert(Raw(key), typeof(T));
    }

    /// <summary>
    /// The value under a key, typed as the member of that name when there is one.
    /// </summary>
    public object GetValue(string key)
    {
        // Only a public property with exactly this name counts, so og_win comes back as a bool,
        // while other keys come back as stored, which is text when read from DbInfo.
        PropertyInfo p = GetType().GetProperty(key);
        return p == null ? Raw(key) : Convert(Raw(key), p.PropertyType);
    }

    public void RegisterKvListener<T>(string key, KvListener<T> listener)
    {
        List<Listener> list;
        if (!listeners.TryGetValue(key, out list))
        {
            list = new List<Listener>();
            listeners[key] = list;
        }
        Listener l = new Listener();
        l.original = listener;
        // Conversion happens on each call, so a saved old value such as the text "5" reaches a
        // KvListener<int> as 5. A delegate registered twice is called twice.
        l.invoke = (oldValue, newValue, messages) => listener(key, (T)Convert(oldValue, typeof(T)), (T)Convert(newValue, typeof(T)), messages);
        list.Add(l);
    }

    public void UnregisterKvListener<T>(string key, KvListener<T> listener)
    {
        List<Listener> list;
        if (listeners.TryGetValue(key, out list))
        {
            // Removes every registration of this delegate for the key; delegates made from the
            // same method and target compare equal.
            list.RemoveAll(l => l.original.Equals(listener));
        }
    }

    /// <summary>
    /// Starts a round: the og_ counters, the round's earnings and its script keys go back to their
    /// defaults.
    /// </summary>
    public void Prepare()
    {
        // OgReset runs first; the two counters are then set through their properties, which saves
        // them and fires their listeners.
        OgReset();
        player_exp_tmp = 0;
        player_money_tmp = 0;
        // These keys are removed from memory without firing listeners, so they read their DbInfo
        // rows again.
        values.Remove("tmp_event_trigger");
        values.Remove("carrier_gen");
    }

    public void OgReset()
    {
        // The keys are copied first because removing entries while enumerating a Dictionary's Keys
        // throws.
        foreach (string key in new List<string>(values.Keys))
        {
            if (key.StartsWith("og_"))
            {
                values.Remove(key);
            }
        }
    }

    object Raw(string key)
    {
        object value;
        if (!values.TryGetValue(key, out value))
        {
            DbInfo info = ShooterData.Instance.GetDataItem<DbInfo>(key);
            value = info == null ? null : info.value;
        }
        return value;
    }

    void Set(string key, object value, bool pref)
    {
        // The old value is read before the write, so on a key's first set the listeners get its
        // DbInfo default as the old value.
        object oldValue = Raw(key);
        values[key] = value;
        if (pref)
        {
            DbInfo info = new DbInfo();
            info.key = key;
            // Invariant culture saves 1.5f as 1.5 on any device locale, matching how Convert
            // parses it back; null is saved as empty text.
            info.value = System.Convert.ToString(value, CultureInfo.InvariantCulture);
            ShooterData.Instance.Update<DbInfo>(info);
        }
        List<Listener> list;
        if (listeners.TryGetValue(key, out list))
        {
            // The copy lets a listener register or unregister during the call; listeners run even
            // when the value did not change.
            foreach (Listener l in list.ToArray())
            {
                l.invoke(oldValue, value, new object[0]);
            }
        }
    }

    static object Convert(object value, Type type)
    {
        // && binds tighter than ||, so null always yields the default, while empty text yields it
        // for every type except string.
        if (value == null || "".Equals(value) && type != typeof(string))
        {
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }
        // For type object, which the expression listeners use, any non-null value passes through
        // unchanged.
        if (type.IsInstanceOfType(value))
        {
            return value;
        }
        if (type.IsEnum)
        {
            return Enum.Parse(type, value.ToString());
        }
        // Other text goes through ChangeType, so "2.5" becomes float 2.5; text that does not parse
        // throws.
        return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }
}
