/*
 * Holds one spawn row of an AI table, loaded through the Sqlite ORM columns, together with
 * run-time state for the spawned character. Spawning is gated by gen_condition: CalcGen parses it
 * once into a GameContextBoolCsExpression, and StartListeningGen hooks OnGen so the caller's
 * callback runs a single time when the expression reports. CalcAI splits the comma lists ai_event
 * and ai_action into matching pairs and turns each pair into a trigger. NextTrigger then hands out
 * the first trigger whose condition holds against generateTime, isWarned and warningTime, which
 * this class only resets. CalcGen must run before StartListeningGen, since it builds the
 * expression that gets listened to. CalcAI builds the triggers that NextTrigger and IsAllTriggered
 * walk.
 */
using System;
using System.Collections.Generic;
using Jalrinor.Cs;
using Jalrinor.Datas.Sqlites.Orm.Attributes;

using Jalrinor.Excel;
using Jalrinor.Datas.Sqlites.Orm;
using UnityEngine;

namespace Jalrinor.Excel
{
	[System.Serializable]
	public class AIInfo : IDataItem<string>
	{
		/// <summary>
		///  消失失败
		/// </summary>
		public const string ACTION_DISAPPEAR_FAILED = "Disappear_failed";

		/// <summary>
		///  消失
		/// </summary>
		public const string ACTION_DISAPPEAR = "Disappear";

		/// <summary>
		///  巡逻
		/// </summary>
		public const string ACTION_PATROL = "Patrol";

		/// <summary>
		///  待机
		/// </summary>
		public const string ACTION_IDLE = "Idle";

		/// <summary>
		/// Skill action names, accepted by IsAction along with the other action and tag constants.
		/// </summary>
		public const string ACTION_GRENADE="GrenadeSkill";
		public const string ACTION_HEAL="HealSkill";
		public const string ACTION_RPG="RpgSkill";



		/// <summary>
		///  播放 Gen 声音
		/// </summary>
		public const string ACTION_GEN = "Gen";

		/// <summary>
		///  播放 TNT 声音
		/// </summary>
		public const string ACTION_TNT = "TNT";


		public const string ACTION_BOSS="Boss";
		
		/// <summary>
		/// Tags go through IsAction with the actions, so a tag name counts as an action there too.
		/// </summary>
		public const string TAG_TARGET = "Target";
		
		public const string TAG_HOSTAGE = "Hostage";
		
		/**
	     *  被预警时通知
	     */
		public const string EVENT_WARNNING = "A_";

		/// <summary>
		///  分隔符
		/// </summary>
		public const char SPLIT = ',';

		/// <summary>
		/// CalcAI tests ai_event for a comma with this string form and splits with the char form
		/// SPLIT.
		/// </summary>
		public const string SPLIT_STR = ",";
		

		/// <summary>
		/// Primary key of the row; Equals and DataId both work through it.
		/// </summary>
		[ColumnAttribute(IsPrimaryKey = true)]
		public string ID;

		/// <summary>
		/// 对应MissionInfo的ID
		/// </summary>
		[ColumnAttribute(Upgrade = true)]
		public string MissionInfo_ID;

		/// <summary>
		/// 角色的id
		/// </summary>
		[ColumnAttribute(Upgrade = true)]
		public string character_id;

		/// <summary>
		/// 生成点的ID（生成点是可以坐标集合，是一个范围）
		/// </summary>
		[ColumnAttribute(Upgrade = true)]
		public string group_id;


		/// <summary>
		/// 具体的生成点（单个坐标点）
		/// </summary>
		[ColumnAttribute(Upgrade = true)]
		public string spawn_id;

		/// <summary>
		/// 生成条件,大于0时代表创建时间。小于0时需要监听表达式
		/// </summary>
		[ColumnAttribute(Upgrade = true)]
		public string gen_condition;

		/// <summary>
		/// 事件:time," death," spotted," saw_dead," talked,Disappear_failed
		/// </summary>
		[ColumnAttribute(Upgrade = true)]
		public string ai_event;

		/// <summary>
		/// 事件:Gen," Idle"," Patrol"," Disappear"," Disappear_failed"
		/// </summary>
		[ColumnAttribute(Upgrade = true)]
		public string ai_action;

		/// <summary>
		/// tag:Target,Hostage
		/// </summary>
		[ColumnAttribute(Upgrade = true)]
		public string tag;
		/// <summary>
		/// Marked Ignore, like the fields up to aiTriggers, so it carries run-time state instead of
		/// a table column.
		/// </summary>
		[ColumnAttribute(Ignore = true)]
		public CharacterInfo characterInfo;

		/// <summary>
		///  已经生成
		/// </summary>
		[ColumnAttribute(Ignore = true)]
		public bool generated;

		/// <summary>
		///  已经生成时刻
		/// </summary>
		[ColumnAttribute(Ignore = true)]
		public float generateTime;

