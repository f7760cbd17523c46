using System;
using Jalrinor.Datas.Sqlites.Orm.Attributes;
using Jalrinor.Datas.Sqlites.Orm;

namespace Jalrinor.Excel
{
	/// <summary>
	/// Weapon row. type 1 is an assault rifle, 2 a sniper rifle. The stats and part levels are
	/// the player's, raised by upgrades; the upgrade prices come with the table.
	/// </summary>
	[Serializable]
	public class WeaponInfo
	{
		[Column(IsPrimaryKey = true)]
		public string ID;

		[Column(Upgrade=true)]
		public string name;

		[Column(Upgrade=true)]
		public string icon_id;

		[Column(Upgrade=true)]
		public int type;

		[Column(Upgrade=true)]
		public float dmg_range;

		[Column(Upgrade=true)]
		public int cart;

		[Column(Upgrade=true)]
		public int power;

		[Column(Upgrade=true)]
		public int upgrade_gold;

		[Column(Upgrade=true)]
		public int upgrade_cash;

		[Column(Upgrade=true)]
		public int upgrade_minutes;

		public float dmg;
		public float cri;
		public float rld;
		public float acc;
		public int att_level;
		public int cri_level;
		public int rld_level;
		public int acc_level;
		public bool isOwned;

		[Column(Ignore=true)]
		public int currentCart;

		public WeaponInfo(){}

		public override bool Equals (object obj)
		{
			return ID.Equals(((WeaponInfo)obj).ID);
		}
	}
}
