using System;
using Jalrinor.Datas.Sqlites.Orm.Attributes;
using Jalrinor.Datas.Sqlites.Orm;

namespace Jalrinor.Excel
{
	/// <summary>
	/// Skill row; its ID is also the item the player spends to use it.
	/// </summary>
	[Serializable]
	public class SkillInfo
	{
		[Column(IsPrimaryKey = true)]
		public string ID;

		[Column(Upgrade=true)]
		public string type;

		[Column(Upgrade=true)]
		public string icon;

		[Column(Upgrade=true)]
		public float cold;

		[Column(Upgrade=true)]
		public int value;

		[Column(Upgrade=true)]
		public float radius;

		public SkillInfo(){}

		public override bool Equals (object obj)
		{
			return ID.Equals(((SkillInfo)obj).ID);
		}
	}
}
