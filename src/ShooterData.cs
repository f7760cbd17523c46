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

    static readonly Type[] TABLES = { typeof(DbInfo), typeof(ItemInfo), typeof(RewardInfo), typeof(AchievementInfo),
        typeof(DailyChallengeInfo), typeof(DailyRewardInfo), typeof(CollectionInfo), typeof(AIInfo), typeof(CharacterInfo) };

    SqliteOrm db;
    Dictionary<Type, IList> tables = new Dictionary<Type, IList>();

    public ShooterData()
    {
        string dir = Environment.GetEnvironmentVariable(DATA_DIR);
        if (string.IsNullOrEmpty(dir))
        {
            dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".shooter");
        }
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
}