		/// <summary>
		///  已经被预警
		/// </summary>
		[ColumnAttribute(Ignore = true)]
		public bool isWarned;

		/// <summary>
		/// Compared with a WarningAITrigger's number once isWarned is set. CalcAI resets it to 0
		/// along with generateTime and isWarned.
		/// </summary>
		[ColumnAttribute(Ignore = true)]
		public float warningTime;
		
		/// <summary>
		/// These arrays run in parallel: aiEvents[i] pairs with aiActions[i] when both have the
		/// same length.
		/// </summary>
		[ColumnAttribute(Ignore = true)]
		protected string[] aiEvents;
		[ColumnAttribute(Ignore = true)]
		protected string[] aiActions;
		/// <summary>
		///  动作生效标记
		/// </summary>
		[ColumnAttribute(Ignore = true)]
		protected bool[] aiFlags;

		/// <summary>
		/// Built once by CalcGen from gen_condition and reused on later calls. It stays null when
		/// gen_condition is empty, and then StartListeningGen and StopListeningGen do nothing.
		/// </summary>
		[ColumnAttribute(Ignore = true)]
		protected GameContextBoolCsExpression genConditionExp;
		/// <summary>
		/// SerializeField lets Unity serialize this protected list; the trigger classes it holds
		/// are marked Serializable.
		/// </summary>
		[UnityEngine.SerializeField]
		[ColumnAttribute(Ignore = true)]
		protected List<AbsAITrigger> aiTriggers;



		
		public AIInfo(){}


		/// <summary>
		/// Rows are equal when their ID strings match. The cast means a null argument or one that
		/// is not an AIInfo throws instead of returning false.
		/// </summary>
		public override bool Equals (object obj)
		{
			return ID.Equals(((AIInfo)obj).ID);
		}

		/// <summary>
		/// Exposes ID as the IDataItem key; setting DataId rewrites ID.
		/// </summary>
		[ColumnAttribute(Ignore = true)]
		public virtual string DataId
		{
			get { return ID; }
			set { ID = value; }
		}

		/// <summary>
		///  判断是否为动作或标签
		/// </summary>
		/// <returns></returns>
		public static bool IsAction(string str){
			// The match is exact and case-sensitive: "Patrol" gives true, while " Patrol" with a
			// leading space, "patrol" or null give false.
			switch(str){
			case ACTION_DISAPPEAR_FAILED:
			case ACTION_DISAPPEAR:
			case ACTION_PATROL:
			case ACTION_IDLE:
			case ACTION_BOSS:
			case AIInfo.ACTION_GRENADE:
			case AIInfo.ACTION_HEAL:
			case AIInfo.ACTION_RPG:
			case TAG_TARGET:
			case TAG_HOSTAGE:
			case ACTION_GEN:
			case ACTION_TNT:
				return true;

			}

			return false;
		}

		/// <summary>
		/// 没有事件都是立刻生成
		/// </summary>
		public void CalcGen(){
			// Clearing gen re-arms OnGen, so after each CalcGen the callback can fire once more.
			// The expression itself is parsed only on the first call.
			gen = false;
			if (!string.IsNullOrEmpty(gen_condition) && genConditionExp == null) {
				genConditionExp = GameContextBoolCsExpression.Get(gen_condition);
				genConditionExp.Parse();
			}
		}

		private Action<AIInfo> callback;

		/// <summary>
		/// With no expression the callback is not stored, so a row without gen_condition never
		/// calls back from here.
		/// </summary>
		public void StartListeningGen(Action<AIInfo> callback){
			if(genConditionExp != null){
				this.callback=callback;
				genConditionExp.StartListening(OnGen);
			}
		}
		
		public void StopListeningGen(){
			if(genConditionExp != null){
				genConditionExp.StopListening(OnGen);
			}
		}

		private bool gen=false;
		/// <summary>
		/// The messages are ignored. The first call sets gen, runs the callback and then clears it,
		/// so repeated reports from the expression are dropped until CalcGen resets gen.
		/// </summary>
		private void OnGen(params object[] messages){
			if(!gen){
				gen=true;
				if(callback!=null){
					callback(this);
					callback=null;
				}
			}
		}


