using System;

namespace Jalrinor.Datas.Sqlites.Orm.Attributes
{
    /// <summary>
    /// Marks a field's column: the primary key; Upgrade, taken from the shipped table on every
    /// start; Ignore, not stored. A field without it is stored and keeps the player's value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class ColumnAttribute : Attribute
    {
        public bool IsPrimaryKey { get; set; }
        public bool Upgrade { get; set; }
        public bool Ignore { get; set; }
    }
}
