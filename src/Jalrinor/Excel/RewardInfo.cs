using System;
using Jalrinor.Datas.Sqlites.Orm.Attributes;
using Jalrinor.Datas.Sqlites.Orm;

namespace Jalrinor.Excel
{
	/// <summary>
	/// One possible item of a reward: rows sharing reward_id make up that reward, each granted
	/// with its own probability.
	/// </summary>
	[Serializable]
	public class RewardInfo
	{
		[Column(IsPrimaryKey = true)]
		public string ID;

		[Column(Upgrade=true)]
		public string reward_id;

		[Column(Upgrade=true)]
		public string ItemInfo_ID;

		[Column(Upgrade=true)]
		public int rewardCount;

		[Column(Upgrade=true)]
		public float probability;

		public RewardInfo(){}

		public override bool Equals (object obj)
		{
			return ID.Equals(((RewardInfo)obj).ID);
		}
	}
}
