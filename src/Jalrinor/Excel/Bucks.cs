/*
 * Holds one currency pack row from the table: a text price, a count, an icon and an adfree flag,
 * keyed by id through DataId.
 */
using System;
using Jalrinor.Datas.Sqlites.Orm.Attributes;
using Jalrinor.Datas.Sqlites.Orm;
using UnityEngine;
using Jalrinor.Cs;

namespace Jalrinor.Excel
{
	[Serializable]
	public class Bucks:IDataItem<String>
	{
		[Column(IsPrimaryKey = true)]
		public String id;

		[Column(Upgrade=true)]
		public String price_dollars;
		[Column(Upgrade=true)]
		public Int32 count;
		[Column(Upgrade=true)]
		public String icon;
		[Column(Upgrade=true)]
		public Boolean adfree;

		
		public Bucks(){}

		public override bool Equals (object obj)
		{
			// Rows compare equal by id alone.
			return id.Equals(((Bucks)obj).id);
		}

		[Column(Ignore=true)]
		public virtual string DataId
		{
			get { return id; }
			set { id = value; }
		}
	}
}
