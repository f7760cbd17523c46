/*
 * Fills the PvP loss panel when it is entered. It records the loss in GameContext and shows the
 * player's name, rank icon and "You Lose!". It then handles the enemy's first three rewards: each
 * one whose id is not "medal" or "score" and does not contain "PVP" is shown at half its count and
 * granted at that same amount through ThreadHandler. Finally it replays the panel tweens.
 * LastState returns null and Reset does nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Jalrinor.UI;
using Jalrinor.Cs;


public class PvpLoseState : AbsShooterPanelCoroutineUIState
{
	public PvpLoseState() : base() 
	{ 
	}

	/// <summary>
	/// This override is empty, so the base reset behaviour does not run for this state.
	/// </summary>
	public override void Reset(AbsUIState fromState, params object[] messages)
	{
	}

	public override IEnumerator Usurp(AbsUIState state, params object[] messages)
	{
		// These GameContext updates happen on every entry, so entering twice counts two failures.
		GameContext.Instance.og_win = false;
		GameContext.Instance.tmp_failed++;

		GameObjectPool.Instance.Find("pvplose_01panel").SetActiveRecursively(true);

		// The scene parameters must already hold enemyInfo with at least three rewards, and
		// playerInfo as well, or the reads below throw.
		PlayingSceneParam param = ShooterSceneParam.GetSceneParam<PlayingSceneParam>("ShooterPlaying");

		((AbsUIState)this).IsAvailable = true;

		var reward1 = param.enemyInfo.Rewards.GetReward(0);
		var reward2 = param.enemyInfo.Rewards.GetReward(1);
		var reward3 = param.enemyInfo.Rewards.GetReward(2);

		GameObjectPool.Instance.FindComponent<UISprite>("pvplose_01_icon");
		GameObjectPool.Instance.FindComponent<UILabel>("pvplose_01_name").text = param.playerInfo.Name;
		GameObjectPool.Instance.FindComponent<UILabel>("pvplose_01_rank").text = "You Lose!";

		NGUIRes.SetIcon(GameObjectPool.Instance.FindComponent<UISprite>("pvplose_01_icon"), ShooterData.GetMilitaryIcon(param.playerInfo.Rank), true);

		// "medal" and "score" must match exactly, while "PVP" is a case-sensitive substring test.
		// Contains is called on ItemId, so ItemId must not be null. The count is halved with
		// integer division: 5 shows "2" and 1 shows "0".
		if (!"medal".Equals(reward1.ItemId) && !"score".Equals(reward1.ItemId) && !reward1.ItemId.Contains("PVP"))
		{
			NGUIRes.SetIcon(GameObjectPool.Instance.FindComponent<UISprite>("pvplose_01_star01"), reward1.ItemIcon, true);
			NGUIRes.SetText(GameObjectPool.Instance.FindComponent<UILabel>("pvplose_01_txt01"), (reward1.ItemCount/2).ToString());
			GameObjectPool.Instance.FindComponent<UISprite>("pvplose_01_star01").enabled = true;
			GameObjectPool.Instance.FindComponent<UILabel>("pvplose_01_txt01").enabled = true;
		}
		else
		{
			GameObjectPool.Instance.FindComponent<UISprite>("pvplose_01_star01").enabled = false;
			GameObjectPool.Instance.FindComponent<UILabel>("pvplose_01_txt01").enabled = false;
		}

		if (!"medal".Equals(reward2.ItemId) && !"score".Equals(reward2.ItemId) && !reward2.ItemId.Contains("PVP"))
		{
			NGUIRes.SetIcon(GameObjectPool.Instance.FindComponent<UISprite>("pvplose_01_star02"), reward2.ItemIcon, true);
			NGUIRes.SetText(GameObjectPool.Instance.FindComponent<UILabel>("pvplose_01_txt02"), (reward2.ItemCount/2).ToString());
			GameObjectPool.Instance.FindComponent<UISprite>("pvplose_01_star02").enabled = true;
			GameObjectPool.Instance.FindComponent<UILabel>("pvplose_01_txt02").enabled = true;
		}
		else
		{
			GameObjectPool.Instance.FindComponent<UISprite>("pvplose_01_star02").enabled = false;
			GameObjectPool.Instance.FindComponent<UILabel>("pvplose_01_txt02").enabled = false;
		}

		if (!"medal".Equals(reward3.ItemId) && !"score".Equals(reward3.ItemId) && !reward3.ItemId.Contains("PVP"))
		{
			NGUIRes.SetIcon(GameObjectPool.Instance.FindComponent<UISprite>("pvplose_01_star03"), reward3.ItemIcon, true);
			NGUIRes.SetText(GameObjectPool.Instance.FindComponent<UILabel>("pvplose_01_txt03"), (reward3.ItemCount/2).ToString());
			GameObjectPool.Instance.FindComponent<UISprite>("pvplose_01_star03").enabled = true;
			GameObjectPool.Instance.FindComponent<UILabel>("pvplose_01_txt03").enabled = true;
		}
		else
		{
			GameObjectPool.Instance.FindComponent<UISprite>("pvplose_01_star03").enabled = false;
			GameObjectPool.Instance.FindComponent<UILabel>("pvplose_01_txt03").enabled = false;
		}

		// The same filter and halving are repeated here so that the granted amounts match the ones
		// displayed. A change to one copy must be made in both.
		Jalrinor.Cs.SingletonScript<ThreadHandler>.Instance.Run(() =>
			{
				if (!"medal".Equals(reward1.ItemId) && !"score".Equals(reward1.ItemId) && !reward1.ItemId.Contains("PVP"))
				{
					ShooterData.Instance.UpdateItemInfo("Mission", reward1.ItemId, reward1.ItemCount/2, false, false);
				}
				if (!"medal".Equals(reward2.ItemId) && !"score".Equals(reward2.ItemId) && !reward2.ItemId.Contains("PVP"))
				{
					ShooterData.Instance.UpdateItemInfo("Mission", reward2.ItemId, reward2.ItemCount/2, false, false);
				}
				if (!"medal".Equals(reward3.ItemId) && !"score".Equals(reward3.ItemId) && !reward3.ItemId.Contains("PVP"))
				{
					ShooterData.Instance.UpdateItemInfo("Mission", reward3.ItemId, reward3.ItemCount/2, false, false);
				}
			});

		// Plays the slide-in and fade-in on pvplose_01panel from their start each time the panel
		// opens.
		TweenAnchor ts = GameObjectPool.Instance.FindComponent<TweenAnchor>("pvplose_01panel");
		TweenAlpha ta = GameObjectPool.Instance.FindComponent<TweenAlpha>("pvplose_01panel");
		ts.ResetToBeginning();
		ts.enabled = true;
		ta.ResetToBeginning();
		ta.enabled = true;

		yield return null;
	}

	public override string Key()
	{
		return "STATE_PVP_LOSE";
	}

	/// <summary>
	/// Returning null overrides the base, so this state reports no previous state.
	/// </summary>
	public override AbsUIState LastState
	{
		get
		{
			return null;
		}
	}

	public override string GoName()
	{
		return "pvplose_01panel";
	}
}
