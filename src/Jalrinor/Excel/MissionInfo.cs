using System;
using System.Collections.Generic;
using Jalrinor.Cs;
using Jalrinor.Datas.Sqlites.Orm.Attributes;
using Jalrinor.Datas.Sqlites.Orm;

namespace Jalrinor.Excel
{
	/// <summary>
	/// Mission row and the state of the mission being played: its objectives, its win and lose
	/// conditions over GameContext, and the items dropped in this round. type: 1 and 3 to 7 are
	/// played as a soldier, 2 in the turret, 5 is a PvP fight.
	/// </summary>
	[Serializable]
	public class MissionInfo
	{
		[Column(IsPrimaryKey = true)]
		public string ID;

		[Column(Upgrade=true)]
		public string name;

		[Column(Upgrade=true)]
		public int mission_group;

		[Column(Upgrade=true)]
		public int type;

		[Column(Upgrade=true)]
		public float time;

		[Column(Upgrade=true)]
		public int star_limit;

		[Column(Upgrade=true)]
		public bool night_vision;

		/// <summary>
		/// A weapon lent for this mission, if any.
		/// </summary>
		[Column(Upgrade=true)]
		public string support;

		[Column(Upgrade=true)]
		public string win_condition;

		/// <summary>
		/// When it holds the mission is lost; the cause (first of the messages) is the value of
		/// tmp_event_trigger.
		/// </summary>
		[Column(Upgrade=true)]
		public string lose_condition;

		[Column(Upgrade=true)]
		public string drop_item1;
		[Column(Upgrade=true)]
		public string drop_item2;
		[Column(Upgrade=true)]
		public string drop_item3;

		[Column(Upgrade=true)]
		public float drop_rate;

		/// <summary>
		/// The player's progress: whether it can be played, tried, and the best number of
		/// objectives finished.
		/// </summary>
		public bool is_locked;
		public bool isTried;
		public int star;

		[Column(Ignore=true)]
		public List<TaskInfo> taskInfos = new List<TaskInfo>();

		[Column(Ignore=true)]
		public bool item1droped;
		[Column(Ignore=true)]
		public bool item2droped;
		[Column(Ignore=true)]
		public bool item3droped;

		GameContextBoolCsExpression winExp;
		GameContextBoolCsExpression loseExp;
		Action<object[]> onWin;
		Action<object[]> onLose;

		public MissionInfo(){}

		public override bool Equals (object obj)
		{
			return ID.Equals(((MissionInfo)obj).ID);
		}

		/// <summary>
		/// Starts a round: nothing dropped yet.
		/// </summary>
		public void Reset()
		{
			item1droped = false;
			item2droped = false;
			item3droped = false;
		}

		/// <summary>
		/// Keeps the best number of objectives finished.
		/// </summary>
		public void CalcFinishedTaskCount()
		{
			int count = 0;
			foreach (TaskInfo taskInfo in taskInfos)
			{
				if (taskInfo.IsFinished())
				{
					count++;
				}
			}
			star = Math.Max(star, count);
		}

		/// <summary>
		/// A kill may drop the next item not dropped yet, with the mission's drop rate; returns
		/// its id, or null.
		/// </summary>
		public string Drop()
		{
			if (UnityEngine.Random.value > drop_rate)
			{
				return null;
			}
			if (!item1droped && !string.IsNullOrEmpty(drop_item1))
			{
				item1droped = true;
				return drop_item1;
			}
			if (!item2droped && !string.IsNullOrEmpty(drop_item2))
			{
				item2droped = true;
				return drop_item2;
			}
			if (!item3droped && !string.IsNullOrEmpty(drop_item3))
			{
				item3droped = true;
				return drop_item3;
			}
			return null;
		}

		/// <summary>
		/// Gives the player the items dropped in this round.
		/// </summary>
		public void AddDroped()
		{
			if (item1droped)
			{
				ShooterData.Instance.UpdateItemInfo("Mission", drop_item1, 1, true, true);
			}
			if (item2droped)
			{
				ShooterData.Instance.UpdateItemInfo("Mission", drop_item2, 1, true, true);
			}
			if (item3droped)
			{
				ShooterData.Instance.UpdateItemInfo("Mission", drop_item3, 1, true, true);
			}
		}

		public void StartListeningWin(Action<object[]> callback)
		{
			onWin = callback;
			winExp = Listen(win_condition, onWin);
		}

		public void StopListeningWin()
		{
			if (winExp != null)
			{
				winExp.StopListening(onWin);
				winExp = null;
			}
		}

		public void StartListeningLose(Action<object[]> callback)
		{
			onLose = callback;
			loseExp = Listen(lose_condition, OnLose);
		}

		public void StopListeningLose()
		{
			if (loseExp != null)
			{
				loseExp.StopListening(OnLose);
				loseExp = null;
			}
		}

		void OnLose(object[] messages)
		{
			onLose(new object[] { GameContext.Instance.GetValue("tmp_event_trigger"), lose_condition });
		}

		static GameContextBoolCsExpression Listen(string condition, Action<object[]> callback)
		{
			if (string.IsNullOrEmpty(condition))
			{
				return null;
			}
			GameContextBoolCsExpression exp = GameContextBoolCsExpression.Get(condition);
			exp.Parse();
			exp.StartListening(callback);
			return exp;
		}
	}
}
