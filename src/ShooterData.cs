using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Jalrinor.Cs;
using Jalrinor.Datas.Sqlites.Orm;
using Jalrinor.Events;
using Jalrinor.Excel;

/// <summary>
/// The game's tables and the player's progress. The database lives in the folder named by the
/// setting SHOOTER_DATA_DIR (by default ~/.shooter); on opening, the shipped tables in data/ are
/// taken into it and every table is held in memory.
/// </summary>
public class ShooterData : Singleton<ShooterData>
{
    public const string DATA_DIR = "SHOOTER_DATA_DIR";

    /// <summary>
    /// The keys of the UI states opened by name.
    /// </summary>
    public class GameObjectNames
    {
        public const string STATE_CASH = "STATE_CASH";
        public const string STATE_ENERGY = "STATE_ENERGY";
        public const string STATE_GOLD = "STATE_GOLD";
        public const string STATE_LEVEL = "STATE_LEVEL";
        public const string STATE_NET = "STATE_NET";
        public const string STATE_PVP = "STATE_PVP";
        public const string STATE_PVP_PRIZE = "STATE_PVP_PRIZE";
        public const string STATE_PVP_REWARDED = "STATE_PVP_REWARDED";
        public const string STATE_PVP_SHOP = "STATE_PVP_SHOP";
        public const string STATE_SETTING = "STATE_SETTING";
        public const string STATE_SHOP = "STATE_SHOP";
        public const string STATE_SLYDER = "STATE_SLYDER";
        public const string STATE_WEAPON = "STATE_WEAPON";
    }

    static readonly Type[] TABLES = { typeof(DbInfo), typeof(ItemInfo), typeof(RewardInfo), typeof(AchievementInfo),
        typeof(DailyChallengeInfo), typeof(DailyRewardInfo), typeof(CollectionInfo), typeof(AIInfo), typeof(CharacterInfo),
        typeof(MissionInfo), typeof(TaskInfo), typeof(WeaponInfo), typeof(Levelup), typeof(SkillInfo) };

    SqliteOrm db;
    Dictionary<Type, IList> tables = new Dictionary<Type, IList>();

