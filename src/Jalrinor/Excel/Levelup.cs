using System;
using Jalrinor.Datas.Sqlites.Orm.Attributes;
using Jalrinor.Datas.Sqlites.Orm;

namespace Jalrinor.Excel
{
	/// <summary>
	/// One player level: the total experience it starts at, the health and energy it gives, and
	/// its reward (count of the item type).
	/// </summary>
	[Serializable]
	public class Levelup
	{
		[Column(IsPrimaryKey = true)]
		public string ID;

		[Column(Upgrade=true)]
		public int level;

		[Column(Upgrade=true)]
		public int exp;

		[Column(Upgrade=true)]
		public int hp;

		[Column(Upgrade=true)]
		public int energy;

		[Column(Upgrade=true)]
		public string type;

		[Column(Upgrade=true)]
		public int count;

		public Levelup(){}

		public override bool Equals (object obj)
		{
			return ID.Equals(((Levelup)obj).ID);
		}
	}
}
