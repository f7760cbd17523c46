/*
 * Maps row classes to SQLite tables through reflection, and Columns decides which fields every
 * operation reads and writes, so table layout, reads and writes agree. All commands share the one
 * connection opened in the constructor. CreateTable must run before SelectAll, Update or Upgrade
 * touch a type. Upgrade reads the saved rows first, then upserts each shipped row inside one
 * transaction. Update and Upgrade need a field marked IsPrimaryKey.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Jalrinor.Datas.Sqlites.Orm.Attributes;
using Microsoft.Data.Sqlite;

namespace Jalrinor.Datas.Sqlites.Orm
{
    /// <summary>
    /// Maps row classes to SQLite tables: one table per class, one column per public field of a
    /// plain type that is not marked Ignore.
    /// </summary>
    public class SqliteOrm
    {
        /// <summary>
        /// Opened once in the constructor and shared by every command this instance runs.
        /// </summary>
        SqliteConnection connection;

        public SqliteOrm(string path)
        {
            connection = new SqliteConnection("Data Source=" + path);
            connection.Open();
        }

        /// <summary>
        /// Only public instance fields whose type is primitive or string count, so an enum, decimal
        /// or List field (such as MissionInfo.taskInfos) is skipped even without Ignore, and
        /// properties are never columns.
        /// </summary>
        public static List<FieldInfo> Columns(Type type)
        {
            List<FieldInfo> columns = new List<FieldInfo>();
            foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                ColumnAttribute column = Column(f);
                if ((column == null || !column.Ignore) && (f.FieldType.IsPrimitive || f.FieldType == typeof(string)))
                {
                    columns.Add(f);
                }
            }
            return columns;
        }

        public static ColumnAttribute Column(FieldInfo field)
        {
            return (ColumnAttribute)Attribute.GetCustomAttribute(field, typeof(ColumnAttribute));
        }

        /// <summary>
        /// Returns the first column marked IsPrimaryKey, or null when there is none.
        /// </summary>
        public static FieldInfo PrimaryKey(Type type)
        {
            foreach (FieldInfo f in Columns(type))
            {
                ColumnAttribute column = Column(f);
                if (column != null && column.IsPrimaryKey)
                {
                    return f;
                }
            }
            return null;
        }

        public void CreateTable(Type type)
        {
            List<string> defs = new List<string>();
            foreach (FieldInfo f in Columns(type))
            {
                // string maps to TEXT, float and double to REAL, and every other primitive to
                // INTEGER, so a bool such as MissionInfo.night_vision is stored as 0 or 1.
                string sqlType = f.FieldType == typeof(string) ? "TEXT" : (f.FieldType == typeof(float) || f.FieldType == typeof(double) ? "REAL" : "INTEGER");
                defs.Add("\"" + f.Name + "\" " + sqlType + (f == PrimaryKey(type) ? " PRIMARY KEY" : ""));
            }
            // IF NOT EXISTS leaves an existing table unchanged, so a field added to the class
            // later gets no column here.
            Execute("CREATE TABLE IF NOT EXISTS \"" + type.Name + "\" (" + string.Join(", ", defs) + ")");
        }

        public IList SelectAll(Type type)
        {
            // Builds a List of the row type itself, so callers can cast the result to that
            // concrete list.
            IList rows = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(type));
            List<FieldInfo> columns = Columns(type);
            using (SqliteCommand command = connection.CreateCommand())
            {
                // rowid order returns rows in the order they were first inserted.
                command.CommandText = "SELECT * FROM \"" + type.Name + "\" ORDER BY rowid";
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        object row = Activator.CreateInstance(type);
                        foreach (FieldInfo f in columns)
                        {
                            object value = reader[f.Name];
                            // A NULL column leaves the field at the value the parameterless
                            // constructor gave it. ChangeType turns SQLite's Int64 into int or
                            // bool (nonzero gives true) and its double into float.
                            if (value != DBNull.Value)
                            {
                                f.SetValue(row, Convert.ChangeType(value, f.FieldType, CultureInfo.InvariantCulture));
                            }
                        }
                        rows.Add(row);
                    }
                }
            }
            return rows;
        }

        /// <summary>
        /// Stores a row, replacing the one with the same primary key.
        /// </summary>
        public void Update(object row)
        {
            List<FieldInfo> columns = Columns(row.GetType());
            List<string> names = new List<string>();
            List<string> places = new List<string>();
            using (SqliteCommand command = connection.CreateCommand())
            {
                for (int i = 0; i < columns.Count; i++)
                {
                    names.Add("\"" + columns[i].Name + "\"");
                    places.Add("$p" + i);
                    // A null field value, such as an unset string, is bound as DBNull and stored
                    // as NULL.
                    command.Parameters.AddWithValue("$p" + i, columns[i].GetValue(row) ?? DBNull.Value);
                }
                List<string> sets = new List<string>();
                foreach (string name in names)
                {
                    // excluded holds the values this INSERT tried to write, so on a key conflict
                    // every column is overwritten with this row's values.
                    sets.Add(name + " = excluded." + name);
                }
                // The ON CONFLICT target works because CreateTable declared this column PRIMARY
                // KEY, which makes it unique.
                command.CommandText = "INSERT INTO \"" + row.GetType().Name + "\" (" + string.Join(", ", names) + ") VALUES (" + string.Join(", ", places) + ")"
                    + " ON CONFLICT(\"" + PrimaryKey(row.GetType()).Name + "\") DO UPDATE SET " + string.Join(", ", sets);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Takes a shipped table: new rows are inserted whole; rows the player already has get
        /// only their Upgrade columns from it.
        /// </summary>
        public void Upgrade(Type type, IList shipped)
        {
            FieldInfo key = PrimaryKey(type);
            Dictionary<object, object> saved = new Dictionary<object, object>();
            foreach (object row in SelectAll(type))
            {
                // Saved rows are keyed by their boxed primary key value, so string IDs match by
                // content.
                saved[key.GetValue(row)] = row;
            }
            // SelectAll has already run before BEGIN, and all the upserts below commit together at
            // COMMIT.
            Execute("BEGIN");
            foreach (object row in shipped)
            {
                object old;
                if (saved.TryGetValue(key.GetValue(row), out old))
                {
                    // Only Upgrade columns are copied onto the saved row. ItemInfo.count or
                    // MissionInfo.star keep the player's value while price or name come from the
                    // shipped table.
                    foreach (FieldInfo f in Columns(type))
                    {
                        ColumnAttribute column = Column(f);
                        if (column != null && column.Upgrade)
                        {
                            f.SetValue(old, f.GetValue(row));
                        }
                    }
                    Update(old);
                }
                else
                {
                    // A row the player lacks is stored whole, its player fields included, as
                    // shipped.
                    Update(row);
                }
            }
            Execute("COMMIT");
        }

        /// <summary>
        /// Runs a statement that takes no parameters and returns no rows.
        /// </summary>
        void Execute(string sql)
        {
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }
    }
}