    /// <summary>
    /// The save folder: the setting SHOOTER_DATA_DIR, by default ~/.shooter.
    /// </summary>
    public static string Folder()
    {
        string dir = Environment.GetEnvironmentVariable(DATA_DIR);
        if (string.IsNullOrEmpty(dir))
        {
            dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".shooter");
        }
        return dir;
    }

    public ShooterData()
    {
        string dir = Folder();
        Directory.CreateDirectory(dir);
        db = new SqliteOrm(Path.Combine(dir, "shooter.db"));
        foreach (Type type in TABLES)
        {
            db.CreateTable(type);
            string shipped = Path.Combine(AppContext.BaseDirectory, "data", type.Name + ".tsv");
            if (File.Exists(shipped))
            {
                db.Upgrade(type, ReadTable(type, shipped));
            }
            tables[type] = db.SelectAll(type);
        }
        foreach (TaskInfo task in SelectAll<TaskInfo>())
        {
            GetDataItem<MissionInfo>(task.MissionInfo_ID).taskInfos.Add(task);
        }
        // Achievements and daily challenges follow their GameContext keys from the start.
        foreach (AchievementInfo info in SelectAll<AchievementInfo>())
        {
            info.Init();
        }
        foreach (DailyChallengeInfo info in SelectAll<DailyChallengeInfo>())
        {
            info.Register();
        }
    }

    /// <summary>
    /// Reads a shipped table: a header line of field names, then one row a line, tab separated.
    /// </summary>
    static IList ReadTable(Type type, string path)
    {
        IList rows = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(type));
        string[] lines = File.ReadAllLines(path);
        string[] header = lines[0].Split('\t');
        for (int i = 1; i < lines.Length; i++)
        {
            if (lines[i].Trim().Length == 0)
            {
                continue;
            }
            string[] cells = lines[i].Split('\t');
            object row = Activator.CreateInstance(type);
            for (int c = 0; c < header.Length && c < cells.Length; c++)
            {
                FieldInfo f = type.GetField(header[c]);
                if (cells[c].Length > 0 || f.FieldType == typeof(string))
                {
                    f.SetValue(row, Convert.ChangeType(cells[c], f.FieldType, CultureInfo.InvariantCulture));
                }
            }
            rows.Add(row);
        }
        return rows;
    }

    public List<T> SelectAll<T>()
    {
        return (List<T>)tables[typeof(T)];
    }

    /// <summary>
    /// The row with the given primary key, or null.
    /// </summary>
    public T GetDataItem<T>(string id)
    {
        FieldInfo key = SqliteOrm.PrimaryKey(typeof(T));
        foreach (T row in SelectAll<T>())
        {
            if (id.Equals(key.GetValue(row)))
            {
                return row;
            }
        }
        return default(T);
    }

    /// <summary>
    /// Saves a row; a row with a new primary key joins its table.
    /// </summary>
    public void Update<T>(T item)
    {
        db.Update(item);
        List<T> rows = SelectAll<T>();
        int index = rows.IndexOf(item);
        if (index >= 0)
        {
            rows[index] = item;
        }
        else
        {
            rows.Add(item);
        }
    }

    public ItemInfo GetItemInfo(string id)
    {
        return GetDataItem<ItemInfo>(id);
    }

    public ItemInfo GetEnergyInfo()
    {
        return GetItemInfo("energy");
    }

    public void UpdateItemInfo(string reason, string itemId, int delta, bool log, bool post)
    {
        UpdateItemInfo(reason, GetItemInfo(itemId), delta, log, post);
    }

    /// <summary>
    /// Adds delta to the item's count and saves it; log reports it to analytics, post tells the
    /// item's listeners.
    /// </summary>
    public void UpdateItemInfo(string reason, ItemInfo item, int delta, bool log, bool post)
    {
        item.count += delta;
        Update(item);
        if (log)
        {
            if (delta >= 0)
            {
                FlurryLogger.Instance.Golds_Out(reason, delta);
            }
            else
            {
                FlurryLogger.Instance.Golds_Consume(reason, GameContext.Instance.st_install_day, GameContext.Instance.st_mission_max, -delta);
            }
        }
        if (post)
        {
            EventManager.Instance.Post(item);
        }
    }

    /// <summary>
    /// Rolls a reward count times: each row of the reward comes with its probability. With grant
    /// set, what comes is added to the player's items.
    /// </summary>
    public List<RewardInfo> Reward(string rewardId, int count, bool grant)
    {
        List<RewardInfo> rewarded = new List<RewardInfo>();
        for (int i = 0; i < count; i++)
        {
            foreach (RewardInfo info in SelectAll<RewardInfo>())
            {
                if (rewardId.Equals(info.reward_id) && UnityEngine.Random.value <= info.probability)
                {
                    rewarded.Add(info);
                    if (grant)
                    {
                        UpdateItemInfo("Reward", info.ItemInfo_ID, info.rewardCount, true, true);
                    }
                }
            }
        }
        return rewarded;
    }

    /// <summary>
    /// Every mission, in table order.
    /// </summary>
    public List<MissionInfo> GetMissionInfos()
    {
        return SelectAll<MissionInfo>();
    }

    /// <summary>
    /// The missions of a chapter (1-based).
    /// </summary>
    public List<MissionInfo> GetMissionInfos(int group)
    {
        return SelectAll<MissionInfo>().FindAll(m => m.mission_group == group);
    }

    /// <summary>
    /// The objectives finished over all missions.
    /// </summary>
    public int GetMissionStarCount()
    {
        int count = 0;
        foreach (MissionInfo mission in SelectAll<MissionInfo>())
        {
            count += mission.star;
        }
        return count;
    }

    /// <summary>
    /// The 0-based index of the last chapter with an open mission.
    /// </summary>
    public int GetLatestMissionGroup()
    {
        int group = 1;
        foreach (MissionInfo mission in SelectAll<MissionInfo>())
        {
            if (!mission.is_locked)
            {
                group = Math.Max(group, mission.mission_group);
            }
        }
        return group - 1;
    }

    public WeaponInfo GetWeaponInfo(string id)
    {
        return GetDataItem<WeaponInfo>(id);
    }

    public WeaponInfo Weapon1()
    {
        return GetWeaponInfo(GameContext.Instance.player_weapon1);
    }

    public WeaponInfo Weapon2()
    {
        return GetWeaponInfo(GameContext.Instance.player_weapon2);
    }

    /// <summary>
    /// The weapon on offer: the first one the player does not own, or null.
    /// </summary>
    public WeaponInfo GetSpecialSaleWeapon()
    {
        return SelectAll<WeaponInfo>().Find(w => !w.isOwned);
    }

    public static string GetMilitaryIcon(int rank)
    {
        return "icon_rank_" + rank;
    }

    /// <summary>
    /// The mission after this one in table order, or null after the last.
    /// </summary>
    public MissionInfo GetNextMissionInfo(string id)
    {
        List<MissionInfo> missions = SelectAll<MissionInfo>();
        int index = missions.FindIndex(m => m.ID == id) + 1;
        return index > 0 && index < missions.Count ? missions[index] : null;
    }

    /// <summary>
    /// Every chapter ships with the game, so none needs a download.
    /// </summary>
    public bool IsNeedDownload(int group)
    {
        return false;
    }

    public bool IsDownloaded(int group)
    {
        return true;
    }

    Levelup LevelRow(int level)
    {
        return SelectAll<Levelup>().Find(l => l.level == level);
    }

    /// <summary>
    /// The experience the player's level starts at.
    /// </summary>
    public int currentExpStep
    {
        get { return LevelRow(GameContext.Instance.player_level).exp; }
    }

    /// <summary>
    /// The experience the next level starts at (past the last level, one more than its own).
    /// </summary>
    public int nextExpStep
    {
        get
        {
            Levelup next = LevelRow(GameContext.Instance.player_level + 1);
            return next == null ? currentExpStep + 1 : next.exp;
        }
    }

    /// <summary>
    /// The level reached with this much experience, and its row; 0 when below every level.
    /// </summary>
    public int CalcPlayerInfo(int exp, out Levelup levelup)
    {
        levelup = null;
        foreach (Levelup row in SelectAll<Levelup>())
        {
            if (row.exp <= exp && (levelup == null || row.level > levelup.level))
            {
                levelup = row;
            }
        }
        return levelup == null ? 0 : levelup.level;
    }

    public Levelup GetLevelup()
    {
        return LevelRow(GameContext.Instance.player_level);
    }

    public Levelup GetLastLevelup()
    {
        return LevelRow(GameContext.Instance.player_level - 1) ?? GetLevelup();
    }

    List<string> pvpTasks = new List<string>();

    /// <summary>
    /// Notes a PvP task done (e.g. "defeat"); PushTask counts the noted ones in the player's
    /// statistics (GameContext "st_pvp_" + task).
    /// </summary>
    public void JoinPvpTask(string key)
    {
        pvpTasks.Add(key);
    }

    public void PushTask()
    {
        foreach (string key in pvpTasks)
        {
            GameContext.Instance.SetKvPref<int>("st_pvp_" + key, GameContext.Instance.GetKvPref<int>("st_pvp_" + key) + 1);
        }
        pvpTasks.Clear();
    }
}
