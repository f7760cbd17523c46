/*
 * Holds one daily reward row from the table: name, description, two icons and a reward of
 * reward_count of reward_id, keyed by id through DataId. Rows compare equal by id alone.
 */
using System;
using Jalrinor.Datas.Sqlites.Orm.Attributes;
using Jalrinor.Datas.Sqlites.Orm;
using UnityEngine;
using Jalrinor.Cs;

namespace Jalrinor.Excel
{
	[Serializable]
	public class DailyRewardInfo:IDataItem<String>
	{
		[Column(IsPrimaryKey = true)]
		public string id;
		
		[Column(Upgrade=true)]
		public string name;
		
		[Column(Upgrade=true)]
		public string description;
		
		[Column(Upgrade=true)]
		public string icon;
		
		[Column(Upgrade=true)]
		public string icon2;

		[Column(Upgrade=true)]
		public string reward_id;
		
		[Column(Upgrade=true)]
		public int reward_count;

		public DailyRewardInfo(){}
		
		
		public override bool Equals (object obj)
		{
			return id.Equals(((DailyRewardInfo)obj).id);
		}
		
		[Column(Ignore=true)]
		public virtual string DataId
		{
			get { return id; }
			set { id = value; }
		}
	}
}
