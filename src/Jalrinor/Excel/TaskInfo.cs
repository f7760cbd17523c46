using System;
using Jalrinor.Cs;
using Jalrinor.Datas.Sqlites.Orm.Attributes;
using Jalrinor.Datas.Sqlites.Orm;

namespace Jalrinor.Excel
{
	/// <summary>
	/// One objective of a mission; it is finished while its condition over GameContext holds.
	/// </summary>
	[Serializable]
	public class TaskInfo
	{
		[Column(IsPrimaryKey = true)]
		public string ID;

		[Column(Upgrade=true)]
		public string MissionInfo_ID;

		[Column(Upgrade=true)]
		public string name;

		[Column(Upgrade=true)]
		public string description;

		[Column(Upgrade=true)]
		public string condition;

		public TaskInfo(){}

		public override bool Equals (object obj)
		{
			return ID.Equals(((TaskInfo)obj).ID);
		}

		public bool IsFinished()
		{
			return GameContextBoolCsExpression.Get(condition).Evaluate();
		}
	}
}
