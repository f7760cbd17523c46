namespace Jalrinor.Datas.Sqlites.Orm
{
    /// <summary>
    /// A table row that names its primary key value.
    /// </summary>
    public interface IDataItem<TKey>
    {
        TKey DataId { get; set; }
    }
}
