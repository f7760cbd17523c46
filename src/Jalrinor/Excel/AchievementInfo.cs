/*
 * Ties one achievement row to a GameContext integer named by gc_key, with gc_value as the target.
 * Init registers OnChange, and the first change that reaches the target posts this row through
 * EventManager, marks it shown, saves it on the ThreadHandler and reports it to FlurryLogger.
 * Reward, called separately, grants reward_count of reward_id and saves the row.
 */
using System;
using Jalrinor.Cs;
using Jalrinor.Datas.Sqlites.Orm.Attributes;
using UnityEngine;
using Jalrinor.Events;
using Jalrinor.Datas.Sqlites.Orm;
using Jalrinor.Excel;

namespace Jalrinor.Excel
{
	
	
	
	[Serializable]
	public class AchievementInfo:IDataItem<String>
	{
		[Column(IsPrimaryKey = true)]
		public String id;
		
		
		[Column(Upgrade=true)]
		public string group_id;
		[Column(Upgrade=true)]
		public string name;
		[Column(Upgrade=true)]
		public string description;
		[Column(Upgrade=true)]
		public string icon;
		
		[Column(Upgrade=true)]
		public string gc_key;
		
		[Column(Upgrade=true)]
		public int gc_value;

		[Column(Upgrade=true)]
		public string reward_id;
		
		[Column(Upgrade=true)]
		public int reward_count;

		public bool isRewarded;
		public bool isShowed;


		[Column(Ignore=true)]
		public int currentStar;

		[Column(Ignore=true)]
		public int maxStar;
		
		public AchievementInfo(){}
		
		
		public override bool Equals (object obj)
		{
			return id.Equals(((AchievementInfo)obj).id);
		}
		
		[Column(Ignore=true)]
		public virtual string DataId
		{
			get { return id; }
			set { id = value; }
		}

		public void Init ()
		{
			StartListening ();

		}

	
		public void StartListening(){
			GameContext.Instance.RegisterKvListener<int>(gc_key,OnChange);
		}
	
		public void StopListening(){
			GameContext.Instance.UnregisterKvListener<int>(gc_key,OnChange);
		}

		private void OnChange(string key, int oldValue, int newValue, params object[] messages){

			// With gc_value 10, a change to 10 or more fires once; isShowed then blocks every
			// later change. A value reached before the listener was registered fires nothing until
			// the key changes again.
			if(newValue>=gc_value && !isShowed){
				EventManager.Instance.Post<AchievementInfo>(this);
				isShowed=true;
				SingletonScript<ThreadHandler>.Instance.Run(()=>ShooterData.Instance.Update<AchievementInfo>(this));
				Singleton<FlurryLogger>.Instance.Achievement_Complete(GameContext.Instance.st_install_day,name);

			}
		}
		
		public bool IsAwailable ()
		{
			return !isRewarded;		
		}
		
		public bool IsDone(){
			return GameContext.Instance.GetKvPref<int>(gc_key) >= gc_value;
		}
		
		/// <summary>
		/// Neither isRewarded nor IsDone is checked here, so a second call grants the reward again.
		/// </summary>
		public void Reward ()
		{
			isRewarded = true;
			ShooterData.Instance.UpdateItemInfo("Achievement", reward_id, reward_count, true, true);
			ShooterData.Instance.Update<AchievementInfo>(this);
		}
	}
}
