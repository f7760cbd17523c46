/*
 * Shows the PvP victory panel. Usurp sets og_win and fills in the player's name, a fixed "You
 * Win!" label and a rank icon. It then fills three reward slots from the enemy's first three
 * rewards. Last, it hands the "defeat" PvP task join and a task push to ThreadHandler. A reward
 * whose ItemId contains "PVP" is expanded through ShooterData.Reward, and only the first expanded
 * entry is displayed. LastState is null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


using Jalrinor.Cs;
using Jalrinor.Excel;
using Jalrinor.UI;

public class PvpWinState : AbsShooterPanelCoroutineUIState {

    public override void Reset (AbsUIState fromState, params object[] messages)
	{
	}

    public override IEnumerator Usurp(Jalrinor.UI.AbsUIState state, params object[] messages) {
        Singleton<GameContext>.Instance.og_win = true;
		
		GameObjectPool.Instance.Find("pvpwin_01panel").SetActiveRecursively(true);

        PlayingSceneParam param = ShooterSceneParam.GetSceneParam<PlayingSceneParam>("ShooterPlaying");

		IsAvailable = true;
        
        // Rewards 0, 1 and 2 each feed one slot: star01/txt01, star02/txt02 and star03/txt03.
        var reward0 = param.enemyInfo.Rewards.GetReward(0);
        var reward1 = param.enemyInfo.Rewards.GetReward(1);
        var reward2 = param.enemyInfo.Rewards.GetReward(2);
        List<RewardInfo> rewardInfos0 = null;
        List<RewardInfo> rewardInfos1 = null;
        List<RewardInfo> rewardInfos2 = null;
        // Contains is an ordinal, case-sensitive match, so a lower-case "pvp" is not expanded, and
        // ItemId must be non-null or this throws. Non-PVP rewards keep a null list and fall
        // through to the second branch below.
        if (reward0.ItemId.Contains("PVP"))
        {
            rewardInfos0 = ShooterData.Instance.Reward(reward0.ItemId, 1, true);
        }
        if (reward1.ItemId.Contains("PVP"))
        {
            rewardInfos1 = ShooterData.Instance.Reward(reward1.ItemId, 1, true);
        }
        if (reward2.ItemId.Contains("PVP"))
        {
            rewardInfos2 = ShooterData.Instance.Reward(reward2.ItemId, 1, true);
        }

        UISprite icon = GameObjectPool.Instance.FindComponent<UISprite>("pvpwin_01_icon");

        // The name and rank icon come from playerInfo, while the rewards come from enemyInfo.
        GameObjectPool.Instance.FindComponent<UILabel>("pvpwin_01_name").text = param.playerInfo.Name;
        GameObjectPool.Instance.FindComponent<UILabel>("pvpwin_01_rank").text = "You Win!";
        NGUIRes.SetIcon(GameObjectPool.Instance.FindComponent<UISprite>("pvpwin_01_icon"), ShooterData.GetMilitaryIcon(param.playerInfo.Rank), true);

        // Each slot picks one of three outcomes. An expanded PVP reward with at least one entry
        // shows that entry's item icon and rewardCount. A plain reward shows its own ItemIcon and
        // ItemCount. A PVP reward that expanded to null or to an empty list hides both the sprite
        // and the label. For example, a PVP id that yields an empty list fails the first test
        // because Count is 0, and fails the second because the id contains PVP, so the slot is
        // hidden.
        if (rewardInfos0 != null && rewardInfos0.Count > 0)
        {
            // Entries after index 0 in the expanded list are not shown anywhere.
            ItemInfo itemInfo = ShooterData.Instance.GetItemInfo(rewardInfos0[0].ItemInfo_ID);
            NGUIRes.SetIcon(GameObjectPool.Instance.FindComponent<UISprite>("pvpwin_01_star01"), itemInfo.icon, true);
            NGUIRes.SetText(GameObjectPool.Instance.FindComponent<UILabel>("pvpwin_01_txt01"), rewardInfos0[0].rewardCount.ToString());
            GameObjectPool.Instance.FindComponent<UISprite>("pvpwin_01_star01").enabled = true;
            GameObjectPool.Instance.FindComponent<UILabel>("pvpwin_01_txt01").enabled = true;
        }
        else if (!reward0.ItemId.Contains("PVP"))
        {
            NGUIRes.SetIcon(GameObjectPool.Instance.FindComponent<UISprite>("pvpwin_01_star01"), reward0.ItemIcon, true);
            NGUIRes.SetText(GameObjectPool.Instance.FindComponent<UILabel>("pvpwin_01_txt01"), reward0.ItemCount.ToString());
            GameObjectPool.Instance.FindComponent<UISprite>("pvpwin_01_star01").enabled = true;
            GameObjectPool.Instance.FindComponent<UILabel>("pvpwin_01_txt01").enabled = true;
        }
        else
        {
            // Disabling the widgets hides them but leaves whatever icon and text they held before.
            GameObjectPool.Instance.FindComponent<UISprite>("pvpwin_01_star01").enabled = false;
            GameObjectPool.Instance.FindComponent<UILabel>("pvpwin_01_txt01").enabled = false;
        }

        if (rewardInfos1 != null && rewardInfos1.Count > 0)
        {
            ItemInfo itemInfo = ShooterData.Instance.GetItemInfo(rewardInfos1[0].ItemInfo_ID);
            NGUIRes.SetIcon(GameObjectPool.Instance.FindComponent<UISprite>("pvpwin_01_star02"), itemInfo.icon, true);
            NGUIRes.SetText(GameObjectPool.Instance.FindComponent<UILabel>("pvpwin_01_txt02"), rewardInfos1[0].rewardCount.ToString());
            GameObjectPool.Instance.FindComponent<UISprite>("pvpwin_01_star02").enabled = true;
            GameObjectPool.Instance.FindComponent<UILabel>("pvpwin_01_txt02").enabled = true;
        }
        else if (!reward1.ItemId.Contains("PVP"))
        {
            NGUIRes.SetIcon(GameObjectPool.Instance.FindComponent<UISprite>("pvpwin_01_star02"), reward1.ItemIcon, true);
            NGUIRes.SetText(GameObjectPool.Instance.FindComponent<UILabel>("pvpwin_01_txt02"), reward1.ItemCount.ToString());
            GameObjectPool.Instance.FindComponent<UISprite>("pvpwin_01_star02").enabled = true;
            GameObjectPool.Instance.FindComponent<UILabel>("pvpwin_01_txt02").enabled = true;
        }
        else
        {
            GameObjectPool.Instance.FindComponent<UISprite>("pvpwin_01_star02").enabled = false;
            GameObjectPool.Instance.FindComponent<UILabel>("pvpwin_01_txt02").enabled = false;
        }

        if (rewardInfos2 != null && rewardInfos2.Count > 0)
        {
            ItemInfo itemInfo = ShooterData.Instance.GetItemInfo(rewardInfos2[0].ItemInfo_ID);
            NGUIRes.SetIcon(GameObjectPool.Instance.FindComponent<UISprite>("pvpwin_01_star03"), itemInfo.icon, true);
            NGUIRes.SetText(GameObjectPool.Instance.FindComponent<UILabel>("pvpwin_01_txt03"), rewardInfos2[0].rewardCount.ToString());
            GameObjectPool.Instance.FindComponent<UISprite>("pvpwin_01_star03").enabled = true;
            GameObjectPool.Instance.FindComponent<UILabel>("pvpwin_01_txt03").enabled = true;
        }
        else if (!reward2.ItemId.Contains("PVP"))
        {
            NGUIRes.SetIcon(GameObjectPool.Instance.FindComponent<UISprite>("pvpwin_01_star03"), reward2.ItemIcon, true);
            NGUIRes.SetText(GameObjectPool.Instance.FindComponent<UILabel>("pvpwin_01_txt03"), reward2.ItemCount.ToString());
            GameObjectPool.Instance.FindComponent<UISprite>("pvpwin_01_star03").enabled = true;
            GameObjectPool.Instance.FindComponent<UILabel>("pvpwin_01_txt03").enabled = true;
        }
        else
        {
            GameObjectPool.Instance.FindComponent<UISprite>("pvpwin_01_star03").enabled = false;
            GameObjectPool.Instance.FindComponent<UILabel>("pvpwin_01_txt03").enabled = false;
        }

        // The join and the push run inside the delegate given to ThreadHandler.Run, after the
        // panel is filled, and JoinPvpTask comes before PushTask.
        SingletonScript<ThreadHandler>.Instance.Run(delegate {
            ShooterData.Instance.JoinPvpTask("defeat");
            ShooterData.Instance.PushTask();
        }
        );

		yield return null;
    }

    public override string Key() {
        return "STATE_PVP_WIN";
    }

    public override Jalrinor.UI.AbsUIState LastState {
        get {
            return null;
        }
    }

    public override string GoName() {
        return "pvpwin_01panel";
    }

}
