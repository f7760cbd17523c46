/// <summary>
/// Keeps the energy stock and its regeneration timer in step. Spending energy starts a countdown
/// under the ENERGY session if none is pending. Each expiry of that countdown grants energy, then
/// either schedules the next step or stops near the cap. Filling to the limit cancels the
/// countdown. Counts are read from and written back through ShooterData.
/// </summary>
public class EnergyManager : Jalrinor.Cs.SingletonScript<EnergyManager>
{
	public const string ENERGY = "ENERGY";
	public const string ENERGY_MAX = "ENERGY_MAX";
	public const string ENERGY_CURRENT = "ENERGY_CURRENT";

	public void Start()
	{
		Jalrinor.Events.EventManager.Instance.Register<BgTimer.BgTimerItem>(OnEnergyTime);
		Platform.ClearNotification();
	}

	public bool CostEnergy(int count)
	{
		var _itemInfo = ShooterData.Instance.GetEnergyInfo();
		if (_itemInfo.count >= count)
		{
			// Zero or negative costs succeed without touching the stock; this is reached only when
			// the stock is not below the request.
			if(count<=0)
				return true;

			ShooterData.Instance.UpdateItemInfo("Use", _itemInfo, -count, true, false);

			BgTimer.BgTimerItem bgTimerItem = Jalrinor.Cs.SingletonScript<BgTimer>.Instance.GetItem(ENERGY);

			Jalrinor.Cs.Singleton<GameContext>.Instance.SetKvPref<int>(ENERGY_MAX, _itemInfo.count_limit);
			Jalrinor.Cs.Singleton<GameContext>.Instance.SetKvPref<int>(ENERGY_CURRENT, _itemInfo.count);

			// A countdown starts only when none is pending, so spending again during regeneration
			// keeps the running due time.
			if (bgTimerItem == null)
			{
				NewEnergyTime();
			}

			return true;
		}
		
		return false;
	}

	public void FillEnergy()
	{
		var _itemInfo = ShooterData.Instance.GetEnergyInfo();
		if (_itemInfo != null)
		{
            _itemInfo.count = _itemInfo.count_limit;
			ShooterData.Instance.Update(_itemInfo);
			Jalrinor.Events.EventManager.Instance.Post(_itemInfo);
			Jalrinor.Cs.SingletonScript<BgTimer>.Instance.Remove(ENERGY);
		}
	}

	void OnEnergyTime(BgTimer.BgTimerItem bgTimerItem)
	{
		// Every BgTimerItem event reaches this handler, so only the ENERGY session is handled
		// here.
		if (ENERGY.Equals(bgTimerItem.session) == false)
			return;

		var delta = System.DateTime.UtcNow - bgTimerItem.time;
		
		// Time past the due moment becomes whole 10-minute steps, with at least one: handled 25
		// minutes late gives 2, and handled on time gives 1.
		var _energyCount = (int)(delta.TotalMinutes / 10d);
        _energyCount = UnityEngine.Mathf.Max(1, _energyCount);
		
		var _itemInfo = ShooterData.Instance.GetEnergyInfo();

		// If the stock is still below the cap after the gain, it grants and schedules the next
		// step. If it is already above the cap, it drops the timer with no gain. Otherwise it
		// grants and stops, for example 8 of 10 plus 3.
		if (_itemInfo.count + _energyCount < _itemInfo.count_limit)
		{
			ShooterData.Instance.UpdateItemInfo("Inner", _itemInfo, _energyCount, true, true);

			NewEnergyTime();
		}
        else if (_itemInfo.count > _itemInfo.count_limit)
        {
			Jalrinor.Cs.SingletonScript<BgTimer>.Instance.Remove(bgTimerItem);
        }
		else
		{
			ShooterData.Instance.UpdateItemInfo("Inner", _itemInfo, _energyCount, true, true);
			
			Jalrinor.Cs.SingletonScript<BgTimer>.Instance.Remove(bgTimerItem);
		}

		Platform.ClearNotification();
	}

	void NewEnergyTime()
	{
		BgTimer.BgTimerItem _item = new BgTimer.BgTimerItem();
		_item.session = ENERGY;
		_item.time = System.DateTime.UtcNow.AddMinutes(10);
		Jalrinor.Cs.SingletonScript<BgTimer>.Instance.Add(_item);
	}
}
