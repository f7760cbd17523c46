/*
 * Builds the two levels and the prefabs that the game scripts load, all from empty GameObjects, so
 * the scripts find every object and component they look up by name. Register hands each level name
 * or resource path to a builder delegate. Go and the helpers built on it create children with a
 * zero local pose. BuildMain and BuildPlaying both start with Common, which returns the _UI object
 * that gathers the screen adapters, and both add the _UIManager components only after every panel
 * exists. Several builders look an object up through GameObjectPool right after creating it.
 */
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
            // The same prefab name, PlayerWithCamera, maps to the soldier under NormalMission and
            // to the turret under CarrierMission.
            Resources.Register("Prefabs/NormalMission/PlayerWithCamera", BuildSoldier);
            Resources.Register("Prefabs/CarrierMission/PlayerWithCamera", BuildTurret);
            // The intro carries its own camera tagged MainCamera, next to an empty Carrier object.
            Resources.Register("Prefabs/CarrierMission/CarrierIn", delegate(GameObject root)
            {
                root.AddComponent<CarrierIn>();
                Go("Carrier", root.transform);
                GameObject camera = Go("Camera", root.transform);
                camera.tag = "MainCamera";
                camera.AddComponent<Camera>();
            });
            Resources.Register("Prefabs/BulletTime", delegate(GameObject root)
            {
                // Like the player camera in PlayerCamera, the follow camera gets a disabled
                // NightVision. The Bullet and Particles children give BulletTime a transform and a
                // ParticleTimer.
                BulletTime bulletTime = root.AddComponent<BulletTime>();
                bulletTime.followCamera = Go("FollowCamera", root.transform).AddComponent<Camera>();
                bulletTime.followCamera.gameObject.tag = "MainCamera";
                bulletTime.followCamera.gameObject.AddComponent<NightVision>().enabled = false;
                bulletTime.bulletTrans = Go("Bullet", root.transform).transform;
                Go("Particles", root.transform).AddComponent<ParticleTimer>();
            });
            // Carrier box 3x2x5: with the centre Box puts at half its height, it spans 0 to 2 m,
            // and BuildEnemy places its UITag at 3 m and its turret at 2.5 m.
            Resources.Register("Prefabs/Enemy/carrier_1", delegate(GameObject root) { BuildEnemy<AICarrierController>(root, new Vector3(3f, 2f, 5f)); });
            Resources.Register("Prefabs/Enemy/uav_1", delegate(GameObject root)
            {
                // The drone's Animation sits two levels down, at body/model. The collider centre
                // is set after BuildEnemy because Box had centred the 1 m tall box at 0.5 m.
                AIUavController uav = BuildEnemy<AIUavController>(root, new Vector3(2f, 1f, 2f));
                uav.uavAnimation = Go("model", Go("body", root.transform).transform).AddComponent<Animation>();
                // The drone hovers at 1.5 to 2.5 m.
                root.GetComponent<BoxCollider>().center = new Vector3(0f, 2f, 0f);
            });
            Resources.Register("Prefabs/Enemy/hostage_1", delegate(GameObject root)
            {
                // Unlike BuildEnemy, no MeshRenderer, UITag, turret or gun is added. The 1x2x1 box
                // is on layer 9 like the enemies' boxes, and the controller comes last, after its
                // Animation and NavMeshAgent.
                root.AddComponent<CombatantAnimation>();
                root.AddComponent<Animation>();
                root.AddComponent<NavMeshAgent>();
                Box(root, 9, new Vector3(1f, 2f, 1f));
                root.AddComponent<AIHostageController>();
            });
        }

        /// <summary>
        /// Passing a null parent makes a top-level object. The local pose is reset so that later
        /// placement is relative to the parent.
        /// </summary>
        static GameObject Go(string name, Transform parent)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            return go;
        }

        /// <summary>
        /// Panels start inactive and stay out of ShownPanels until something activates them.
        /// </summary>
        static GameObject Panel(string name, Transform parent)
        {
            GameObject go = Go(name, parent);
            go.SetActiveRecursively(false);
            return go;
        }

        /// <summary>Buttons the UI handler receives clicks from.</summary>
        static void Buttons(Transform panel, params string[] names)
        {
            // Each button gets a UISprite and an NGUIClick on the same object; WeaponSlot reads
            // this pair back.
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

        /// <summary>
        /// Adds three buttons: for "level_01" they are level_01_frame20, level_01_frame21 and
        /// level_01_frame22.
        /// </summary>
        static void Frames(Transform panel, string prefix)
        {
            Buttons(panel, prefix + "_frame20", prefix + "_frame21", prefix + "_frame22");
        }

        static TipsDialog Dialog(string name, Transform panel, string ok, string cancel)
        {
            // Example: Dialog("RateDialog", panel, "rate_01_btn01", "rate_01_btn02") gives the
            // labels RateDialog_content and RateDialog_button, an OK button rate_01_btn01 and a
            // cancel button rate_01_btn02, all under RateDialog. A null cancel, as for the PvP
            // reward, leaves a single OK button.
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
            WeaponAssembler assembler = WeaponAssembler.Instance;

            Transform root;
            // Common creates UIRoot and returns _UI; every Panel call below is parented to root.
            GameObject ui = Common(out root);
            Go("player", null);

            // Main menu
            Transform main = Panel("mainmenu_01panel", root).transform;
            Buttons(main, "mainmenu_01_mission01", "mainmenu_01_btn01", "mainmenu_01_btn02", "mainmenu_01_btn03", "mainmenu_01_btn04",
                "mainmenu_01_btn06", "mainmenu_01_btn10", "mainmenu_01_btn11", "mainmenu_01_btn12", "mainmenu_01_btn13", "mainmenu_01_btn14",
                "mainmenu_01_change01", "mainmenu_01_quest01", "mainmenu_01_special_01", "mainmenu_01_special_txt01");
            Frames(main, "mainmenu_01");
            // The label is fetched by name right after Label creates it, so the new object must
            // already be findable through GameObjectPool. The label and its CollectionCount share
            // one object.
            Label("CollectionCount", main).gameObject.AddComponent<CollectionCount>().count = GameObjectPool.Instance.FindComponent<UILabel>("CollectionCount");
            Label("SpecialSaleTime", main).gameObject.AddComponent<SpecialSaleTime>().time = GameObjectPool.Instance.FindComponent<UILabel>("SpecialSaleTime");

            // The _UI object carries the adapters of the screens.
            WeaponSlot(ui, main, "mainmenu_01_btn05", 1);

            // Chapters and missions
            Transform level = Panel("level_01panel", root).transform;
            Buttons(level, "level_01_btn01", "level_01_btn51", "level_01_btn52", "level_01_label21", "level_01_star01");
            Frames(level, "level_01");
            MissionGroupAdapter groups = ui.AddComponent<MissionGroupAdapter>();
            groups.startCountLabel = Label("level_01_starcount", level);
            groups.chapter = Label("level_01_chapter", level);
            groups.next = Sprite("level_01_next", level);
            groups.last = Sprite("level_01_last", level);
            groups.bg = Sprite("level_01_bg", level);
            groups.missionInfoAdapter = Go("level_01_missions", level).AddComponent<MissionInfoAdapter>();
            // Five slots, level_01_mission01 to 05, each with its own UILabel. They are added to
            // slots in order, so index 0 is mission01.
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
            // Four sub-panels, weapon_01_panel51 to 54, each hold a button with the same name,
            // weapon_01_btn31. Player.Find reaches a single one only through a path such as
            // "weapon_01_panel53/weapon_01_btn31".
            for (int i = 51; i <= 54; i++)
            {
                Buttons(Go("weapon_01_panel" + i, weapon).transform, "weapon_01_btn31");
            }
            WeaponGoList showroom = ui.AddComponent<WeaponGoList>();
            showroom.info = Label("weapon_01_info", weapon);
            showroom.goCamera = Go("weapon_01_camera", weapon).AddComponent<Camera>();
            // One showroom model per WeaponInfo row, named showroom_ plus its ID, each with a
            // Weapon child holding five empty objects named after cameras. gameObjects keeps the
            // data order.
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
            // As with CollectionCount, SettingAdapter's sensitivity is the UILabel on its own
            // object, found by name.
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
            Transform challenges = Panel("dailychanllenge_01panel", root).transform;
            Buttons(challenges, "dailychanllenge_01_close01");
            DailyChallengeAdapter challengeAdapter = ui.AddComponent<DailyChallengeAdapter>();
            // One row label and one claim button per DailyChallengeInfo row, numbered from 1 after
            // a literal 0. i = 0 gives row01 and claim01 with index 0; a tenth row would become
            // row010.
            for (int i = 0; i < ShooterData.Instance.SelectAll<Jalrinor.Excel.DailyChallengeInfo>().Count; i++)
            {
                challengeAdapter.rows.Add(Label("dailychanllenge_01_row0" + (i + 1), challenges));
                Go("dailychanllenge_01_claim0" + (i + 1), challenges).AddComponent<DailyChallengeAdapter.Button>().index = i;
            }
            Transform achievements = Panel("achievenment_01panel", root).transform;
            Buttons(achievements, "achievenment_01_close01");
            AchievementAdapter achievementAdapter = ui.AddComponent<AchievementAdapter>();
            // Built the same way as the daily challenges: claim index i matches rows[i].
            for (int i = 0; i < ShooterData.Instance.SelectAll<Jalrinor.Excel.AchievementInfo>().Count; i++)
            {
                achievementAdapter.rows.Add(Label("achievenment_01_row0" + (i + 1), achievements));
                Go("achievenment_01_claim0" + (i + 1), achievements).AddComponent<AchievementAdapter.Button>().index = i;
            }
            Transform daily = Panel("dailyreward_01panel", root).transform;
            Buttons(daily, "dailyreward_01_close01");
            DailyRewardAdapter dailyAdapter = ui.AddComponent<DailyRewardAdapter>();
            dailyAdapter.day = Label("dailyreward_01_day", daily);
            // The go button is a plain object with a UIAnchor and the adapter's Button; it isn't
            // made by Buttons, so it has no NGUIClick or UISprite.
            dailyAdapter.btnGo = Go("dailyreward_01_btngo", daily);
            dailyAdapter.btnGo.AddComponent<UIAnchor>();
            dailyAdapter.btnGo.AddComponent<DailyRewardAdapter.Button>();
            Buttons(Panel("card_01panel", root).transform, "card_01_close01");
            Panel("net_01panel", root);
            Transform special = Panel("specialsale_01panel", root).transform;
            Buttons(special, "special_01_btn01", "special_01_btnassualt", "special_01_btnsniper", "special_01_btnchest", "special_01_btnshop");
            Frames(special, "special_01");
            // The special sale, try, PvP shop and weekly prize adapters each hold the UILabel on
            // their own object, looked up by name like CollectionCount.
            Label("SpecialSaleAdapter", special).gameObject.AddComponent<SpecialSaleAdapter>().weaponName = GameObjectPool.Instance.FindComponent<UILabel>("SpecialSaleAdapter");
            Label("TryAdapter", Panel("try_01panel", root).transform).gameObject.AddComponent<TryAdapter>().weaponName = GameObjectPool.Instance.FindComponent<UILabel>("TryAdapter");
            Buttons(Panel("credit_dialogpanel", root).transform, "credit_dialog_close01");
            // The rate dialog and both lose-guide dialogs put their TipsDialog on a child of an
            // inactive panel.
            Dialog("RateDialog", Panel("rate_dialogpanel", root).transform, "rate_01_btn01", "rate_01_btn02");
            Panel("quitgame_01panel", root);
            Buttons(Panel("quitgame_02panel", root).transform, "quitgame_01_btn01", "quitgame_01_btn02", "quitgame_01_btn03");
            Transform frag = Panel("missiondialogpanel", root).transform;
            Buttons(frag, "missiondialog_close01");
            ui.AddComponent<PartFragAdapter>().list = Label("missiondialog_list", frag);
            Dialog("LoseGuideDialog", Panel("loseguide_dialogpanel", root).transform, "loseguide_01_btn01", "loseguide_01_btn02");
            Dialog("LoseGuide1Dialog", Panel("loseguide1_dialogpanel", root).transform, "loseguide1_01_btn01", "loseguide1_01_btn02");

            // PvP
            Transform pvp = Panel("pvppanel", root).transform;
            Buttons(pvp, "pvp_01_btn01", "pvp_metal", "pvp_pvprefreshButton", "pvp_pvprewardButton", "pvp_pvpshopButton", "pvp_rename");
            Frames(pvp, "pvp_01");
            PvpAdapter pvpAdapter = Label("PvpAdapter", pvp).gameObject.AddComponent<PvpAdapter>();
            // The adapter's player label is the UILabel on its own object.
            pvpAdapter.player = pvpAdapter.GetComponent<UILabel>();
            // Each enemy slot is a button that also gets a UILabel, so enemies[i-1] is the label
            // on pvp_enemy0i.
            for (int i = 1; i <= 3; i++)
            {
                Buttons(pvp, "pvp_enemy0" + i);
                pvpAdapter.enemies.Add(pvp.Find("pvp_enemy0" + i).gameObject.AddComponent<UILabel>());
            }
            // Neither name-input panel ends in "panel", so ShownPanels lists them only when a UI
            // state's GoName matches.
            Transform nameInput = Panel("pvp_name_pvpname01", root).transform;
            Dialog("NameInputDialog", nameInput, "pvp_name_ok01", "pvp_name_cancel01");
            Buttons(nameInput, "pvp_name_inputframe01");
            Label("pvp_name_txt104", nameInput);
            Transform nameCost = Panel("pvp_name_pvpname02", root).transform;
            Dialog("NameCostDialog", nameCost, "pvp_name_ok02", "pvp_name_cancel02");
            Label("pvp_name_txt105", nameCost);
            Transform rewarded = Panel("pvprewarded_01panel", root).transform;
            // Only a collect button. The reward adapter shares the dialog's object and writes to
            // the pvprewarded_01_list label.
            TipsDialog prize = Dialog("PvpRewardedAdapter", rewarded, "pvprewarded_01_collect", null);
            prize.gameObject.AddComponent<PvpRewardedAdapter>().list = Label("pvprewarded_01_list", rewarded);
            Transform pvpShop = Panel("pvpshop_01panel", root).transform;
            Buttons(pvpShop, "pvpshop_01_close01");
            Label("PvpShopAdapter", pvpShop).gameObject.AddComponent<PvpShopAdapter>().list = GameObjectPool.Instance.FindComponent<UILabel>("PvpShopAdapter");
            Transform weekly = Panel("weeklyprize_01panel", root).transform;
            Buttons(weekly, "weeklyprize_01_close01");
            Label("PvpRewardAdapter", weekly).gameObject.AddComponent<PvpRewardAdapter>().list = GameObjectPool.Instance.FindComponent<UILabel>("PvpRewardAdapter");

            // Created after every panel and adapter of the level, so everything it may look up by
            // name already exists.
            GameObject manager = Go("_UIManager", root);
            manager.AddComponent<ShooterUIManager>();
            manager.AddComponent<MainUIHandler>().canClick = true;
            manager.AddComponent<MainUIStateChanger>();
        }

        /// <summary>A widget with the tweens and anchor a result screen animates.</summary>
        static UISprite Animated(string name, Transform parent)
        {
            // Both tweens start disabled, so the sprite stays still until something enables them.
            UISprite sprite = Sprite(name, parent);
            sprite.gameObject.AddComponent<UIAnchor>();
            sprite.gameObject.AddComponent<TweenScale>().enabled = false;
            sprite.gameObject.AddComponent<TweenAlpha>().enabled = false;
            return sprite;
        }

        /// <summary>The objectives: a text and a star each.</summary>
        static void Objectives(Transform panel, string prefix, bool animated)
        {
            // For the prefix "win_01": win_01_txt01 to 03 and win_01_star01 to 03, with the stars
            // animated only when animated is true.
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
            // UIRoot is a top-level object; the out parameter hands it back so the caller's panels
            // can be placed under it too.
            root = Go("UIRoot", null).transform;
            GameObject uiCamera = Go("UICamera", root);
            uiCamera.AddComponent<Camera>();
            uiCamera.AddComponent<UICamera>();
            GameObject toaster = Go("UIToaster", root);
            toaster.AddComponent<UIToaster>().label = Label("toast", toaster.transform);
            Go("Camera", toaster.transform).AddComponent<Camera>();
            // The black sprite starts inactive, with its fade stopped.
            UISprite black = Sprite("black", root);
            black.gameObject.AddComponent<TweenAlpha>().enabled = false;
            black.gameObject.SetActiveRecursively(false);
            // Each level attaches its screen adapters to _UI, and it may hold several of the same
            // type, as WeaponSlot shows.
            return Go("_UI", root);
        }

        static void BuildPlaying()
        {
            Transform root;
            GameObject ui = Common(out root);

            Transform pause = Panel("pause_01panel", root).transform;
            Buttons(pause, "pause_01_btn01", "pause_01_btn02");
            Objectives(pause, "pause_01", false);
            // pause_01_progress01 is a UISlider, not a Sprite like the result screens' progress
            // bars.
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

            // Unlike win, the lose panel also gets SlideIn's panel, anchor and stopped tweens.
            // After the loop below, pvplose_01panel gets them too, but pvpwin_01panel does not.
            Transform lose = SlideIn(Panel("lose_01panel", root)).transform;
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
            SlideIn(GameObjectPool.Instance.Find("pvplose_01panel"));

            Transform levelup = Panel("levelup_01panel", root).transform;
            Buttons(levelup, "levelup_01_btn01");
            Animated("levelup_01_levelup01", levelup);
            Sprite("levelup_01_money01", levelup).gameObject.AddComponent<UIAnchor>();
            foreach (string label in new string[] { "levelup_01_txt03", "levelup_01_txt102", "levelup_01_txt103", "levelup_01_txt104", "levelup_01_txt105" })
            {
                Label(label, levelup);
            }
            // The level-up adapter lives on _UI, while its labels and icon live in
            // levelup_01panel.
            LevelupAdapter levelupAdapter = ui.AddComponent<LevelupAdapter>();
            levelupAdapter.level = Label("levelup_01_level", levelup);
            levelupAdapter.rewardIcon = Sprite("levelup_01_icon", levelup);
            levelupAdapter.rewardCount = Label("levelup_01_count", levelup);

            // The HUD, warning panel and manager come after the result screens; BuildField then
            // adds the battlefield outside UIRoot.
            BuildHud(root);
            GameObject warning = Go("warningpanel", root);
            // The warning panel is active, but its disabled UIPanel keeps it out of ShownPanels
            // until it is enabled.
            warning.AddComponent<UIPanel>().enabled = false;
            warning.AddComponent<TweenAlpha>().enabled = false;

            GameObject manager = Go("_UIManager", root);
            manager.AddComponent<ShooterUIManager>();
            manager.AddComponent<PlayingUIHandler>();
            BuildField();
        }

        /// <summary>A panel that slides and fades in (its tweens start stopped).</summary>
        static GameObject SlideIn(GameObject panel)
        {
            // Adds components to the object passed in and returns it, so it can wrap Panel(...)
            // inline.
            panel.AddComponent<UIPanel>();
            panel.AddComponent<UIAnchor>();
            panel.AddComponent<TweenAnchor>().enabled = false;
            panel.AddComponent<TweenAlpha>().enabled = false;
            return panel;
        }

        static void Box(GameObject go, int layer, Vector3 size)
        {
            // The collider's centre sits at half its height, so the box rises from the object's
            // origin: size y 2 gives centre 1 and a box from 0 to 2.
            go.layer = layer;
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.size = size;
            box.center = new Vector3(0f, size.y / 2f, 0f);
        }

        static AbsBlindage Cover(string name, Transform parent, float x, float z, float yaw)
        {
            GameObject cover = Go(name, parent);
            // World position and yaw replace Go's local reset, so every cover stands at y 0
            // whatever its parent.
            cover.transform.position = new Vector3(x, 0f, z);
            cover.transform.rotation = Quaternion.Euler(0f, yaw, 0f);
            return cover.AddComponent<AbsBlindage>();
        }

        /// <summary>An enemy vehicle: its controller, body, turret and gun.</summary>
        static T BuildEnemy<T>(GameObject root, Vector3 size) where T : AICarrierController, new()
        {
            // AIUavController is passed as T, so it meets the AICarrierController constraint, and
            // each prefab gets its own controller type back with typed fields.
            root.AddComponent<MeshRenderer>();
            root.AddComponent<CombatantAnimation>();
            root.AddComponent<Animation>();
            root.AddComponent<NavMeshAgent>();
            Box(root, 9, size);
            // Heights follow the box: the tag sits 1 m above its top and the turret 0.5 m above
            // it, which gives 3 m and 2.5 m for a box with size y 2.
            Go("UITag", root.transform).transform.localPosition = new Vector3(0f, size.y + 1f, 0f);
            T controller = root.AddComponent<T>();
            controller.weaponTrans = Go("turret", root.transform).transform;
            controller.weaponTrans.localPosition = new Vector3(0f, size.y + 0.5f, 0f);
            // The gun hangs under the turret, and the fire point under the gun.
            controller.weapon = Go("gun", controller.weaponTrans).AddComponent<AbsGun>();
            controller.weapon.firePosition = Go("fire", controller.weapon.transform).transform;
            return controller;
        }

        /// <summary>The player's camera with its camera actions and image effects.</summary>
        static void PlayerCamera(Transform root)
        {
            // The camera object sits under a Camera container and is raised 1.2 m. NightVision
            // starts disabled while its wrapper is enabled.
            GameObject camera = Go("PlayerCamera", Go("Camera", root).transform);
            camera.transform.localPosition = new Vector3(0f, 1.2f, 0f);
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            camera.AddComponent<Animation>();
            camera.AddComponent<BlurEffectWrapper>();
            camera.AddComponent<NightVision>().enabled = false;
            camera.AddComponent<NightVisionWrapper>();
            camera.AddComponent<CameraAction>();
        }

        static Jalrinor.Excel.CharacterInfo PlayerInfo()
        {
            // Both player builders read the same "player" CharacterInfo row.
            return ShooterData.Instance.GetDataItem<Jalrinor.Excel.CharacterInfo>("player");
        }

        static void BuildSoldier(GameObject root)
        {
            PlayerCamera(root.transform);
            GameObject player = Go("player", root.transform);
            player.AddComponent<CombatantAnimation>();
            player.AddComponent<Animation>();
            player.AddComponent<NavMeshAgent>();
            // The player's box is on layer 8, the enemies' boxes on layer 9.
            Box(player, 8, new Vector3(1f, 2f, 1f));
            // A nested chain Bip001, Pelvis, Spine, Spine1, Neck, Head, each one the child of the
            // one before.
            Go("Bip001 Head", Go("Bip001 Neck", Go("Bip001 Spine1", Go("Bip001 Spine", Go("Bip001 Pelvis", Go("Bip001", player.transform).transform).transform).transform).transform).transform);
            InputSoldierController soldier = player.AddComponent<InputSoldierController>();
            soldier.characterInfo = PlayerInfo();
            soldier.rightInfo.handTrans = Go("RightHand", player.transform).transform;
            // One transform serves as both the holding hand and the throwing hand.
            soldier.rightInfo.throwHandTrans = soldier.rightInfo.handTrans;
            soldier.weaponBack = Go("WeaponBack", player.transform).transform;
        }

        static void BuildTurret(GameObject root)
        {
            PlayerCamera(root.transform);
            // The turret player sits inside _PlayerCarrier and has a 3x2x4 box, larger than the
            // soldier's 1x2x1.
            GameObject carrier = Go("_PlayerCarrier", root.transform);
            carrier.AddComponent<PlayerCarrier>();
            GameObject player = Go("player", carrier.transform);
            player.AddComponent<CombatantAnimation>();
            player.AddComponent<Animation>();
            player.AddComponent<NavMeshAgent>();
            Box(player, 8, new Vector3(3f, 2f, 4f));
            Go("carrier_body", player.transform);
            InputCarrierController turret = player.AddComponent<InputCarrierController>();
            turret.characterInfo = PlayerInfo();
            turret.rotater = Go("gatling", player.transform).AddComponent<Rotater>();
            turret.shieldGo = Go("shield", player.transform);
            turret.shieldGo.AddComponent<Animation>();
            // The gun is a child of the gatling Rotater, so it turns with it. Its weaponInfo comes
            // from the w_gatling row, and currentCart starts equal to cart.
            turret.weapon = Go("gun", turret.rotater.transform).AddComponent<AbsGun>();
            turret.weapon.firePosition = Go("fire", turret.weapon.transform).transform;
            turret.weapon.weaponInfo = ShooterData.Instance.GetWeaponInfo("w_gatling");
            turret.weapon.weaponInfo.currentCart = turret.weapon.weaponInfo.cart;
        }

        /// <summary>The HUD of a round.</summary>
        static void BuildHud(Transform root)
        {
            // war_01panel is made with Go, not Panel, so it starts active with an enabled UIPanel
            // and ShownPanels lists it at once.
            Transform hud = Go("war_01panel", root).transform;
            hud.gameObject.AddComponent<UIPanel>();
            foreach (string label in new string[] { "war_01_time01", "war_01_hp", "war_01_cart" })
            {
                Label(label, hud);
            }
            // The crosshair's TweenScale starts disabled, like the other tweens built here.
            Sprite("war_01_crosshair", hud).gameObject.AddComponent<TweenScale>().enabled = false;
            foreach (string sprite in new string[] { "war_01_attacked", "war_01_gun01", "war_01_gun02", "war_01_reload", "war_01_ring_02", "war_01_bg01", "war_01_bg02",
                "war_01_warning101", "war_01_warning102", "war_01_btn51box", "war_01_btn52box", "blood_low" })
            {
                // These sprites exist from the start but are disabled.
                Sprite(sprite, hud).enabled = false;
            }
            Buttons(hud, "war_01_btn51", "war_01_btn52", "war_01_change_01", "war_01_crouch_01", "war_01_shield_01");
            foreach (string button in new string[] { "war_01_crouch_01", "war_01_shield_01" })
            {
                // Looked up by name just after Buttons made them. Both get a collider that starts
                // disabled, and the shield button also gets a FuncProgress.
                GameObjectPool.Instance.Find(button).AddComponent<BoxCollider>().enabled = false;
            }
            GameObjectPool.Instance.Find("war_01_shield_01").AddComponent<FuncProgress>();
            // Three item slots, from war_01_item_01 to war_01_itemnub03extra: each has a button, a
            // background, a ring with a FuncProgress and two count labels.
            for (int i = 1; i <= 3; i++)
            {
                Buttons(hud, "war_01_item_0" + i);
                Sprite("war_01_item_bg_0" + i, hud);
                Sprite("war_01_item_ring_0" + i, hud).gameObject.AddComponent<FuncProgress>();
                Label("war_01_itemnub0" + i, hud);
                Label("war_01_itemnub0" + i + "extra", hud);
            }
            foreach (string ui in new string[] { "war_01_sniperui", "war_01_idleui", "war_01_aimui" })
            {
                Go(ui, hud);
            }
            // testpanel and combo_01panel start active with enabled UIPanels, so both appear in
            // ShownPanels.
            GameObject test = Go("testpanel", root);
            test.AddComponent<UIPanel>();
            Transform combo = Go("combo_01panel", root).transform;
            combo.gameObject.AddComponent<UIPanel>();
            Sprite("combo_01_headshot", combo).enabled = false;
            UILabel comboText = Label("combo_01_combotxt01", combo);
            // The combo text carries a disabled TweenStretchRelative next to an enabled UIStretch.
            comboText.gameObject.AddComponent<TweenStretchRelative>().enabled = false;
            comboText.gameObject.AddComponent<UIStretch>();
            Go("new_combo", combo);
            // The damage label, drop item and sniper warning sit directly under UIRoot, not in the
            // HUD, and all start disabled.
            UILabel damage = Label("damage", root);
            damage.enabled = false;
            damage.gameObject.AddComponent<UIAnchor>();
            damage.gameObject.AddComponent<TweenAnchor>().enabled = false;
            damage.gameObject.AddComponent<TweenStretchRelative>().enabled = false;
            damage.gameObject.AddComponent<TweenAlpha>().enabled = false;
            Sprite("drop_item", root).enabled = false;
            Label("drop_item_txt", root).enabled = false;
            GameObject sniperWarning = Go("warningsniperpanel", root);
            sniperWarning.AddComponent<UIPanel>().enabled = false;
            sniperWarning.AddComponent<TweenAlpha>().enabled = false;
            // Enemy info panels are built with Panel, so unlike the HUD they start inactive.
            foreach (string info in new string[] { "enemy_info_01panel", "enemy_info_02panel" })
            {
                Transform panel = Panel(info, root).transform;
                panel.gameObject.AddComponent<UIAnchor>();
                Label(info + "_name", panel);
                Label(info + "_hp", panel);
            }
        }

        /// <summary>The battlefield: the mission's points and the player's covers.</summary>
        static void BuildField()
        {
            // The game manager and commanders are top-level objects, outside UIRoot.
            GameObject game = Go("GameManager", null);
            game.AddComponent<GameManager>();
            GameObject commander = Go("_GameCommander", null);
            commander.AddComponent<GameCommander>();
            commander.AddComponent<AICampCommander>();
            commander.AddComponent<PlayerCampCommader>();
            Go("EffectsManager", null).AddComponent<EffectsManager>();
            GameObject ground = Go("Ground", null);
            // Ground at y -1 with a 1 m box centred 0.5 m up spans y -1 to 0. Its top is at 0,
            // where the covers stand, over a 200 m square.
            ground.transform.position = new Vector3(0f, -1f, 0f);
            Box(ground, 0, new Vector3(200f, 1f, 200f));
            // The far side of the field, so a look straight ahead lands somewhere.
            GameObject backdrop = Go("Backdrop", null);
            // The 40 m tall box is centred 20 m above its origin at -10, so it spans y -10 to 30,
            // 60 m ahead along z.
            backdrop.transform.position = new Vector3(0f, -10f, 60f);
            Box(backdrop, 0, new Vector3(200f, 40f, 1f));
            Transform terrain = Go("MissionTerrain", null).transform;
            terrain.gameObject.AddComponent<MissionTerrain>();
            // The mission points at z 20 to 32 face yaw 180, toward -z. The player covers at z 0
            // face +z, so the two sides face each other.
            Cover("sp1", terrain, -4f, 30f, 180f);
            Cover("sp2", terrain, 4f, 32f, 180f);
            Cover("mp_1", terrain, -8f, 24f, 180f);
            Cover("mp_2", terrain, 8f, 24f, 180f);
            Cover("mp_3", terrain, 0f, 20f, 180f);
            Transform covers = Go("PlayerBlindageGroup", null).transform;
            Cover("pc_1", covers, -5f, 0f, 0f);
            // The middle cover is the default, and the start point lies 5 m behind it, at z -5.
            AbsBlindage middle = Cover("pc_2", covers, 0f, 0f, 0f);
            Cover("pc_3", covers, 5f, 0f, 0f);
            PlayerBlindageGroup group = covers.gameObject.AddComponent<PlayerBlindageGroup>();
            group.defaultBlindage = middle;
            group.playerStart = Go("start", covers).transform;
            group.playerStart.position = new Vector3(0f, 0f, -5f);
        }

        /// <summary>A weapon slot: a button carrying the weapon, with its icon.</summary>
        static void WeaponSlot(GameObject ui, Transform panel, string name, int slot)
        {
            Buttons(panel, name);
            // Each slot adds another WeaponAdapter to the shared _UI object. Main and ready give
            // three adapters: two for slot 1 and one for slot 2.
            WeaponAdapter adapter = ui.AddComponent<WeaponAdapter>();
            adapter.slot = slot;
            // The button is looked up within this panel; its NGUIClick and UISprite are the ones
            // Buttons put on that object.
            adapter.button = panel.Find(name).GetComponent<NGUIClick>();
            adapter.icon = adapter.button.GetComponent<UISprite>();
        }
    }
}