		public void CalcAI(){
			// Resets the timers and warning state the triggers read, so trigger timing starts over
			// from zero.
			generateTime = 0;
			isWarned=false;
			warningTime=0;
			if (!string.IsNullOrEmpty(ai_event)) {
				// A comma list is split, as is a lone word such as "death". A lone value with a
				// dot and no comma is passed to StringUtils.FloatStrToIntStr instead of being
				// split.
				if(ai_event.Contains(SPLIT_STR) || !ai_event.Contains(".")){
					aiEvents=ai_event.Split(SPLIT);
				}else{
					aiEvents=new string[]{StringUtils.FloatStrToIntStr(ai_event)};
				}
			}
			if(!string.IsNullOrEmpty(ai_action)){
				aiActions = ai_action.Split(SPLIT);
			}
			// aiFlags gets one slot per event, all false, and is null when ai_event is empty.
			aiFlags = string.IsNullOrEmpty(ai_event)?null:new bool[aiEvents.Length];
			// Triggers are built only when events and actions pair one to one; otherwise
			// aiTriggers stays as before, which may be null. An event NewTrigger has no trigger
			// for is left out.
			if(aiEvents!=null && aiActions!=null && aiEvents.Length == aiActions.Length){
				aiTriggers=new List<AbsAITrigger>();
				for(int i=0;i<aiEvents.Length;i++){
					AbsAITrigger trigger=NewTrigger(aiEvents[i],aiActions[i]);
					if(trigger!=null){
						aiTriggers.Add(trigger);
					}
				}
			}

		}

		/// <summary>
		/// Event "5" becomes a TimeAITrigger when StringUtils.IsInteger accepts it. "A_3" contains
		/// EVENT_WARNNING and becomes a WarningAITrigger with time 3. Anything else, such as
		/// "death", gives null and CalcAI drops it. The warning test uses Contains rather than a
		/// prefix check, so "A_" anywhere in the event matches.
		/// </summary>
		public AbsAITrigger NewTrigger(string aiEvent,string aiAction){
			if(StringUtils.IsInteger(aiEvent)){
				return new TimeAITrigger(aiEvent,aiAction);
			}else if(aiEvent.Contains(EVENT_WARNNING)){
				return new WarningAITrigger(aiEvent,aiAction);
			}
			return null;
		}
		/// <summary>
		///  判断是否都触发过了
		/// </summary>
		/// <returns><c>true</c> if this instance is all triggered; otherwise, <c>false</c>.</returns>
		public bool IsAllTriggered(){
			// Only a trigger that can fire now counts. A TimeAITrigger at 10 with generateTime 4
			// is not triggerable, so this returns true even though that trigger has not fired. A
			// null list also gives true.
			if (aiTriggers != null) {
				for (int i = 0; i < aiTriggers.Count; i++) {
					AbsAITrigger trigger = aiTriggers [i];
					if (trigger.IsTriggerable (this)) {
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		///  获取下一个要出发的事件
		/// </summary>
		/// <returns>The trigger.</returns>
		public AbsAITrigger NextTrigger(){
			// Triggers are checked in list order, which follows the ai_event order. The trigger is
			// not marked here, so the same one is returned on the next call unless triggered is
			// set.
			if (aiTriggers != null) {
				for (int i = 0; i < aiTriggers.Count; i++) {
					AbsAITrigger trigger = aiTriggers [i];
					if (trigger.IsTriggerable (this)) {
						return trigger;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Base trigger: it keeps only the action name, ignores the event text, and can fire until
		/// triggered is set.
		/// </summary>
		[Serializable]
		public class AbsAITrigger{
			public string actionName;
			public bool triggered=false;

			public AbsAITrigger(string aiEvent,string aiAction){
				actionName=aiAction;
			}

			public virtual bool IsTriggerable(AIInfo aiInfo){
				return !triggered;
			}
		}
		
		[Serializable]
		public class TimeAITrigger : AbsAITrigger{
			public int eventTime;
			public TimeAITrigger(string aiEvent,string aiAction):base(aiEvent,aiAction){
				// NewTrigger builds this only for events IsInteger accepted. The test uses >=, so
				// an event "5" fires at generateTime 5.0.
				eventTime=Convert.ToInt32(aiEvent);
			}
			
			public override bool IsTriggerable(AIInfo aiInfo){
				return base.IsTriggerable(aiInfo) && aiInfo.generateTime >= eventTime;
			}
		}
		
		/// <summary>
		/// Keeps the event text but adds no condition, so it is triggerable whenever triggered is
		/// false.
		/// </summary>
		[Serializable]
		public class EventAITrigger : AbsAITrigger{
			public string eventName;
			public EventAITrigger(string aiEvent,string aiAction):base(aiEvent,aiAction){
				eventName=aiEvent;
			}
		}
		
		[Serializable]
		public class WarningAITrigger : AbsAITrigger{
			public int eventTime;
			public WarningAITrigger(string aiEvent,string aiAction):base(aiEvent,aiAction){
				// Takes the text after the first underscore: "A_3" gives 3, and "A_3_x" also gives
				// 3. A part that is not a whole number makes Convert.ToInt32 throw.
				eventTime=Convert.ToInt32(aiEvent.Split('_')[1]);
			}
			
			public override bool IsTriggerable(AIInfo aiInfo){
				// Unlike TimeAITrigger, the time test is strict. With eventTime 3, warningTime 3.0
				// does not fire and 3.1 does, and nothing fires before isWarned is set.
				return base.IsTriggerable(aiInfo) && aiInfo.isWarned && aiInfo.warningTime>eventTime;
			}
		}



	}


}
