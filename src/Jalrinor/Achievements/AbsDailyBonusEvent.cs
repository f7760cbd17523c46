using System;
using System.Collections.Generic;

namespace Jalrinor.Achievements
{
    /// <summary>
    /// A run of daily rewards: one state per day and the date of the last login, saved as
    /// GameContext prefs under the subclass's name.
    /// </summary>
    public abstract class AbsDailyBonusEvent
    {
        List<DailyState> states;

        public abstract int GetDayCount();

        /// <summary>
        /// Called on a login; returns true when a day state changed.
        /// </summary>
        public abstract bool OnHappen(object value);

        /// <summary>
        /// Grants the reward of a day.
        /// </summary>
        public abstract void OnReward(int dayIndex);

        string Key(string name)
        {
            return GetType().Name + "_" + name;
        }

        public List<DailyState> GetDailyStates(bool reload)
        {
            if (states == null || reload)
            {
                states = new List<DailyState>();
                string saved = GameContext.Instance.GetKvPref<string>(Key("states")) ?? string.Empty;
                string[] cells = saved.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < GetDayCount(); i++)
                {
                    states.Add(i < cells.Length ? (DailyState)Enum.Parse(typeof(DailyState), cells[i]) : DailyState.UNAVAILABLE);
                }
            }
            return states;
        }

        public virtual void SetDailyState(int dayIndex, DailyState state)
        {
            GetDailyStates(false)[dayIndex] = state;
            GameContext.Instance.SetKvPref<string>(Key("states"), string.Join(",", states));
        }

        public void ClearDailyStates()
        {
            for (int i = 0; i < GetDayCount(); i++)
            {
                SetDailyState(i, DailyState.UNAVAILABLE);
            }
        }

        /// <summary>
        /// The last day whose reward was taken, or -1.
        /// </summary>
        public int GetLastRewardedDay()
        {
            return GetDailyStates(false).LastIndexOf(DailyState.REWARDED);
        }

        /// <summary>
        /// The saved date of the last login, or the given default when none is saved.
        /// </summary>
        public DateTime GetLastDateTime(DateTime defaultTime)
        {
            long ticks = GameContext.Instance.GetKvPref<long>(Key("last"));
            return ticks == 0 ? defaultTime : new DateTime(ticks, DateTimeKind.Utc);
        }

        /// <summary>
        /// With no login saved yet, the last one counts as a day ago.
        /// </summary>
        public DateTime GetLastDateTime()
        {
            return GetLastDateTime(DateTime.UtcNow.AddDays(-1));
        }

        public void SetLastDateTime(DateTime time)
        {
            GameContext.Instance.SetKvPref<long>(Key("last"), time.Ticks);
        }

        public void SetLastDateTime()
        {
            SetLastDateTime(DateTime.UtcNow);
        }
    }
}
