/*
 * A serializable key/value row for the ORM, whose key is the primary key and whose equality
 * depends on the key alone.
 */
using UnityEngine;
using Jalrinor.Cs;
using Jalrinor.Datas.Sqlites.Orm.Attributes;

namespace Jalrinor.Excel
{
	[System.Serializable]
	public class DbInfo
	{
		[Column (IsPrimaryKey = true)]
		public string key;
		public string value;

		public DbInfo () {}

		public override bool Equals (object obj)
		{
			if (obj != null && obj is DbInfo)
				return this.key.Equals (((DbInfo)obj).key);
			return false;
		}
	}
}
