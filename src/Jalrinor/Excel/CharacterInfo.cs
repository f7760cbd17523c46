/*
 * Holds one character row read from the table, with stats, two weapon ids, three skill ids and
 * asset paths, keyed by ID through DataId. currentHp is the only field kept out of the table.
 */
using System;
using Jalrinor.Datas.Sqlites.Orm.Attributes;
using Jalrinor.Datas.Sqlites.Orm;
using UnityEngine;
using Jalrinor.Cs;

namespace Jalrinor.Excel
{
	[Serializable]
	public class CharacterInfo:IDataItem<String>
	{
		[Column(IsPrimaryKey = true)]
		public String ID;

		[Column(Upgrade=true)]
		public String name;
		
		[Column(Upgrade=true)]
		public String type;
		
		[Column(Upgrade=true)]
		public Int32 level;
		
		[Column(Upgrade=true)]
		public Int32 power;
		
		[Column(Upgrade=true)]
		public Int32 hp;
		
		[Column(Upgrade=true)]
		public Int32 atk;
		
		[Column(Upgrade=true)]
		public Single rage;
		
		[Column(Upgrade=true)]
		public Int32 exp;
		
		[Column(Upgrade=true)]
		public Int32 money;
		
		[Column(Upgrade=true)]
		public String weapon1;
		
		[Column(Upgrade=true)]
		public String weapon2;
		
		[Column(Upgrade=true)]
		public String SkillInfo_ID_1;
		
		[Column(Upgrade=true)]
		public String SkillInfo_ID_2;
		
		[Column(Upgrade=true)]
		public String SkillInfo_ID_3;
		
		[Column(Upgrade=true)]
		public String mask_list;
		
		[Column(Upgrade=true)]
		public String icon;
		
		[Column(Upgrade=true)]
		public string path;
		
		[Column(Upgrade=true)]
		public string download_url;

		/// <summary>
		/// Ignored by the table, so it holds a run-time value separate from the hp column.
		/// </summary>
		[Column(Ignore=true)]
		public int currentHp;
		
		
		public CharacterInfo(){}
		
		
		public override bool Equals (object obj)
		{
			// Equality is by ID only; a null argument or one that is not a CharacterInfo throws.
			return ID.Equals(((CharacterInfo)obj).ID);
		}
		
		[Column(Ignore=true)]
		public virtual string DataId
		{
			get { return ID; }
			set { ID = value; }
		}
	}
}
