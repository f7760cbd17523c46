/*
 * Routes taps from the main menu, PVP, weapon, level, settings and quit screens to UI state
 * changes, submitted tasks and server calls, and reacts to item events from the shared event bus.
 * OnHandleAction accepts input only when canClick is set and at least half a second has passed,
 * then switches on the tapped object's name; most branches call ChangeState, BackState or Submit
 * from the base handler. Server calls go through STATE_NET with a callback that opens STATE_PVP.
 * Buying with too little currency posts a NotEnough ItemInfoEvent, which OnItemInfoEvent turns
 * into a jump to the matching store state.
 */
using System;
using UnityEngine;
using Jalrinor.UI;
using com.veltevia.gameserver.shooter;
using Jalrinor.Cs;
using static ShooterData;
using Jalrinor.Excel;
using Jalrinor.Events;
using System.Linq;

public class MainUIHandler: ShooterUIHandler
{
	/// <summary>
	/// While false, OnHandleAction ignores every tap; it must be set true elsewhere before any
	/// action is handled.
	/// </summary>
	public bool canClick = false;
	/// <summary>
	/// Real time of the last accepted action, read by the debounce in OnHandleAction.
	/// </summary>
	float lastAction;

	public override void Awake ()
	{
		base.Awake ();

		// Paired with the Unregister in OnDestroy so a destroyed handler stops receiving item
		// events.
		EventManager.Instance.Register<ItemInfoEvent>(OnItemInfoEvent);


	}

	void OnDestroy(){



		EventManager.Instance.Unregister<ItemInfoEvent>(OnItemInfoEvent);
	}

	void OnItemInfoEvent(ItemInfoEvent itemInfoEvent){


		try {

			switch (itemInfoEvent.type) {
			case ItemInfoEvent.Type.Lock:

				break;
			case ItemInfoEvent.Type.NotEnough:
				// For a NotEnough event the price field holds the currency item id: item01 opens
				// the cash store and item02 the gold store, which the rename branch relies on when
				// it posts item01.
				switch(itemInfoEvent.itemInfo.price){
				case "item01":
					ChangeState(ShooterData.GameObjectNames.STATE_CASH);
					break;
				case "item02":
					ChangeState(ShooterData.GameObjectNames.STATE_GOLD);
					break;
				case "item03":
					break;
				}

				// The price is looked up as a substring of the comma list, so Fragment1 or
				// Fragment2 opens the slyder state and Fragment3 to Fragment6 only show a toast;
				// otherwise an ID containing part_frag opens the part fragment state.
				if("Fragment1,Fragment2".Contains(itemInfoEvent.itemInfo.price)){
					ChangeState(GameObjectNames.STATE_SLYDER);
				}else if("Fragment3,Fragment4,Fragment5,Fragment6".Contains(itemInfoEvent.itemInfo.price)){
					UIToaster.Instance.Toast("More details in PVP Shop");
				}else if(!string.IsNullOrEmpty(itemInfoEvent.itemInfo.ID) && itemInfoEvent.itemInfo.ID.Contains("part_frag")){
					ChangeState("STATE_PARTFRAG");
				}
				break;
			case ItemInfoEvent.Type.NoShop:
				break;
			case ItemInfoEvent.Type.Info:
				break;
			case ItemInfoEvent.Type.Dismiss:
				break;
			}
						
		} catch (Exception e) {
			// Any exception while routing the event is logged here and does not leave the handler.
			Dev.Log.E(e);
		}
	}

