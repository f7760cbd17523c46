/*
 * Drives a seven-day login reward cycle on AbsDailyBonusEvent. A check compares the time with the
 * stored last date. After exactly one day it marks the next day AVAILABLE, and after a longer gap
 * it restarts at day one. Every check then posts a null DailyRewardInfo. FromServer takes seconds
 * counted from BgTimerItem.sFromTime, while OnHappen uses the device UTC clock. OnReward grants a
 * claimed day's reward, shows a balloon over the reward button and posts the row.
 */
using UnityEngine;
using Jalrinor;
using Jalrinor.Achievements;
using Jalrinor.Cs;
using Jalrinor.Events;
using Jalrinor.Excel;
using Jalrinor.Res;

public class ShooterDailyBonus : AbsDailyBonusEvent
{
    static ShooterDailyBonus sInstance;
    public static ShooterDailyBonus Instance
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = new ShooterDailyBonus();
                sInstance.GetDailyStates(true);

                // Equivalent to !tutorials_all || tutorials_mission.
                if (!Singleton<GameContext>.Instance.tutorials_all || (Singleton<GameContext>.Instance.tutorials_all && Singleton<GameContext>.Instance.tutorials_mission))
                {
                    Platform.GetTime();
                }
            }
            return sInstance; 
        }
    }

    public bool FromServer(long seconds)
    {
		var ret = false;

		var time = BgTimer.BgTimerItem.sFromTime.AddSeconds(seconds);
        var lastTime = BgTimer.BgTimerItem.sFromTime.AddSeconds(seconds-86400); //一天前
		
        var currentTimeDay = new System.DateTime(time.Year, time.Month, time.Day, 0, 0, 0);
        var lastTimeDay =new System.DateTime(lastTime.Year, lastTime.Month, lastTime.Day, 0, 0, 0);

		var delta = time - GetLastDateTime(lastTimeDay);
		// Days are truncated: 1 day 23 hours counts as 1 and opens the next day. Two or more days
		// resets the cycle. Under one day changes nothing but still posts.
		if ((int)delta.TotalDays == 1)
		{
			var ehdayIndex = GetLastRewardedDay() + 1;
			
			// Past the last index (6 of 7 days), the cycle starts over at day 0.
			if (ehdayIndex >= GetDayCount())
			{
				ClearDailyStates();

				SetDailyState(0, DailyState.AVAILABLE);
			}
			else
			{
				if(ehdayIndex == GetDayCount()-1){//是不是到达第七天了
	                Singleton<GameContext>.Instance.st_continuously_7 = 1;//st_continuously_7
				}
				SetDailyState(ehdayIndex, DailyState.AVAILABLE);
			}

			ret = true;

			// For example, a check at 15:00 stores that date's 00:00, so a check at 01:00 the next
			// day already counts as one day.
			SetLastDateTime(currentTimeDay);//以0点时间为基准点
		}
		else if ((int)delta.TotalDays > 1)
		{
			// Here a gap of 7 or more whole days sets st_notplay_7, whereas OnHappen needs more
			// than 7.
			if((int)delta.TotalDays >= 7){
				Singleton<GameContext>.Instance.st_notplay_7 = 1;//st_notplay_7
			}
			
			ClearDailyStates();
			
			SetDailyState(0, DailyState.AVAILABLE);
			
			ret = true;

			SetLastDateTime(currentTimeDay);//以0点时间为基准点
		}

		// The null payload is posted on every call, whether or not a state changed.
		EventManager.Instance.Post((DailyRewardInfo)null);

		return ret;
    }

    public override bool OnHappen(object value)
    {
		Debug.Log ("+++ ShooterDailyBonus.OnHappend");
        var ret = false;

        var delta = System.DateTime.UtcNow - GetLastDateTime();
        if ((int)delta.TotalDays == 1)
        {
            var dayIndex = GetLastRewardedDay() + 1;
            if (dayIndex >= GetDayCount())
            {
                ClearDailyStates();
                SetDailyState(0, DailyState.AVAILABLE);

				// Each newly opened day also resets ShooterVideoAds.
				Singleton<ShooterVideoAds>.Instance.Reset();
            }
            else
            {
                if(dayIndex == GetDayCount()-1){//是不是到达第七天了
	                Singleton<GameContext>.Instance.st_continuously_7 = 1;//st_continuously_7
				}
                SetDailyState(dayIndex, DailyState.AVAILABLE);

				Singleton<ShooterVideoAds>.Instance.Reset();
            }

            ret = true;

            SetLastDateTime();
        }
        else if ((int)delta.TotalDays > 1)
        {
            if((int)delta.TotalDays > 7){
                Singleton<GameContext>.Instance.st_notplay_7 = 1;//st_notplay_7
            }
			
            ClearDailyStates();
            SetDailyState(0, DailyState.AVAILABLE);
            Singleton<ShooterVideoAds>.Instance.Reset();
            
			ret = true;

            SetLastDateTime();
        }

        EventManager.Instance.Post<DailyRewardInfo>(null);

        return ret;
    }

    public override int GetDayCount()
    {
        return 7;
    }

    public bool IsAvailable()
    {
        var states = base.GetDailyStates(false);
        for(var i = states.Count-1; i >= 0; --i)
        {
            if (states[i] == DailyState.AVAILABLE)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the 1-based number of the latest AVAILABLE day, so index 2 gives 3. It returns 1
    /// when no day is available.
    /// </summary>
    public int GetAvailableDay()
    {
        var states = base.GetDailyStates(false);
        for (var i = states.Count - 1; i >= 0; --i)
        {
            if (states[i] == DailyState.AVAILABLE)
                return (i + 1);
        }

        return 1;
    }
	
	public int GetAvailableDayCount()
	{
		var count = 0;
		var states = base.GetDailyStates(false);
		for (var i = states.Count - 1; i >= 0; --i)
		{
			if (states[i] == DailyState.AVAILABLE)
				count ++;
		}
		
		return count;
	}

    public override void SetDailyState(int dayIndex, DailyState state)
    {
        Debug.Log("+++ SetDailyState");
        base.SetDailyState(dayIndex, state);
    }

	public override void OnReward(int dayIndex)
	{
		Debug.Log ("+++ ShooterDailyBonus.OnReward");
		// dayIndex picks a DailyRewardInfo row in table order, so it must be below the row count.
		var _dailyRewardInfo = ShooterData.Instance.SelectAll<DailyRewardInfo>()[dayIndex];
			
		// The seventh day (index 6) goes through ShooterData.Reward and shows the icon and count
		// of the first granted item. Other days add reward_count of reward_id directly and show
		// the row's own icon.
		if (dayIndex == 6)
        {
            var _rewardinfos = ShooterData.Instance.Reward(_dailyRewardInfo.reward_id, 1, true);
            var _iteminfo = ShooterData.Instance.GetItemInfo(_rewardinfos[0].ItemInfo_ID);
            SingletonScript<UIBallon>.Instance.Show(GameObjectPool.Instance.FindComponent<DailyRewardAdapter>("_UI").btnGo.GetComponent<UIAnchor>(), _iteminfo.icon, "x" + _rewardinfos[0].rewardCount, new UnityEngine.Vector2(0, 0.1f), new UnityEngine.Vector2(0, 0), 3);
        }
		else
		{
			ShooterData.Instance.UpdateItemInfo("DailyReward", _dailyRewardInfo.reward_id, _dailyRewardInfo.reward_count, true, true);
			SingletonScript<UIBallon>.Instance.Show(GameObjectPool.Instance.FindComponent<DailyRewardAdapter>("_UI").btnGo.GetComponent<UIAnchor>(), _dailyRewardInfo.icon, "x" + _dailyRewardInfo.reward_count, new UnityEngine.Vector2(0, 0.1f), new UnityEngine.Vector2(0, 0), 3);
		}

		// Unlike the checks, which post null, this posts the claimed row.
		EventManager.Instance.Post(_dailyRewardInfo);
	}
}
