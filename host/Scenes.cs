using System.Collections.Generic;
using Jalrinor.UI;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The engine's part: the scenes and prefabs as the scripts expect them, built from the
    /// objects (and components) they look up by name. No art: every object is blank.
    /// </summary>
    public static class Scenes
    {
        public static void Register()
        {
            Application.RegisterLevel("ShooterMain", BuildMain);
            Application.RegisterLevel("ShooterPlaying", BuildPlaying);
        }

        static GameObject Go(string name, Transform parent)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent;
            return go;
        }

        static GameObject Panel(string name, Transform parent)
        {
            GameObject go = Go(name, parent);
            go.SetActiveRecursively(false);
            return go;
        }

        /// <summary>Buttons the UI handler receives clicks from.</summary>
        static void Buttons(Transform panel, params string[] names)
        {
            foreach (string name in names)
            {
                GameObject go = Go(name, panel);
                go.AddComponent<UISprite>();
                go.AddComponent<NGUIClick>();
            }
        }

        static UILabel Label(string name, Transform parent)
        {
            return Go(name, parent).AddComponent<UILabel>();
        }

        static UISprite Sprite(string name, Transform parent)
        {
            return Go(name, parent).AddComponent<UISprite>();
        }

        static void Frames(Transform panel, string prefix)
        {
            Buttons(panel, prefix + "_frame20", prefix + "_frame21", prefix + "_frame22");
        }

        static TipsDialog Dialog(string name, Transform panel, string ok, string cancel)
        {
            GameObject go = Go(name, panel);
            TipsDialog dialog = go.AddComponent<TipsDialog>();
            dialog.content = Label(name + "_content", go.transform);
            dialog.button = Label(name + "_button", go.transform);
            foreach (string button in new string[] { ok, cancel })
            {
                if (button != null)
                {
                    TipsDialog.Button b = Go(button, go.transform).AddComponent<TipsDialog.Button>();
                    b.dialog = dialog;
                    b.isOk = button == ok;
                }
            }
            return dialog;
        }

        static void BuildMain()
        {
            EnergyManager energy = EnergyManager.Instance;
            FreeRollManager rolls = FreeRollManager.Instance;

            Transform root;
            GameObject ui = Common(out root);
            GameObject uiCamera = GameObjectPool.Instance.Find("UICamera");
            Go("player", null);

            // Main menu
            Transform main = Panel("mainmenu_01panel", root).transform;
            Buttons(main, "mainmenu_01_mission01", "mainmenu_01_btn01", "mainmenu_01_btn02", "mainmenu_01_btn03", "mainmenu_01_btn04",
                "mainmenu_01_btn06", "mainmenu_01_btn10", "mainmenu_01_btn11", "mainmenu_01_btn12", "mainmenu_01_btn13", "mainmenu_01_btn14",
                "mainmenu_01_change01", "mainmenu_01_quest01", "mainmenu_01_special_01", "mainmenu_01_special_txt01");
            Frames(main, "mainmenu_01");
            Label("CollectionCount", main).gameObject.AddComponent<CollectionCount>().count = GameObjectPool.Instance.FindComponent<UILabel>("CollectionCount");
            Label("SpecialSaleTime", main).gameObject.AddComponent<SpecialSaleTime>().time = GameObjectPool.Instance.FindComponent<UILabel>("SpecialSaleTime");

            // The _UI object carries the adapters of the screens.
            WeaponSlot(ui, main, "mainmenu_01_btn05", 1);

            // Chapters and missions
            Transform level = Panel("level_01panel", root).transform;
            Buttons(level, "level_01_btn01", "level_01_btn51", "level_01_btn52", "level_01_label21", "level_01_star01");
            Frames(level, "level_01");
            MissionGroupAdapter groups = ui.AddComponent<MissionGroupAdapter>();
            groups.uiCamera = uiCamera.GetComponent<Camera>();
            groups.startCountLabel = Label("level_01_starcount", level);
            groups.chapter = Label("level_01_chapter", level);
            groups.next = Sprite("level_01_next", level);
            groups.last = Sprite("level_01_last", level);
            groups.bg = Sprite("level_01_bg", level);
            groups.missionInfoAdapter = Go("level_01_missions", level).AddComponent<MissionInfoAdapter>();
            for (int i = 1; i <= 5; i++)
            {
                MissionInfoAdapter.Slot slot = Go("level_01_mission0" + i, groups.missionInfoAdapter.transform).AddComponent<MissionInfoAdapter.Slot>();
                slot.label = slot.gameObject.AddComponent<UILabel>();
                groups.missionInfoAdapter.slots.Add(slot);
            }

            // Ready
            Transform ready = Panel("ready_01panel", root).transform;
            Buttons(ready, "ready_01_btn01", "ready_01_change01", "ready_01_gunneed03", "ready_01_start01");
            Frames(ready, "ready_01");
            Label("ready_01_name", ready);
            Label("ready_01_time", ready);
            WeaponSlot(ui, ready, "ready_01_btn05", 1);
            WeaponSlot(ui, ready, "ready_01_gunneed02", 2);

            // Weapons
            Transform weapon = Panel("weapon_01panel", root).transform;
            Buttons(weapon, "weapon_01_btn01", "weapon_01_btn10", "weapon_01_btn10option", "weapon_01_btn11", "weapon_01_btn51",
                "weapon_01_btn52", "weapon_01_label01", "weapon_01_btn31current");
            Frames(weapon, "weapon_01");
            for (int i = 51; i <= 54; i++)
            {
                Buttons(Go("weapon_01_panel" + i, weapon).transform, "weapon_01_btn31");
            }
            WeaponGoList showroom = ui.AddComponent<WeaponGoList>();
            showroom.info = Label("weapon_01_info", weapon);
            showroom.goCamera = Go("weapon_01_camera", weapon).AddComponent<Camera>();
            foreach (Jalrinor.Excel.WeaponInfo w in ShooterData.Instance.SelectAll<Jalrinor.Excel.WeaponInfo>())
            {
                Transform model = Go("showroom_" + w.ID, weapon).transform;
                Transform cameras = Go("Weapon", model).transform;
                foreach (string camera in new string[] { "Camera_All", "Camera_GongJi", "Camera_BaoJi", "Camera_Danjia", "Camera_Jingzhun" })
                {
                    Go(camera, cameras);
                }
                showroom.gameObjects.Add(model.gameObject);
            }

            // Dialogs and other screens opened by key
            Transform setting = Panel("setting_01panel", root).transform;
            Buttons(setting, "setting_01_close01", "setting_01_add01", "setting_01_add02", "setting_01_btn01");
            Label("Settings", setting).gameObject.AddComponent<SettingAdapter>().sensitivity = GameObjectPool.Instance.FindComponent<UILabel>("Settings");
            Transform shop = Panel("shop_01panel", root).transform;
            Buttons(shop, "shop_01_close01");
            Label("shop_01_tab", shop);
            Panel("cash_01panel", root);
            Panel("gold_01panel", root);
            Transform slyder = Panel("slyder_01panel", root).transform;
            Buttons(slyder, "slyder_01_btn01");
            Frames(slyder, "slyder_01");
            Buttons(Panel("energy_01panel", root).transform, "energy_01_close01", "energy_01_btn11", "energy_01_btn12");
            Buttons(Panel("dailychanllenge_01panel", root).transform, "dailychanllenge_01_close01");
            Buttons(Panel("achievenment_01panel", root).transform, "achievenment_01_close01");
            Transform daily = Panel("dailyreward_01panel", root).transform;
            Buttons(daily, "dailyreward_01_close01");
            DailyRewardAdapter dailyAdapter = ui.AddComponent<DailyRewardAdapter>();
            dailyAdapter.day = Label("dailyreward_01_day", daily);
            dailyAdapter.btnGo = Go("dailyreward_01_btngo", daily);
            dailyAdapter.btnGo.AddComponent<UIAnchor>();
            dailyAdapter.btnGo.AddComponent<DailyRewardAdapter.Button>();
            Buttons(Panel("card_01panel", root).transform, "card_01_close01");
            Panel("net_01panel", root);
            Transform special = Panel("specialsale_01panel", root).transform;
            Buttons(special, "special_01_btn01", "special_01_btnassualt", "special_01_btnsniper", "special_01_btnchest", "special_01_btnshop");
            Frames(special, "special_01");
            Label("SpecialSaleAdapter", special).gameObject.AddComponent<SpecialSaleAdapter>().weaponName = GameObjectPool.Instance.FindComponent<UILabel>("SpecialSaleAdapter");
            Label("TryAdapter", Panel("try_01panel", root).transform).gameObject.AddComponent<TryAdapter>().weaponName = GameObjectPool.Instance.FindComponent<UILabel>("TryAdapter");
            Buttons(Panel("credit_dialogpanel", root).transform, "credit_dialog_close01");
            Dialog("RateDialog", Panel("rate_dialogpanel", root).transform, "rate_01_btn01", "rate_01_btn02");
            Panel("quitgame_01panel", root);
            Buttons(Panel("quitgame_02panel", root).transform, "quitgame_01_btn01", "quitgame_01_btn02", "quitgame_01_btn03");
            Transform frag = Panel("missiondialogpanel", root).transform;
            Buttons(frag, "missiondialog_close01");
            ui.AddComponent<PartFragAdapter>().list = Label("missiondialog_list", frag);
            Dialog("LoseGuideDialog", Panel("loseguide_dialogpanel", root).transform, "loseguide_01_btn01", "loseguide_01_btn02");
            Dialog("LoseGuide1Dialog", Panel("loseguide1_dialogpanel", root).transform, "loseguide1_01_btn01", "loseguide1_01_btn02");
            Buttons(Panel("chestreward_dialogpanel", root).transform, "chestreward1_dialog_btn01", "chestreward5_dialog_btn01");

            // PvP
            Transform pvp = Panel("pvppanel", root).transform;
            Buttons(pvp, "pvp_01_btn01", "pvp_metal", "pvp_pvprefreshButton", "pvp_pvprewardButton", "pvp_pvpshopButton", "pvp_rename");
            Frames(pvp, "pvp_01");
            Transform nameInput = Panel("pvp_name_pvpname01", root).transform;
            Dialog("NameInputDialog", nameInput, "pvp_name_ok01", "pvp_name_cancel01");
            Buttons(nameInput, "pvp_name_inputframe01");
            Label("pvp_name_txt104", nameInput);
            Transform nameCost = Panel("pvp_name_pvpname02", root).transform;
            Dialog("NameCostDialog", nameCost, "pvp_name_ok02", "pvp_name_cancel02");
            Label("pvp_name_txt105", nameCost);
            Transform rewarded = Panel("pvprewarded_01panel", root).transform;
            TipsDialog prize = Dialog("PvpRewardedAdapter", rewarded, "pvprewarded_01_collect", null);
            prize.gameObject.AddComponent<PvpRewardedAdapter>().list = Label("pvprewarded_01_list", rewarded);
            Transform pvpShop = Panel("pvpshop_01panel", root).transform;
            Buttons(pvpShop, "pvpshop_01_close01");
            Label("PvpShopAdapter", pvpShop).gameObject.AddComponent<PvpShopAdapter>().list = GameObjectPool.Instance.FindComponent<UILabel>("PvpShopAdapter");
            Transform weekly = Panel("weeklyprize_01panel", root).transform;
            Buttons(weekly, "weeklyprize_01_close01");
            Label("PvpRewardAdapter", weekly).gameObject.AddComponent<PvpRewardAdapter>().list = GameObjectPool.Instance.FindComponent<UILabel>("PvpRewardAdapter");

            GameObject manager = Go("_UIManager", root);
            manager.AddComponent<ShooterUIManager>();
            manager.AddComponent<MainUIHandler>().canClick = true;
            manager.AddComponent<MainUIStateChanger>();
        }

        /// <summary>A widget with the tweens and anchor a result screen animates.</summary>
        static UISprite Animated(string name, Transform parent)
        {
            UISprite sprite = Sprite(name, parent);
            sprite.gameObject.AddComponent<UIAnchor>();
            sprite.gameObject.AddComponent<TweenScale>().enabled = false;
            sprite.gameObject.AddComponent<TweenAlpha>().enabled = false;
            return sprite;
        }

        /// <summary>The objectives: a text and a star each.</summary>
        static void Objectives(Transform panel, string prefix, bool animated)
        {
            for (int i = 1; i <= 3; i++)
            {
                Label(prefix + "_txt0" + i, panel);
                if (animated)
                {
                    Animated(prefix + "_star0" + i, panel);
                }
                else
                {
                    Sprite(prefix + "_star0" + i, panel);
                }
            }
        }

        /// <summary>Level, experience bar, experience and money gained.</summary>
        static void Gains(Transform panel, string prefix)
        {
            Label(prefix + "_lv01", panel);
            Sprite(prefix + "_progress01", panel);
            Label(prefix + "_nub01", panel);
            Label(prefix + "_nub02", panel);
        }

        static GameObject Common(out Transform root)
        {
            root = Go("UIRoot", null).transform;
            GameObject uiCamera = Go("UICamera", root);
            uiCamera.AddComponent<Camera>();
            uiCamera.AddComponent<UICamera>();
            GameObject toaster = Go("UIToaster", root);
            toaster.AddComponent<UIToaster>().label = Label("toast", toaster.transform);
            Go("Camera", toaster.transform).AddComponent<Camera>();
            UISprite black = Sprite("black", root);
            black.gameObject.AddComponent<TweenAlpha>().enabled = false;
            black.gameObject.SetActiveRecursively(false);
            return Go("_UI", root);
        }

        static void BuildPlaying()
        {
            Transform root;
            GameObject ui = Common(out root);

            Transform pause = Panel("pause_01panel", root).transform;
            Buttons(pause, "pause_01_btn01", "pause_01_btn02");
            Objectives(pause, "pause_01", false);
            Go("pause_01_progress01", pause).AddComponent<UISlider>();
            Label("pause_01_nub101", pause);

            Transform win = Panel("win_01panel", root).transform;
            Buttons(win, "win_01_btn01", "win_01_btn02", "win_01_btn03");
            Label("win_01_btn11", win);
            Label("win_01_btn12", win);
            Label("win_01_btn13", win);
            Objectives(win, "win_01", true);
            Sprite("win_01_card01", win);
            Sprite("win_01_card02", win);
            Sprite("win_01_card03", win);
            Gains(win, "win_01");

            Transform lose = Panel("lose_01panel", root).transform;
            lose.gameObject.AddComponent<UIPanel>();
            lose.gameObject.AddComponent<UIAnchor>();
            lose.gameObject.AddComponent<TweenAnchor>().enabled = false;
            lose.gameObject.AddComponent<TweenAlpha>().enabled = false;
            Buttons(lose, "lose_01_btn01", "lose_01_btn02");
            Objectives(lose, "lose_01", false);
            Gains(lose, "lose_01");

            foreach (string result in new string[] { "pvpwin_01", "pvplose_01" })
            {
                Transform panel = Panel(result + "panel", root).transform;
                Buttons(panel, result + "_btn01");
                Sprite(result + "_icon", panel);
                Label(result + "_name", panel);
                Label(result + "_rank", panel);
                Objectives(panel, result, false);
            }

            Transform levelup = Panel("levelup_01panel", root).transform;
            Buttons(levelup, "levelup_01_btn01");
            Animated("levelup_01_levelup01", levelup);
            Sprite("levelup_01_money01", levelup).gameObject.AddComponent<UIAnchor>();
            foreach (string label in new string[] { "levelup_01_txt03", "levelup_01_txt102", "levelup_01_txt103", "levelup_01_txt104", "levelup_01_txt105" })
            {
                Label(label, levelup);
            }
            LevelupAdapter levelupAdapter = ui.AddComponent<LevelupAdapter>();
            levelupAdapter.level = Label("levelup_01_level", levelup);
            levelupAdapter.rewardIcon = Sprite("levelup_01_icon", levelup);
            levelupAdapter.rewardCount = Label("levelup_01_count", levelup);

            GameObject warning = Go("warningpanel", root);
            warning.AddComponent<UIPanel>().enabled = false;
            warning.AddComponent<TweenAlpha>().enabled = false;

            GameObject manager = Go("_UIManager", root);
            manager.AddComponent<ShooterUIManager>();
            manager.AddComponent<PlayingUIHandler>();
        }

        /// <summary>A weapon slot: a button carrying the weapon, with its icon.</summary>
        static void WeaponSlot(GameObject ui, Transform panel, string name, int slot)
        {
            Buttons(panel, name);
            WeaponAdapter adapter = ui.AddComponent<WeaponAdapter>();
            adapter.slot = slot;
            adapter.button = panel.Find(name).GetComponent<NGUIClick>();
            adapter.icon = adapter.button.GetComponent<UISprite>();
        }
    }
}