	public override bool OnHandleAction (Jalrinor.UI.UIAction uiAction, string actionValue, Jalrinor.UI.UIEvent uiEvent)
	{

		// Returns false on every path, whether or not the tap was handled.
		if (!canClick) return false;
		var ts = Time.realtimeSinceStartup - lastAction;
		// Debounce example: after an accepted tap at 10.0 s, a tap at 10.3 s is dropped and one at
		// 10.6 s passes; lastAction is updated only for accepted taps, so dropped taps do not
		// extend the wait.
		if (0.5f > ts) {
			return false;
		}
		lastAction = Time.realtimeSinceStartup;

		var ret = false;

		try {
			var eventName = uiEvent.name;

			// Both ad hooks see every accepted event name before the switch runs.
			Adunion4Unity.Instance.ShowBackAppAds(eventName);
			Adunion4Unity.Instance.ShowBattleReadyAds(eventName);

			switch (eventName) {

			case "mainmenu_01_mission01":

				ChangeState(GameObjectNames.STATE_LEVEL);
			
				break;

			case "mainmenu_01_btn01":

				ChangeState(GameObjectNames.STATE_SETTING);
		 
				break;
			case "mainmenu_01_btn04":

				Platform.MoreGames();
					GameContext.Instance.setting_moregames = false;

				break;
			case "mainmenu_01_btn06":

				// A player with no stored name first gets the name input dialog, which requires
				// network; a named player goes straight to the server with AddOrUpdateUser(null),
				// and pending weekly rewards are then checked.
				if (string.IsNullOrEmpty (GameContext.Instance.player_name)) {

					if (Platform.IsNetworkOk ()) {

						var nameText = GameObjectPool.Instance.FindComponent<UILabel> ("pvp_name_txt104");

						ChangeState ("STATE_NAME_INPUT"
							, new TipsDialog.Message (string.Empty, string.Empty, string.Empty,
								string.Empty, () => {
									// An empty name keeps the dialog open and shows a toast.
									if (nameText != null && string.IsNullOrEmpty (nameText.text)) {
										UIToaster.Instance.Toast ("Name can not be null!");
										return;
									}
									// The name is stored locally before the server update; the
									// first PVP entry is logged only while st_pvp_play is below 1.
									GameContext.Instance.player_name = nameText.text;
									BackState (); 
									ChangeState ("STATE_NET"
										, ShooterClientPool.Instance.AddOrUpdateUser (nameText.text), new Action<ShooterResponse>((ShooterResponse response) => {
											ChangeState ("STATE_PVP", response);
											if(GameContext.Instance.st_pvp_play < 1){
												FlurryLogger.Instance.Pvp_First_Entry(GameContext.Instance.st_mission_max,GameContext.Instance.st_install_day);
											}
										}));
									FlurryLogger.Instance.First_Entry_PVP(GameContext.Instance.st_mission_max,GameContext.Instance.st_install_day);
								}, () => {
									// Cancel only closes the dialog.
									BackState (); 
								}, true)
						);
					} else {
						UIToaster.Instance.Toast ("Check your network");
					}
				} else {

					ChangeState ("STATE_NET"
						, ShooterClientPool.Instance.AddOrUpdateUser (null), new Action<ShooterResponse>((ShooterResponse response) => {
							ChangeState ("STATE_PVP", response);
							CheckReward (response);
						}));
				}
				FlurryLogger.Instance.PVP_Pressed();
				break;
			case "pvp_name_inputframe01":
			
				// Submits a NameInputTask for pvp_name_txt104, the same label the name dialog's
				// confirm callback reads.
				Submit(new NameInputTask("pvp_name_txt104"));
				break;
			case "pvp_pvprefreshButton":

				ChangeState ("STATE_NET"
					, ShooterClientPool.Instance.RefreshUser (), new Action<ShooterResponse>((ShooterResponse response) => {
						ChangeState ("STATE_PVP", response);
						CheckReward (response);
					}));
				FlurryLogger.Instance.Refresh_Pressed();
				break;
			case "pvp_enemy01":
			case "pvp_enemy02":
			case "pvp_enemy03":

				// A duel against the opponent tapped, started as the ready screen starts a mission.
				var duelParam = ShooterSceneParam.GetSceneParam<PlayingSceneParam> ("ShooterPlaying");
				// The opponent slot comes from the last character of the event name: pvp_enemy01
				// gives 0 and pvp_enemy03 gives 2. The mission check is submitted only when the
				// adapter's Choose returns true for that slot.
				if (GameObjectPool.Instance.FindComponent<PvpAdapter> ("PvpAdapter").Choose (duelParam, eventName [eventName.Length - 1] - '1')) {
					Submit (new UIStartMissionCheck (duelParam));
				}
				break;
			case "mainmenu_01_frame20":
			case "slyder_01_frame20":
			case "level_01_frame20":
			case "ready_01_frame20":
			case "special_01_frame20":
			case "weapon_01_frame20":
			case "pvp_01_frame20":

				var energyInfo = ShooterData.Instance.GetEnergyInfo();

				// The energy store opens only while energy is below its limit, e.g. 3 of 5; at 5
				// of 5 a toast is shown instead.
				if(energyInfo.count < energyInfo.count_limit){

					ChangeState (GameObjectNames.STATE_ENERGY);

				}else{

					UIToaster.Instance.Toast("Full Of Energy");

				}

				break;
			case "mainmenu_01_frame21":
			case "slyder_01_frame21":
			case "level_01_frame21":
			case "ready_01_frame21":
			case "special_01_frame21":
			case "weapon_01_frame21":
			case "pvp_01_frame21":
				ChangeState (GameObjectNames.STATE_GOLD);

				break;
			case "mainmenu_01_frame22":
			case "slyder_01_frame22":
			case "level_01_frame22":
			case "ready_01_frame22":
			case "special_01_frame22":
			case "weapon_01_frame22":
			case "pvp_01_frame22":
				ChangeState (GameObjectNames.STATE_CASH);
				break;
			case "mainmenu_01_btn02":

				ChangeState (GameObjectNames.STATE_SLYDER);
				break;
			case "mainmenu_01_btn10":

				ChangeState ("STATE_DAILYCHALLENGE");
				break;
			case "mainmenu_01_btn11":
				ChangeState ("STATE_ACHIEVEMENT");
			     
				break;
			case "mainmenu_01_btn12":
				ChangeState ("STATE_DAILYREWARD");
				break;
			case "mainmenu_01_btn13":
				ChangeState ("STATE_CARD");
				break;
			
			case "mainmenu_01_btn03":

				ChangeState (GameObjectNames.STATE_SHOP);
				GameContext.Instance.setting_shop = false;

				break;
			
			case "pvp_rename":
                      
				    ChangeState("STATE_NAME_COST"
						, new TipsDialog.Message (string.Empty, string.Empty, string.Empty,
							string.Empty, () => {
						var newNameInput = GameObjectPool.Instance.FindComponent<UILabel> ("pvp_name_txt105");

								// Renaming costs 500 of item01. With enough, the name is checked
								// to be non-empty and at most 20 characters, stored, the 500
								// deducted, and the server updated; with less, a NotEnough event
								// for item01 is posted, which OnItemInfoEvent turns into the cash
								// store.
								if(ShooterData.Instance.GetItemInfo("item01").count >= 500){

									if (newNameInput != null && string.IsNullOrEmpty (newNameInput.text)) {
										UIToaster.Instance.Toast ("Name can not be null!");
										return;
									}
									if (newNameInput!= null && newNameInput.text.Length >20) {
										UIToaster.Instance.Toast ("Limited 20 characters(only A-Z,0-9)");
										return;
									} else {
										GameContext.Instance.player_name = newNameInput.text;
									}
									ShooterData.Instance.UpdateItemInfo("Use","item01",-500,true,true);


									BackState ();
									ChangeState ("STATE_NET"
										, ShooterClientPool.Instance.AddOrUpdateUser (newNameInput.text), new Action<ShooterResponse>((ShooterResponse response) => {
											ChangeState ("STATE_PVP", response);
										}));
									FlurryLogger.Instance.Change_name();
								}else{

									var itemInfo = new ItemInfo();

									itemInfo.price = "item01";

									EventManager.Instance.Post<ItemInfoEvent> (new ItemInfoEvent (itemInfo, ItemInfoEvent.Type.NotEnough));

								}
							}, () => {
								BackState ();
							}, true));

			
				break;
			case "pvp_pvpshopButton":
				
				ChangeState(GameObjectNames.STATE_PVP_SHOP);
				break;

			case "pvp_pvprewardButton":
						
				ChangeState(GameObjectNames.STATE_PVP_PRIZE);
				break;

			case "level_01_btn01":
			case "weapon_01_btn01":
			case "ready_01_btn01":
			case "special_01_btn01":
			case "setting_01_close01":
			case "dailychanllenge_01_close01":
			case "dailyreward_01_close01":
			case "achievenment_01_close01":
			case "shop_01_close01":
			case "slyder_01_btn01":
			case "card_01_close01":
			case "missiondialog_close01":
			case "pvp_01_btn01":
			case "pvpshop_01_close01":
			case "weeklyprize_01_close01":
			case "credit_dialog_close01":
				    
				BackState ();
						
				break;
			case "energy_01_close01":

				BackState ();

				break;

			case "level_01_btn51":

				Submit (new UIMissionGroupNext(true));
				break;

			case "level_01_btn52":
				Submit (new UIMissionGroupNext(false));
				break;

			case "weapon_01_btn51":
						
				Submit(new UIWeaponGoNext(true));
				break;

			case "weapon_01_btn52":

				Submit(new UIWeaponGoNext(false));
				break;

			case "mainmenu_01_btn05":
			case "ready_01_btn05":
			case "ready_01_gunneed02":
			case "ready_01_gunneed03":

				// The clicked object becomes the weapon state's parameter; the cast expects the
				// event to be an NGUIClick.
				ChangeState (GameObjectNames.STATE_WEAPON, ((NGUIClick)uiEvent).obj);

				break;

			case "mainmenu_01_special_01":
			case "mainmenu_01_special_txt01":

				ChangeState ("STATE_SPECIALSALE", ShooterData.Instance.GetSpecialSaleWeapon ());

				break;

			case "ready_01_start01":

				Adunion4Unity.Instance.ShowFullScreenAd("15");

				var playParam = ShooterSceneParam.GetSceneParam<PlayingSceneParam> ("ShooterPlaying");

				Submit(new UIStartMissionCheck(playParam));

				break;
			
			case "mainmenu_01_change01":
			case "ready_01_change01":
			
				Submit(new UIWeaponSwap());
				break;

			case "weapon_01_btn31current":
			case "weapon_01_btn31":
				// Only owned weapons respond. The parent panel of the tapped button picks which
				// camera of the current weapon to use and which part later upgrade taps act on,
				// with offsets stepping along z: panel52 gives (0,0,1), panel53 (0,0,2), panel54
				// (0,0,3).
				var go = GameObjectPool.Instance.FindComponent<WeaponGoList> ("_UI");

				var current = go.GetCurrent ();

				if (current.isOwned) {
					var currentGo = go.gameObjects [go.currentIndex];

					var camera = currentGo.transform.Find ("Weapon/Camera_All");

					switch (uiEvent.transform.parent.name) {
					case "weapon_01_panel51":
						camera = currentGo.transform.Find ("Weapon/Camera_GongJi");
						go.positionOffset = Vector3.zero;
						go.eulerOffset = Vector3.zero;
						go.currentPart = Constants.Part.PART_ATT;
						break;
					case "weapon_01_panel52":
						camera = currentGo.transform.Find ("Weapon/Camera_BaoJi");
						go.positionOffset = new Vector3 (0, 0f, 1f);
						go.eulerOffset = new Vector3 (0, 0, 1f);
						go.currentPart = Constants.Part.PART_CRI;
						break;
					case "weapon_01_panel53":
						camera = currentGo.transform.Find ("Weapon/Camera_Danjia");
						go.positionOffset = new Vector3 (0, 0, 1f) * 2f;
						go.eulerOffset = new Vector3 (0, 0, 1f) * 2f;
						go.currentPart = Constants.Part.PART_RLD;
						break;
					case "weapon_01_panel54":
						camera = currentGo.transform.Find ("Weapon/Camera_Jingzhun");
						go.positionOffset = new Vector3 (0, 0, 1f) * 3f;
						go.eulerOffset = new Vector3 (0, 0, 1f) * 3f;
						go.currentPart = Constants.Part.PART_ACC;
						break;
					default:
						camera = currentGo.transform.Find ("Weapon/Camera_All");
						go.positionOffset = Vector3.zero;
						go.eulerOffset = Vector3.zero;
						go.currentPart = string.Empty;
						break;
					}
					// A GotoTask from the UI camera's transform to the chosen camera with 0.5 is
					// submitted, then the info panel is refreshed.
					Submit(new GotoTask(go.goCamera.transform, camera, 0.5f));

					go.UpdateInfo();
				}

				break;

			case "weapon_01_btn10":

				var go2 = GameObjectPool.Instance.FindComponent<WeaponGoList> ("_UI");

				var current2 = go2.GetCurrent ();

				// Upgrades the part last chosen in the btn31 branch; currentPart is empty in the
				// whole-weapon view.
				WeaponAssembler.Instance.UpdateWeapon (current2, go2.currentPart);

				go2.UpdateInfo ();

				break;

			case "weapon_01_btn10option":

				var go3 = GameObjectPool.Instance.FindComponent<WeaponGoList> ("_UI");

				var current3 = go3.GetCurrent ();

				WeaponAssembler.Instance.UpdateWeaponOption (current3, go3.currentPart);

				go3.UpdateInfo ();

				break;

			case "weapon_01_btn11":

				// Delivers at once, then resets the list view on the current weapon.
				WeaponAssembler.Instance.DeliveryNow ();

				var go4 = GameObjectPool.Instance.FindComponent<WeaponGoList> ("_UI");

				go4.Reset (go4.GetCurrent ());

				break;
			case "energy_01_btn11":
			case "energy_01_btn12":

				break;


			case "quitgame_01_btn01":
				BackState ();
				break;
			
			case "quitgame_01_btn02":
				
				Platform.MoreGames();
				BackState ();
				break;
			
			case "quitgame_01_btn03":

			// The black overlay is enabled and its TweenAlpha started; the callback passed to the
			// tween releases unused assets, forces a collection and quits the app.
			var blackGo = GameObjectPool.Instance.Find("black");
				((UISprite)blackGo.GetComponent<UISprite>()).enabled=true;
				blackGo.SetActiveRecursively(true);

				UIHelper.Begin(blackGo.GetComponent<TweenAlpha>(),1f,0f,0.15f,UITweener.Style.Once,()=>{
					Resources.UnloadUnusedAssets();
					System.GC.Collect();
					Application.Quit();
				});
				break;

			case "mainmenu_01_quest01":
			case "mainmenu_01_btn14":
				// Clears both quest flags, then removes the (Clone) children of the quest button,
				// walking backwards so removals do not shift unvisited indices; errors there are
				// ignored, so ShowQuests is still called.
				GameContext.Instance.setting_quest = false;
				GameContext.Instance.newquest = false;
				try
				{
					FlurryLogger.Instance.Ques_Open();
					GameObject goo = GameObjectPool.Instance.Find("mainmenu_01_quest01");
					for (int i = goo.transform.childCount - 1; i >= 0; i--)
					{
						Transform trans = goo.transform.GetChild(i);
						if (trans.name.Contains("(Clone)"))
						{
							UnityEngine.Object.Destroy(trans.gameObject);
						}
					}
				}
				catch (Exception)
				{
				}
				Platform.ShowQuests();
			break;


			case "special_01_btnassualt":
				
				ShopState.ShowChest(ShopState.ShopTab.Assaults);
				break;

			case "special_01_btnsniper":
				
				ShopState.ShowChest(ShopState.ShopTab.Snipers);
				break;
			case "special_01_btnchest":
			
				ShopState.ShowChest(ShopState.ShopTab.Chests);
				break;

			case "special_01_btnshop":
			
				ShopState.ShowChest(ShopState.ShopTab.Packages);
				break;

			case "chestreward1_dialog_btn01":
				// Returns to the PVP shop while the PVP panel is active, otherwise to the main
				// shop.
				if (GameObjectPool.Instance.Find ("pvppanel").active) {
					ChangeState (GameObjectNames.STATE_PVP_SHOP);

				} else {
					ChangeState (GameObjectNames.STATE_SHOP);
				}
				break;

			case "chestreward5_dialog_btn01":

				ChangeState (GameObjectNames.STATE_SHOP);

				break;



			case "setting_01_btn01":

				ChangeState ("STATE_CREDIT");
			  
				break;

			case "setting_01_add01":

				// The control setting moves in 0.1 steps clamped to 0..1, e.g. 0.95 plus 0.1 gives
				// 1; the settings adapter is reset to show the new value.
				GameContext.Instance.setting_controll =  Mathf.Min(1, GameContext.Instance.setting_controll+0.1f);

				GameObjectPool.Instance.FindComponent<SettingAdapter> ("Settings").Reset ();

				break;

			case "setting_01_add02":
				GameContext.Instance.setting_controll =  Mathf.Max(0, GameContext.Instance.setting_controll-0.1f);

				GameObjectPool.Instance.FindComponent<SettingAdapter> ("Settings").Reset ();
				break;

			case "weapon_01_label01":
				break;
			case "level_01_label21":
				break;
			case "level_01_star01":
				break;
			case "pvp_metal":
				break;
			}
		} catch (Exception e) {
			Dev.Log.E (e);
		}



		return ret;
	}


