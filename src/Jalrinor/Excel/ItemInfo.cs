using System;
using Jalrinor.Datas.Sqlites.Orm.Attributes;
using Jalrinor.Datas.Sqlites.Orm;

namespace Jalrinor.Excel
{
	/// <summary>
	/// Inventory item row: count is the player's holding; price names the currency item that
	/// buys it.
	/// </summary>
	[Serializable]
	public class ItemInfo
	{
		[Column(IsPrimaryKey = true)]
		public string ID;

		[Column(Upgrade=true)]
		public string icon;

		[Column(Upgrade=true)]
		public string price;

		[Column(Upgrade=true)]
		public int count_limit;

		public int count;

		public ItemInfo(){}

		public override bool Equals (object obj)
		{
			return ID.Equals(((ItemInfo)obj).ID);
		}
	}
}
