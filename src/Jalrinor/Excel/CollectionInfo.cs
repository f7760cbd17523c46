/*
 * Describes one collection: four required items, each with a count, alongside item_id, item_count
 * and an icon, keyed by id. IsAvailable checks the owned counts through ShooterData.
 */
using System;
using Jalrinor.Datas.Sqlites.Orm.Attributes;
using Jalrinor.Datas.Sqlites.Orm;
using UnityEngine;
using Jalrinor.Cs;

namespace Jalrinor.Excel
{
	[Serializable]
	public class CollectionInfo:IDataItem<String>
	{
		[Column(IsPrimaryKey = true)]
		public String id;

		[Column(Upgrade=true)]
		public string item_id;
		
		[Column(Upgrade=true)]
		public int item_count;

		[Column(Upgrade=true)]
		public string item_icon;
		
		[Column(Upgrade=true)]
		public string collection_01;
		
		[Column(Upgrade=true)]
		public int collection_01_count;
		
		[Column(Upgrade=true)]
		public string collection_02;
		
		[Column(Upgrade=true)]
		public int collection_02_count;
		
		[Column(Upgrade=true)]
		public string collection_03;
		
		[Column(Upgrade=true)]
		public int collection_03_count;

		[Column(Upgrade=true)]
		public string collection_04;
		
		[Column(Upgrade=true)]
		public int collection_04_count;

		public CollectionInfo(){}
		
		
		public override bool Equals (object obj)
		{
			return id.Equals(((CollectionInfo)obj).id);
		}
		
		[Column(Ignore=true)]
		public virtual string DataId
		{
			get { return id; }
			set { id = value; }
		}

		public bool IsAvailable(){
			ItemInfo infoA=ShooterData.Instance.GetItemInfo(collection_01);
			ItemInfo infoB=ShooterData.Instance.GetItemInfo(collection_02);
			ItemInfo infoC=ShooterData.Instance.GetItemInfo(collection_03);
			ItemInfo infoD=ShooterData.Instance.GetItemInfo(collection_04);
			
			// Every part must be met. With required counts 2, 1, 1, 1, owning 3, 1, 1, 0 fails on
			// the fourth item alone. All four lookups run before the test.
			return infoA.count>=collection_01_count && infoB.count>=collection_02_count  && infoC.count>=collection_03_count && infoD.count>=collection_04_count;
		}
	}
}
