using System;
using Jalrinor.Datas.Sqlites.Orm.Attributes;
using Jalrinor.Datas.Sqlites.Orm;
using Jalrinor.Cs;
using Jalrinor.Events;
using UnityEngine;

namespace Jalrinor.Excel
{
	/// <summary>
	/// Daily challenge row. Progress fields are stored with the row and are reset by Reset.
	/// </summary>
	[Serializable]
	public class DailyChallengeInfo:IDataItem<String>
	{
		/// <summary>
		/// 进度存储在GameContext里的键值对的key前缀
		/// </summary>
		public const string KEY_="DailyChallengeInfo";

		public const string _CURRENT_VALUE="_current_value";

		/// <summary>
		/// This constant has no leading underscore, unlike _CURRENT_VALUE.
		/// </summary>
		public const string _IS_REWARDED="is_rewarded";

		/// <summary>
		/// 相对值 如 进度当前值-进度初始值
		/// </summary>
		public const string TYPE_RELATIVE="relative";

		/// <summary>
		/// 绝对值 如 进度当前值
		/// </summary>
		public const string TYPE_ABS="abs";

		/// <summary>
		/// 最大值
		/// </summary>
		public const string TYPE_MAX="max";


		[Column(IsPrimaryKey = true)]
		public string id;

		/// <summary>
		/// 一组的条件需满足其中一个
		/// </summary>
		[Column(Upgrade=true)]
		public int group_id;

	
		[Column(Upgrade=true)]
		public string name;
		[Column(Upgrade=true)]
		public string description;
		[Column(Upgrade=true)]
		public string icon;
		
		/// <summary>
		/// GameContext键
		/// </summary>
		[Column(Upgrade=true)]
		public string target_key;
		/// <summary>
		/// GameContext值
		/// </summary>
		[Column(Upgrade=true)]
		public int target_value;
		/// <summary>
		/// 相对值 如 进度当前值-进度初始值
		/// 绝对值 如 进度当前值
		/// 最大值
		/// </summary>
		[Column(Upgrade=true)]
		public string target_type;
		
		/// <summary>
		/// 奖励种类
		/// </summary>
		[Column(Upgrade=true)]
		public string reward_id;
		/// <summary>
		/// 奖励数量
		/// </summary>
		[Column(Upgrade=true)]
		public int reward_count;

		public int current_value;
		public int init_value;
		public bool is_rewarded;

		public DailyChallengeInfo(){}
		
		
		public override bool Equals (object obj)
		{
			return id.Equals(((DailyChallengeInfo)obj).id);
		}
		
		[Column(Ignore=true)]
		public virtual string DataId
		{
			get { return id; }
			set { id = value; }
		}

		[Column(Ignore=true)]
		public bool isDone{
			get{
				// An unknown or empty target_type is handled as relative.
				switch(target_type){
				case TYPE_RELATIVE:
					return current_value-init_value>=target_value;
				case TYPE_ABS:
				case TYPE_MAX:
					return current_value>=target_value;
				default:
					return current_value-init_value>=target_value;
				}
			}
		}


		public string Key(){
			return KEY_+id;
		}

		public float GetProgress(){
			switch(target_type){
				case TYPE_RELATIVE:
					// target_value of 0 divides by zero and gives infinity or NaN, not an
					// exception. For example, init 10, current 15, target 10 gives 0.5.
					return (current_value-init_value)*1f/target_value;
				case TYPE_ABS:
				case TYPE_MAX:
					return current_value*1f/target_value;
				default:
					return (current_value-init_value)*1f/target_value;
			}
		}


		public string GetProgressStr(){
			switch(target_type){
				case TYPE_RELATIVE:
					return (current_value-init_value)+"/"+target_value;
				case TYPE_ABS:
				case TYPE_MAX:
					return current_value+"/"+target_value;
				default:
					return (current_value-init_value)+"/"+target_value;
			}
		}

		public void Reset(){
			is_rewarded=false;
			// Takes the current value as the baseline, so relative challenges count only gains
			// made after the reset.
			init_value= (int) GameContext.Instance.GetValue(target_key);
			current_value=init_value;
			// The listener of the day before is dropped first, so each reset leaves one.
			GameContext.Instance.UnregisterKvListener<int>(target_key,OnChange);
			Register();
			SingletonScript<ThreadHandler>.Instance.Run(()=>ShooterData.Instance.Update<DailyChallengeInfo>(this));
		}
		
		public void Register(){
			GameContext.Instance.RegisterKvListener<int>(target_key,OnChange);
		}

		private void OnChange(string key,int oldValue, int newValue,params object[] message){
			switch(target_type){
				case TYPE_RELATIVE:
				case TYPE_ABS:
				default:
				// Absolute and relative types, and an unknown type as isDone takes it, follow the
				// raw value; max never goes down, so a drop in the key keeps the best value.
				current_value=newValue;
				break;
				case TYPE_MAX:
				current_value=Mathf.Max(current_value,newValue);
				break;
			}
			SingletonScript<ThreadHandler>.Instance.Run(()=>ShooterData.Instance.Update<DailyChallengeInfo>(this));
			// Posts on every change while the challenge is done and not yet rewarded, not just
			// once.
			if(!is_rewarded && isDone){
				EventManager.Instance.Post<DailyChallengeInfo>(this);
			}

		}

		public void Reward(){
			is_rewarded=true;
			ShooterData.Instance.UpdateItemInfo("DailyChallenge", reward_id, reward_count, true, true);
			ShooterData.Instance.Update<DailyChallengeInfo>(this);
			// Counts claimed challenges in GameContext.
			GameContext.Instance.st_challeng_count++;
		}
		

	}
}