	/// <summary>
	/// Does nothing for a null response or one without rewards; otherwise fills the rewards list
	/// adapter and opens the weekly prize dialog above the current state.
	/// </summary>
	public static void CheckReward(ShooterResponse response){

		if (null == response) {
			return;
		}

		if (response.HasRewards && null!=response.Rewards) {
			ShooterUIManager.Instance.currentState.IsAvailable= true;
			GameObjectPool.Instance.FindComponent<PvpRewardedAdapter> ("PvpRewardedAdapter").Items = response.Rewards.RewardList.ToList ();
			GameObjectPool.Instance.FindComponent<PvpRewardedAdapter> ("PvpRewardedAdapter").Reset();

			// RewardRank is zero-based, so 0 displays as #1. Collect credits each reward except
			// medal and score through UpdateItemInfo, then reports collection with Rewarded
			// through STATE_NET and returns to STATE_PVP.
			ShooterUIManager.Instance.Next (GameObjectNames.STATE_PVP_REWARDED, new TipsDialog.Message(string.Empty,string.Format("Weekly Prize Winner\n[00ff00]Rank:  #{0}[-]",response.RewardRank+1), string.Empty, "COLLECT", ()=>{

				for (int i = 0; i < response.Rewards.RewardList.Count; i++) {
					var reward = response.Rewards.RewardList[i];

					switch (reward.ItemId) {
					case "medal":
					case "score":
						break;
					default:
						ShooterData.Instance.UpdateItemInfo("Reward",reward.ItemId,reward.ItemCount,true,false);
						break;
					}

				}


				ShooterUIManager.Instance.Next(GameObjectNames.STATE_NET,ShooterClientPool.Instance.Rewarded(),new Action<ShooterResponse>((ShooterResponse response1)=>{
					ShooterUIManager.Instance.Next(GameObjectNames.STATE_PVP);
				}));

			}, null, false));

		} 

	}

	public override void BackState ()
	{
		base.BackState ();

	}
}
