/*
 * Collects game events under one method per event kind, covering currency and diamond flows,
 * purchases, tutorials, levels, weapons, PVP and menu presses, each taking the event's details as
 * strings and ints. Only DailyBonus_Open acts on its input, writing the day to the Unity console;
 * every other method body is empty, so a call returns with no effect. The class keeps no state, so
 * calls need no setup and may come in any order. Callers such as AchievementInfo reach it as
 * Singleton<FlurryLogger>.Instance.
 */
using UnityEngine;

using Jalrinor.Cs;


/// <summary>
/// Many methods take st_install_day and st_mission_max next to the event detail. AchievementInfo
/// fills the first from GameContext.Instance.st_install_day, so callers supply these values from
/// shared game state; the logger does not read that state itself.
/// </summary>
public class FlurryLogger : Singleton<FlurryLogger> {

	//物品产出
	public void Golds_Out(string out_gold_type, int out_gold_count)
	{

	}

	//物品消耗
	public void Golds_Consume(string consume_gold_type, int st_install_day, int st_mission_max, int consume_gold_count)
	{

	}
	
	//用户第一次消费
	public void First_Golds_Consume(string consume_gold_type, int st_install_day, int st_mission_max, int consume_gold_count)
	{

	}

	//物品购买
	public void Golds_Purchased(string purchase_gold_type, int st_install_day, int st_mission_max, string dollars_type)
	{

	}

	//用户第一次购买
	public void First_Golds_Purchased(string purchase_gold_type, int st_install_day, int st_mission_max, string dollars_type)
	{

	}

	//货币打开
	public void Golds_Open(string open_gold_type)
	{

	}

	//钻石产出
	public void Bucks_Out(string out_buck_type, int out_buck_count)
	{

	}

	//钻石消耗
	public void Bucks_Consume(string consume_buck_type, int st_install_day, int st_mission_max, int consume_buck_count)
	{

	}
	
	//用户第一次消费
	public void First_Bucks_Consume(string consume_buck_type, int st_install_day, int st_mission_max, int consume_buck_count)
	{

	}
	
	//钻石购买
	public void Bucks_Purchased(string purchase_buck_type, int st_install_day, int st_mission_max, string dollars_type)
	{

	}
	
	//用户第一次购买
	public void First_Bucks_Purchased(string purchase_buck_type, int st_install_day, int st_mission_max, string dollars_type)
	{

	}
	
	//钻石打开
	public void Bucks_Open(string open_buck_type)
	{

	}

	
	//能量购买
	public void Energy_Purchased(int st_install_day, int st_mission_max)
	{

	}

	//成就
	public void Achievement_Complete(int st_install_day, string achieve_name)
	{

	}
	
	//充值
	public void Pay_Purchased(string dollars_type)
	{

	}

	//新手引导开始
	public void Tutorial_start(string tutorial_type)
	{

	}
	
	//新手引导结束
	public void Tutorial_Complete(string tutorial_type)
	{

	}
	
	//每日奖励领取
	public void DailyBonus_Open(int daily_day)
	{
		// For daily_day 3 this prints "+++ Daily_Day is::3". The value is not checked, so zero or
		// a negative day is printed as given.
		Debug.Log("+++ Daily_Day is::"+daily_day);

	}

	//限时商品打开
	public void LimitedOffer_Open(int hour_left)
	{

	}
	
	//限时商品购买
	public void LimitedOffer_Purchase(int gold_count, int hour_left, string weapon_id)
	{

	}
	
	//每日挑战
	public void DailyChallenge(string challenge_id)
	{

	}
	
	//收藏品
	public void Collection(string collection_id)
	{

	}

	//抽奖
	public void Lottery(string lottery_type)
	{

	}

	//武器升级
	public void Weapon_Upgrade(string weapon_id, string weapon_part, int st_mission_max, string consume_type)
	{

	}
	
	//武器商城购买
	public void Weapon_Purchase(string weapon_id, int st_install_day, int st_mission_max, string consume_type)
	{

	}
	
	//Booster 使用
	public void Booster_Use(string booster_id, int st_install_day, int st_mission_max)
	{

	}
	
	//礼包购买
	public void Buy_Package(string package_id, int st_install_day, int st_mission_max)
	{

	}
	
	//新关卡开始游戏
	public void Level_Play_First(string level_id, int st_install_day)
	{

	}
	
	//新关卡首次胜利
	public void Level_Complete_First(string level_id, int st_install_day)
	{

	}
	
	//某关卡失败
	public void Level_Failed(string level_id, int st_install_day)
	{

	}
	
	//某关卡重玩
	public void Level_Replay(string level_id, int st_install_day)
	{

	}


	//下载资源包结束安装
	public void Download_pack(string mission_group, int st_install_day)
	{

	}

	//首次进入 Pvp 休息室
	public void Pvp_First_Entry(int st_mission_max, int st_install_day)
	{

	}
	
	//下载新武器
	public void Download_Weapon(string weapon_id, int st_install_day)
	{

	}

	//一局pvp 结束（只有胜利、失败）
	public void PVP_Total(string weapon_id1, string weapon_id2, int st_mission_max, string pvp_result)
	{

	}
	
	//一局pvp 开始
	public void PVP_Start(int st_mission_max)
	{

	}
	
	//PVP中商店购买消费
	public void PVP_Shop_Consume(string item_id)
	{

	}
	
	//PVP房间敌人等级选项
	public void PVP_Enemy_Level(int pvp_level_choose)
	{

	}

	//首进pvp
	public void First_Entry_PVP(int st_mission_max, int st_install_day)
	{

	}

	//pvp按钮
	public void PVP_Pressed()
	{

	}

	//刷新按钮
	public void Refresh_Pressed()
	{

	}

	//更改昵称
	public void Change_name()
	{

	}

	//在宝箱界面消费
	public void Chest_Consume(string item_id)
	{

	}

	//问卷打开
	public void Ques_Open()
	{

	}
}
