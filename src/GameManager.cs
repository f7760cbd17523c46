/*
 * Runs one round of the shooter scene. Awake sets up a timer from the mission's time and registers
 * for game events, mission win and lose callbacks and kill-count changes. The static Post sends
 * GameInit, GameStart, GamePause, GameContinue and GameOver events, and OnGameEvent dispatches
 * them to the matching methods. GameStart spawns either a soldier player or a carrier player with
 * an intro, and stores it in inputController, which the kill, explosion and game-over code all
 * call into. Damage goes through Attack, GrenadeExplode and RpgExplode; the round's last shot
 * takes a kill path that posts the win, and GameOver hands off to GameOverLater for statistics and
 * the result UI, with shared round state kept in the GameContext singleton and OnDestroy removing
 * what Awake registered.
 */
using System.Collections.Generic;
using System.Reflection;

using Jalrinor.Cs;
using Jalrinor.Events;
using Jalrinor.Excel;
using Jalrinor.Res;
using Jalrinor.Shooter.Messages;
using Jalrinor.Tasks;

using UnityEngine;


public class GameManager : SingletonScript<GameManager>
{
    /// <summary>
    /// Type of the last event handed to OnGameEvent. It is stored before the event is handled, so
    /// while a handler runs it already names that handler's own event.
    /// </summary>
    public GameEvent.GameEventType currentEvent;
    public PlayingSceneParam playingSceneParam;
    public Timer gameTimer;
    /// <summary>
    /// Player controller created in GameStart: an InputSoldierController for most mission types and
    /// an InputCarrierController for type 2. It stays unset until then, and for type 2 until the
    /// carrier intro ends. OnEneymyKilledChange, GameOverLater, Attack and both explode methods all
    /// call into it.
    /// </summary>
    public IInputController inputController;

    /// <summary>
    /// Whole seconds of timer time last shown. Update compares against it so the countdown string
    /// is rebuilt only when the integer second changes.
    /// </summary>
    private int lastTime;
    /// <summary>
    /// Real time, from Time.realtimeSinceStartup, of the last GameOver that was acted on. GameOver
    /// uses it to drop further GameOver events that arrive within 10 seconds.
    /// </summary>
    private float lastOver = 0f;
    /// <summary>
    /// Set once Attack takes the round's killing blow. After that Attack applies no more damage, so
    /// a second shot can't start another kill sequence or post another win.
    /// </summary>
    private bool bulleted = false;

    public float DeltaTime
    {
        get { return Time.deltaTime; }
    }

    public float DeltaTimeGame
    {
        // Frame time that counts only while the round timer runs. It is zero before GameStart
        // starts the timer, while paused and after the timer stops, which freezes the combo window
        // in Update during those phases.
        get { return gameTimer.isRunning ? Time.deltaTime : 0f; }
    }

    public override void Awake()
    {
        // Base singleton setup runs first, before the scene parameter and the timer are read.
        base.Awake();

        // Mission data for the round. The timer length, mission type and night-vision flag used
        // here and in GameStart all come from its missionInfo.
        playingSceneParam = ShooterSceneParam.GetSceneParam<PlayingSceneParam>("ShooterPlaying");
        // Timer is fetched by this object's name, and its events are routed to OnTimerEvent below.
        gameTimer = Timer.GetInstance(gameObject.name);
        // Low-level devices get double the mission time: a 120-second mission runs for 120 on a
        // high-level device and 240 on a low-level one.
        if (SysInfoManager.IsSysLevelHigh)
        {
        gameTimer.targetTime = playingSceneParam.missionInfo.time;
        }
        else
        {
            gameTimer.targetTime = playingSceneParam.missionInfo.time * 2;
        }
        gameTimer.onTimerEvent += OnTimerEvent;

        // Both the event listener and the handler are removed again in OnDestroy, so any
        // registration added here needs a matching removal there.
        EventManager.Instance.Register<GameEvent>(OnGameEvent);
        EventManager.Instance.RegisterHandler<GameEvent>(HandleGameEvent);

        // Every change to the og_enemy_killed value calls OnEneymyKilledChange, which drives the
        // combo counters.
        Singleton<GameContext>.Instance.RegisterKvListener<int>("og_enemy_killed", OnEneymyKilledChange);
        // Win and lose callbacks turn mission outcomes into GameOver events; the StopListening
        // calls in OnDestroy end them.
        playingSceneParam.missionInfo.StartListeningWin(OnWin);
        playingSceneParam.missionInfo.StartListeningLose(OnLose);

        // Moving the pause-menu slider calls OnControllChange, which stores the new control
        // setting and applies it.
        EventDelegate eventDelegate = new EventDelegate(OnControllChange);
        EventDelegate.Add(GameObjectPool.Instance.FindComponent<UISlider>("pause_01_progress01").onChange, eventDelegate);

        if (!SysInfoManager.IsSysLevelHigh)
        {
            // Empty lightmap array drops baked lighting on low-level devices.
            LightmapSettings.lightmaps = new LightmapData[0];
        }

        // 强制赋值游戏暂停菜单可用，用于在购买问题界面下也会跳出菜单
        SingletonScript<ShooterUIManager>.Instance.Get("STATE_PAUSE").IsAvailable = true;
        //fix UISlider(EditorSetting is Stupid), item is drags, can't drag
        UISlider slider = GameObjectPool.Instance.FindComponent<UISlider>("pause_01_progress01");
        Camera cam = GameObjectPool.Instance.FindComponent<Camera>("UICamera");
        // Writes the slider's non-public mCam field by reflection so that it uses the UI camera.
        // GetField returns null when no such field exists, and SetValue would then throw, so this
        // depends on the slider class keeping a non-public instance field with that name.
        FieldInfo fieldInfo = typeof(UISlider).GetField("mCam", BindingFlags.NonPublic | BindingFlags.Instance);
        fieldInfo.SetValue(slider, cam);
    }

    void Start()
    {
        // With no MissionDialog object in the scene the round starts at once, with GameInit
        // (context Prepare) posted before GameStart. When the dialog exists, neither event is
        // posted from here.
        if (GameObject.Find("MissionDialog") == null)
        {
            Post(GameEvent.GameEventType.GameInit);
            Post(GameEvent.GameEventType.GameStart);
        }

        // Restores the saved control setting into the pause slider and label and applies it to
        // rotation. OnControllChange uses the same formulas, so the two must change together.
        float setting_controll = Singleton<GameContext>.Instance.setting_controll;
        GameObjectPool.Instance.FindComponent<UISlider>("pause_01_progress01").value = setting_controll;
        // Label shows the setting as a truncated percentage: 0.567 shows 56.
        GameObjectPool.Instance.FindComponent<UILabel>("pause_01_nub101").text = ((int)(setting_controll * 100)).ToString();
        // Rotation scale is 1 at a setting of 0.2 and rises by 1.99 per unit. A setting of 0.5
        // gives 1.597, 1.0 gives 2.592 and 0 gives 0.602.
        SingletonScript<ShooterGameTricker>.Instance.allRotateScale = 1f + 1.99f * (setting_controll - 0.2f);
    }

    void Update()
    {
        // Runs only when the timer's whole second differs from the last one shown. This keeps the
        // countdown string and og_time_used from being rebuilt every frame.
        if (lastTime != (int)gameTimer.CurrentTime)
        {
            if (gameTimer.isRunning)
            {

                // og_time_used ends up as the last whole second reached while running.
                // GameOverLater subtracts it from targetTime to count the time left.
                lastTime = (int)gameTimer.CurrentTime;
                Singleton<GameContext>.Instance.og_time_used = lastTime;
                float timeLeft = gameTimer.targetTime - lastTime;

                // Label turns red at 30 or fewer seconds left. With targetTime 120, whole second
                // 90 leaves 30 and turns it red.
                if (timeLeft <= 30)
                {
                    GameObjectPool.Instance.FindComponent<UILabel>("war_01_time01").color = Color.red;
                }
            }
            else
            {
                // When the timer isn't running, lastTime is pinned to targetTime, so the countdown
                // string is built from targetTime against itself. While the timer's whole second
                // differs from targetTime, this branch runs again each frame.
                lastTime = (int)gameTimer.targetTime;
            }
            Singleton<GameContext>.Instance.SetKv<string>("og_time_left_str", StringUtils.ToMinutesCountDown(gameTimer.targetTime, lastTime));
        }

        // combo time
        Singleton<GameContext>.Instance.tmp_combo_time_current -= DeltaTimeGame;
        // Each kill in OnEneymyKilledChange refills tmp_combo_time_current, and game time drains
        // it here. Once it reaches zero or below, the combo count is cleared, so the next kill
        // starts a new combo at 1.
        if (Singleton<GameContext>.Instance.tmp_combo_time_current <= 0)
        {
            Singleton<GameContext>.Instance.og_combo_count = 0;
        }

    }

    void OnDestroy()
    {
        // Removes the same listeners Awake added. The mission callbacks are stopped only when the
        // scene parameter and its mission info are present.
        EventManager.Instance.Unregister<GameEvent>(OnGameEvent);
        EventManager.Instance.UnregisterHandler<GameEvent>(HandleGameEvent);

        Singleton<GameContext>.Instance.UnregisterKvListener<int>("og_enemy_killed", OnEneymyKilledChange);
        if (playingSceneParam != null && playingSceneParam.missionInfo != null)
        {
            playingSceneParam.missionInfo.StopListeningWin();
            playingSceneParam.missionInfo.StopListeningLose();
        }
    }

    void GameInit()
    {
        // Prepare runs only on GameInit, which Start posts ahead of GameStart.
        Singleton<GameContext>.Instance.Prepare();
    }

    void GameStart()
    {
        // Mission types 1 and 3 to 7 spawn a soldier player and start at once. Type 2 plays a
        // carrier intro first and starts only afterward. Any other type spawns no player and
        // leaves inputController unset.
        switch (playingSceneParam.missionInfo.type)
        {
            case 1:
            case 3:
            case 4:
            case 5:
            case 6:
            case 7:
                // Night vision on the player camera is switched on only when the mission asks for
                // it.
                GameObject playerWithCamera = ResManager.Instantiate("Prefabs/NormalMission/PlayerWithCamera") as GameObject;
                if (playingSceneParam.missionInfo.night_vision)
                {
                    playerWithCamera.transform.Find("Camera/PlayerCamera").GetComponent<NightVisionWrapper>().Enabled = true;
                }
                InputSoldierController inputSoldier = playerWithCamera.transform.Find("player").GetComponent<InputSoldierController>();
                // OnPlayerEvent is subscribed before the timer starts, so a death at any point in
                // the round posts the loss.
                inputSoldier.onItemEvent += OnPlayerEvent;
                inputController = inputSoldier;
                // Soldier rounds start the clock at spawn, unlike type 2, which starts it after
                // the intro.
                gameTimer.StartTimer();
                SingletonScript<CameraAction>.Instance.SetCurrentAction(typeof(IdleAction));
                SingletonScript<ShooterGameTricker>.Instance.Reset();
                // UI camera is turned back on 2 seconds after the start.
                SingletonScript<Handler>.Instance.HandleDelay(delegate
                {
                    GameObjectPool.Instance.FindComponent<Camera>("UICamera").enabled = true;
                }, 2f);
                // Type 3 flashes the sniper warning panel. The alpha tween restarts from its
                // beginning, and both the panel and the tween are turned off 5 seconds later.
                if (3 == playingSceneParam.missionInfo.type)
                {
                    UIPanel panel = GameObjectPool.Instance.FindComponent<UIPanel>("warningsniperpanel");
                    TweenAlpha ta = GameObjectPool.Instance.FindComponent<TweenAlpha>("warningsniperpanel");

                    panel.enabled = true;
                    ta.ResetToBeginning();
                    ta.enabled = true;
                    SingletonScript<Handler>.Instance.HandleDelay(delegate
                    {
                        panel.enabled = false;
                        ta.enabled = false;
                    }, 5f);
                }
                break;
            case 2:
                // Carrier rounds hide two buttons and their boxes through queued UI tasks.
                Singleton<TaskManager>.Instance.Submit(new UIShowUIWidgetTask("war_01_btn52", false));
                Singleton<TaskManager>.Instance.Submit(new UIShowUIWidgetTask("war_01_btn51", false));
                Singleton<TaskManager>.Instance.Submit(new UIShowUIWidgetTask("war_01_btn52box", false));
                Singleton<TaskManager>.Instance.Submit(new UIShowUIWidgetTask("war_01_btn51box", false));

                GameObject playerWithCamera1 = ResManager.Instantiate("Prefabs/CarrierMission/PlayerWithCamera") as GameObject;
                // Player camera stays off while the intro's own camera runs.
                playerWithCamera1.transform.Find("Camera/PlayerCamera").GetComponent<Camera>().enabled = false;
                GameObject obj = ResManager.Instantiate("Prefabs/CarrierMission/CarrierIn") as GameObject;
                Transform carrierTrans = obj.transform.Find("Carrier");
                Transform cameraTrans = obj.transform.Find("Camera");
                SingletonScript<CarrierIn>.Instance.carrierTrans = carrierTrans;
                SingletonScript<CarrierIn>.Instance.cameraTrans = cameraTrans;
                // Intro lasts CarrierIn.totalTime, and the two delayed callbacks below are
                // scheduled against that value.
                SingletonScript<CarrierIn>.Instance.StartCarrierIn();

                // Both UI cameras and the toaster camera are off during the intro, so nothing
                // draws over it.
                GameObjectPool.Instance.FindComponent<Camera>("UICamera").enabled = false;
                GameObjectPool.Instance.FindComponent<UICamera>("UICamera").enabled = false;
                SingletonScript<UIToaster>.Instance.transform.Find("Camera").GetComponent<Camera>().enabled = false;
                // Runs 0.15 after the intro ends, just after the callback below: with totalTime 5,
                // the fade-in starts at 5.0 and this at 5.15. It removes the intro object and
                // fades the black overlay from 0.15 to 0. Only then does it wire the carrier
                // controller, move the carrier to the default blindage and start the timer, so
                // intro time never counts against the round.
                SingletonScript<Handler>.Instance.HandleDelay(delegate (Handler.Message a)
                {
                    SingletonScript<UIToaster>.Instance.transform.Find("Camera").GetComponent<Camera>().enabled = true;
                    UnityEngine.Object.Destroy(obj);
                    TweenAlpha ta = GameObjectPool.Instance.FindComponent<TweenAlpha>("black");
                    ta.from = 0.15f;
                    ta.to = 0f;
                    ta.ResetToBeginning();
                    ta.enabled = true;
                    if (playingSceneParam.missionInfo.night_vision)
                    {
                        playerWithCamera1.transform.Find("Camera/PlayerCamera").GetComponent<NightVisionWrapper>().Enabled = true;
                    }
                    playerWithCamera1.transform.Find("Camera/PlayerCamera").GetComponent<Camera>().enabled = true;
                    InputCarrierController inputCarrier = playerWithCamera1.transform.Find("_PlayerCarrier/player").GetComponent<InputCarrierController>();
                    inputCarrier.onItemEvent += OnPlayerEvent;
                    // Carrier controller is sent into the Goto state toward its blindage as it
                    // takes control.
                    inputCarrier.ChangeState(CombatantStateType.Goto, inputCarrier.blindage);
                    inputController = inputCarrier;

                    // Carrier is placed at the default player blindage's position and rotation.
                    SingletonScript<PlayerCarrier>.Instance.gameObject.transform.position = AbsSingletonBlindageGroup<PlayerBlindageGroup>.Instance.defaultBlindage.transform.position;
                    SingletonScript<PlayerCarrier>.Instance.gameObject.transform.rotation = AbsSingletonBlindageGroup<PlayerBlindageGroup>.Instance.defaultBlindage.transform.rotation;

                    gameTimer.StartTimer();
                    SetPlayingPanel(true);
                    
                    SingletonScript<CameraAction>.Instance.SetCurrentAction(typeof(StrafeAction));
                    SingletonScript<ShooterGameTricker>.Instance.Reset();
                }, SingletonScript<CarrierIn>.Instance.totalTime + 0.15f);
                // Runs as the intro ends. It hides the playing panels, turns both UI cameras back
                // on and fades the black overlay from 0 to 0.15, which the callback above fades
                // out again 0.15 later.
                SingletonScript<Handler>.Instance.HandleDelay(delegate (Handler.Message a)
                {
                    SetPlayingPanel(false);
                    GameObjectPool.Instance.FindComponent<Camera>("UICamera").enabled = true;
                    GameObjectPool.Instance.FindComponent<UICamera>("UICamera").enabled = true;
                    GameObjectPool.Instance.FindComponent<UISprite>("black").enabled = true;
                    TweenAlpha ta = GameObjectPool.Instance.FindComponent<TweenAlpha>("black");
                    ta.from = 0f;
                    ta.to = 0.15f;
                    ta.ResetToBeginning();
                    ta.enabled = true;
                }, SingletonScript<CarrierIn>.Instance.totalTime);
                break;
        }

        // Mission progress and the per-round og values are reset for every mission type after the
        // branch, even though type 2 starts its timer only later.
        playingSceneParam.missionInfo.Reset();
        Singleton<GameContext>.Instance.OgReset();
        // High-level devices get background music; low-level ones hide the new-combo object
        // instead.
        if (SysInfoManager.IsSysLevelHigh)
        {
        SingletonScript<ShooterSoundManager>.Instance.PlayMusic("m_startmenu2");
        }
        else
        {
            GameObject newCombo = GameObjectPool.Instance.Find("new_combo");
            newCombo.SetActiveRecursively(false);
        }

        // Type 5 counts a PVP play and logs the start together with st_mission_max.
        if (playingSceneParam.missionInfo.type == 5)
        {
            Singleton<GameContext>.Instance.st_pvp_play++;
            Singleton<FlurryLogger>.Instance.PVP_Start(Singleton<GameContext>.Instance.st_mission_max);
        }

        // Back navigation in the UI manager is allowed only from 3 seconds into the round.
        SingletonScript<Handler>.Instance.HandleDelay(delegate(Handler.Message a)
        {
            SingletonScript<ShooterUIManager>.Instance.canBack = true;
        }, 3);
    }

    /// <summary>
    /// Turns the combo, test and war panels on or off together. The carrier intro uses it to hide
    /// them and then show them again.
    /// </summary>
    static void SetPlayingPanel(bool enabled)
    {
        GameObjectPool.Instance.FindComponent<UIPanel>("combo_01panel").enabled = enabled;
        GameObjectPool.Instance.FindComponent<UIPanel>("testpanel").enabled = enabled;
        GameObjectPool.Instance.FindComponent<UIPanel>("war_01panel").enabled = enabled;
    }

    void GamePause()
    {
        Debug.Log("+++ GamePause");

        // Pausing freezes the round clock, which also makes DeltaTimeGame zero, and sets the game
        // time scale to 0.
        gameTimer.Pause();
        SingletonScript<ShooterGameTricker>.Instance.timeScale = 0f;

        // Looping effects and music are stopped. GameContinue restarts only the music, and only on
        // high-level devices.
        SingletonScript<ShooterSoundManager>.Instance.StopEffect("fx_vehicle");
        SingletonScript<ShooterSoundManager>.Instance.StopEffect("fx_uav");
        SingletonScript<ShooterSoundManager>.Instance.StopEffect("fx_heart");
        SingletonScript<ShooterSoundManager>.Instance.StopMusic("m_startmenu2");
    }

    void GameContinue()
    {
        // Resumes the clock and normal time scale. Stopped effects stay off until their own code
        // plays them again.
        gameTimer.Continue();
        SingletonScript<ShooterGameTricker>.Instance.timeScale = 1f;

        if (SysInfoManager.IsSysLevelHigh)
        {
            SingletonScript<ShooterSoundManager>.Instance.PlayMusic("m_startmenu2");
        }
    }

    void GameOver(object[] messages)
    {
        // Drops any GameOver that arrives within 10 real seconds of the last one acted on, since
        // several sources can report the end of one round: timer stop, mission lose or win, player
        // death and the last shot in Attack. realtimeSinceStartup is used so slow motion and pause
        // can't stretch the window.
        if (Time.realtimeSinceStartup - lastOver < 10f)
        {
            return;
        }

        SingletonScript<ShooterSoundManager>.Instance.StopEffect("fx_vehicle");
        Adunion4Unity.Instance.initBuckCount();
        SingletonScript<ShooterSoundManager>.Instance.StopEffect("fx_uav");
        SingletonScript<ShooterSoundManager>.Instance.StopEffect("fx_heart");
        SingletonScript<ShooterSoundManager>.Instance.StopMusic("m_startmenu2");

        Singleton<TaskManager>.Instance.Submit(new PlayerAttackTask(false));

        if (SysInfoManager.IsSysLevelHigh)
        {
            SingletonScript<ShooterSoundManager>.Instance.StopMusic("m_startmenu2");
        }

        // Clock stops so Update and DeltaTimeGame stop counting. If the pause menu is the current
        // state, Last closes it before the menu is made unavailable, so the result state can
        // replace it.
        gameTimer.Stop();
        if ("STATE_PAUSE".Equals(SingletonScript<ShooterUIManager>.Instance.currentStateName))
        {
            SingletonScript<ShooterUIManager>.Instance.Last();
        }
        // 强制设为不可用，出发游戏结束后直接跳出菜单
        SingletonScript<ShooterUIManager>.Instance.Get("STATE_PAUSE").IsAvailable = false;
        GameObjectPool.Instance.Find("war_01panel").SetActiveRecursively(false);
        GameObjectPool.Instance.Find("testpanel").SetActiveRecursively(false);
        GameObjectPool.Instance.Find("combo_01panel").SetActiveRecursively(false);
        GameObjectPool.Instance.Find("new_combo").SetActiveRecursively(false);
        // Marks this GameOver as accepted for the 10-second guard. It also counts the round in
        // tmp_played, which GameOverLater uses to show ads every second round.
        lastOver = Time.realtimeSinceStartup;
        Singleton<GameContext>.Instance.tmp_played++;

        // Enemy AI is disabled for the end sequence.
        AICampCommander gameCommander = GameObjectPool.Instance.FindComponent<AICampCommander>("_GameCommander");
        gameCommander.Disable();

        // Time scale returns to 1 in case the round ended while paused or in slow motion; the
        // hostage branch below lowers it again to 0.1.
        SingletonScript<ShooterGameTricker>.Instance.timeScale = 1f;

        // messages[0] is the outcome state name, which GameOverLater later passes to the UI
        // manager. Any name other than the four below only runs the teardown above and never
        // reaches GameOverLater.
        switch ((string)messages[0])
        {
            case "STATE_WIN":
            case "STATE_PVP_WIN":
                Singleton<GameContext>.Instance.og_win = true;
                Adunion4Unity.Instance.setWinState();
                Singleton<GameContext>.Instance.st_mission_complete++;
                // 现阶段修改，让所有的任务非空都进行动画展示
                if (inputController is InputSoldierController)
                {
                    // Soldier wins play an outro. After 2 seconds, the soldier and the player
                    // camera are parented to a new pivot at the soldier's position turned 90
                    // degrees, the weapon moves into the right hand and the win animations play.
                    // GameOverLater runs 4.2 seconds after that, about 6.2 seconds after GameOver.
                    SingletonScript<Handler>.Instance.HandleDelay(delegate(Handler.Message a) {
                        SingletonScript<ShooterSoundManager>.Instance.PlayEffect("fx_win", false);
                        // 角色翻开背盖
                        GameObject obj = new GameObject("Over");

                        GameObject cam = GameObjectPool.Instance.Find("PlayerCamera");
                        GameObjectPool.Instance.FindComponent<Camera>("PlayerCamera").fieldOfView = SingletonScript<ShooterGameTricker>.Instance.idleFov;
                        cam.GetComponent<BlurEffectWrapper>().Enabled = false;
                        SingletonScript<CameraAction>.Instance.currentAction.enabled = false;

                        // Cast holds because the branch has already checked that inputController
                        // is an InputSoldierController.
                        InputSoldierController inputSoldier = (InputSoldierController)inputController;
                        obj.transform.position = inputSoldier.transform.position;
                        obj.transform.localEulerAngles = new Vector3(0f, 90f, 0f);
                        inputSoldier.transform.parent = obj.transform;
                        inputSoldier.transform.localPosition = Vector3.zero;
                        inputSoldier.transform.localEulerAngles = Vector3.zero;

                        cam.transform.parent = obj.transform;
                        cam.transform.localPosition = Vector3.zero;
                        cam.transform.localEulerAngles = Vector3.zero;

                        AbsWeapon weapon = (AbsWeapon)inputSoldier.CurrentWeapon();
                        weapon.gameObject.transform.parent = inputSoldier.rightInfo.handTrans;
                        weapon.gameObject.transform.localPosition = Vector3.zero;
                        weapon.gameObject.transform.localEulerAngles = Vector3.zero;

                        inputSoldier.animation.Play("win_01");
                        cam.animation.Play("camera_win_01");
                        SingletonScript<Handler>.Instance.HandleDelay(delegate(Handler.Message __) {
                            cam.GetComponent<BlurEffectWrapper>().Enabled = true;
                            GameOverLater(messages);
                        }, 4.2f);
                    }, 2);
                }
                else
                {
                    // Carrier and other controllers skip the outro and go straight to the result.
                    SingletonScript<ShooterSoundManager>.Instance.PlayEffect("fx_win", false);
                    GameOverLater(messages);
                }
                // 如果是PVP胜利，纪录到服务器
                if ((string)messages[0] == "STATE_PVP_WIN")
                {
                    // PVP wins are also reported with the opponent's PublicId and Win.
                    ShooterClientPool.Instance.SendRequest(ShooterClientPool.Instance.Fight(playingSceneParam.enemyInfo.PublicId, "Win"));
                    Singleton<FlurryLogger>.Instance.PVP_Total(Singleton<GameContext>.Instance.player_weapon1, Singleton<GameContext>.Instance.player_weapon2, Singleton<GameContext>.Instance.st_mission_max, "Win");
                }
                break;
            case "STATE_LOSE":
            case "STATE_PVP_LOSE":
                Singleton<GameContext>.Instance.og_win = false;
                Adunion4Unity.Instance.setFailState();
                Singleton<GameContext>.Instance.tmp_failed_showed = false;
                // 现阶段修改，让所有任务失败都进行动画展示
                    if (messages.Length >= 3 && "Hostage".Equals(messages[1]))
                    {
                        // Hostage path needs a reason in messages[1], which OnLose supplies:
                        // OnLose with Hostage and one more entry posts STATE_LOSE, Hostage and
                        // that entry, three in all, so it lands here. It narrows the FOVs, slows
                        // time to 0.1 and shows the result 3 seconds later.
                        SingletonScript<ShooterSoundManager>.Instance.PlayEffect("fx_lose", false);
                        GameObject cam = GameObjectPool.Instance.Find("PlayerCamera");
                        cam.GetComponent<BlurEffectWrapper>().Enabled = false;
                        SingletonScript<ShooterGameTricker>.Instance.aimFov = 10f;
                        SingletonScript<ShooterGameTricker>.Instance.strafeFov = 10f;
                        SingletonScript<ShooterGameTricker>.Instance.sniperFov = 5f;
                        SingletonScript<ShooterGameTricker>.Instance.timeScale = 0.1f;

                        SingletonScript<Handler>.Instance.HandleDelay(delegate(Handler.Message a) {
                            SingletonScript<ShooterGameTricker>.Instance.timeScale = 1f;
                            cam.GetComponent<BlurEffectWrapper>().Enabled = true;
                            GameOverLater(messages);
                        }, 3);
                    }
                    else
                        if (inputController is InputSoldierController)
                        {
                            // Soldier losses have no 2-second wait. The behavior tree is stopped,
                            // the soldier and camera are reparented to a pivot as in the win
                            // outro, the lose animations play, and the result follows 3 seconds
                            // later.
                            SingletonScript<ShooterSoundManager>.Instance.PlayEffect("fx_lose", false);
                            GameObject obj = new GameObject("Over");

                            GameObject cam = GameObjectPool.Instance.Find("PlayerCamera");
                            cam.GetComponent<BlurEffectWrapper>().Enabled = false;
                            SingletonScript<CameraAction>.Instance.currentAction.enabled = false;

                            InputSoldierController inputSoldier = (InputSoldierController)inputController;
                            inputSoldier.behaviorTree.StopBt();


                            obj.transform.position = inputSoldier.transform.position;
                            obj.transform.localEulerAngles = new Vector3(0f, 90f, 0f);
                            inputSoldier.transform.parent = obj.transform;
                            inputSoldier.transform.localPosition = Vector3.zero;
                            inputSoldier.transform.localEulerAngles = Vector3.zero;

                            cam.transform.parent = obj.transform;
                            cam.transform.localPosition = Vector3.zero;
                            cam.transform.localEulerAngles = Vector3.zero;

                            inputSoldier.animation.Play("lose_01");
                            cam.animation.Play("camera_lose_01");
                            SingletonScript<Handler>.Instance.HandleDelay(delegate(Handler.Message a) {
                                cam.GetComponent<BlurEffectWrapper>().Enabled = true;
                                GameOverLater(messages);
                            }, 3);
                        }
                        else
                        {
                            SingletonScript<ShooterSoundManager>.Instance.PlayEffect("fx_lose", false);
                            GameOverLater(messages);
                        }

                    // 如果是PVP失败，纪录到服务器
                if ((string)messages[0] == "STATE_PVP_LOSE")
                {
                    // PVP losses are reported with the opponent's PublicId and Lose.
                    ShooterClientPool.Instance.SendRequest(ShooterClientPool.Instance.Fight(playingSceneParam.enemyInfo.PublicId, "Lose"));
                    Adunion4Unity.Instance.setWinState();
                    Singleton<FlurryLogger>.Instance.PVP_Total(Singleton<GameContext>.Instance.player_weapon1, Singleton<GameContext>.Instance.player_weapon2, Singleton<GameContext>.Instance.st_mission_max, "Lose");
                }
                break;
        }
    }

    void GameOverLater(object[] messages)
    {
        AdVedioCallBack.Instance.showFullAdGameOverDelay();
        Debug.Log("+++ GameOverLater");

        // calculate remained
        List<MissionInfo> missionInfos = ShooterData.Instance.GetMissionInfos();
        // st_mission_complete_all is set when the current mission's ID matches the last entry of
        // the mission list. This runs for any outcome that reaches GameOverLater.
        if (missionInfos[missionInfos.Count - 1].ID == playingSceneParam.missionInfo.ID)
        {
            Singleton<GameContext>.Instance.st_mission_complete_all = 1;
        }

        // Time left is targetTime minus the last whole second that Update recorded: 120 - 116
        // gives 4.
        int time_left = (int)(gameTimer.targetTime - Singleton<GameContext>.Instance.og_time_used);
        // A round finished with 1 to 5 seconds to spare counts toward st_time_left_min. The time
        // is measured against the round's timer, which runs twice as long on low-level devices.
        if (time_left <= 5 && time_left > 0)
        {
            Singleton<GameContext>.Instance.st_time_left_min++;
        }
        Singleton<GameContext>.Instance.st_star_count = ShooterData.Instance.GetMissionStarCount();

        AbsCombatantController playerController = (AbsCombatantController)inputController;
        // Remaining health as a fraction. Multiplying by 1.0f makes this a float division, so 75
        // of 100 HP gives 0.75 instead of the integer 0. The cast needs inputController to be an
        // AbsCombatantController.
        Singleton<GameContext>.Instance.og_hp_left = playerController.characterInfo.currentHp * 1.0f / playerController.Get<int>("HP");

        GameObjectPool.Instance.FindComponent<UISprite>("blood_low").enabled = false;
        // UI camera stays off for 1 second while the panels are torn down. The delayed callback
        // then turns it back on and moves the UI to the outcome state.
        GameObjectPool.Instance.FindComponent<Camera>("UICamera").enabled = false;

        GameObjectPool.Instance.FindComponent<UIPanel>("war_01panel").gameObject.SetActiveRecursively(false);

        SingletonScript<Handler>.Instance.HandleDelay(delegate(Handler.Message message)
        {
            GameObjectPool.Instance.Find("war_01panel").SetActiveRecursively(false);
            GameObjectPool.Instance.Find("testpanel").SetActiveRecursively(false);
            GameObjectPool.Instance.FindComponent<Camera>("UICamera").enabled = true;
            SingletonScript<ShooterUIManager>.Instance.Next((string)messages[0]);
            // Drops are added only for a plain STATE_WIN, not for a PVP win.
            if ((string)messages[0] == "STATE_WIN")
            {
                playingSceneParam.missionInfo.AddDroped();
            }
        }, 1);

        SingletonScript<Handler>.Instance.HandleDelay(delegate (Handler.Message message)
        {
            // tmp_played is incremented in GameOver before this runs, so ads show after the 2nd,
            // 4th and later even-numbered rounds.
            if (Singleton<GameContext>.Instance.tmp_played % 2 == 0)
            {
                Platform.ShowAds();
            }
        }, 0.3f);

        // Blur on the player camera is turned on for the result screen.
        GameObjectPool.Instance.FindComponent<BlurEffectWrapper>("PlayerCamera").Enabled = true;

        Adunion4Unity.Instance.showDelayVideoIcon();
    }

    void OnGameEvent(GameEvent gameEvent)
    {
        // Stored before dispatch, so each handler already sees currentEvent set to its own event.
        currentEvent = gameEvent.gameEventType;
        switch (gameEvent.gameEventType)
        {
            case GameEvent.GameEventType.GameInit:
                GameInit();
                break;
            case GameEvent.GameEventType.GameStart:
                GameStart();
                break;
            case GameEvent.GameEventType.GamePause:
                GamePause();
                break;
            case GameEvent.GameEventType.GameContinue:
                GameContinue();
                break;
            case GameEvent.GameEventType.GameOver:
                GameOver(gameEvent.messages);
                break;
            case GameEvent.GameEventType.PlayerKilled:
                // PlayerKilled and unknown types are accepted and ignored.
                break;
            default:
                break;
        }
    }

    bool HandleGameEvent(GameEvent gameEvent)
    {
        // Registered in Awake as the GameEvent handler and returns false for every event.
        return false;
    }

    /// <summary>
    /// When the timer runs out, the round is posted as a loss. Stopping the timer (as OnWin does)
    /// tells nothing.
    /// </summary>
    void OnTimerEvent(Timer.TimerEvent timerEvent)
    {
        switch (timerEvent)
        {
            case Timer.TimerEvent.Stop:
                {
                    if (playingSceneParam.missionInfo.type == 5)
                    {
                        Post(GameEvent.GameEventType.GameOver, "STATE_PVP_LOSE");
                    }
                    else
                    {
                        Post(GameEvent.GameEventType.GameOver, "STATE_LOSE");
                    }
                    break;
                }
            default:
                break;
        }
    }

    public void OnControllChange()
    {
        // Uses the same mapping as Start. It stores the setting in the context, shows it as a
        // whole percentage and turns it into the rotation scale, with 0.2 giving 1.
        float setting_controll = GameObjectPool.Instance.FindComponent<UISlider>("pause_01_progress01").value;
        GameObjectPool.Instance.FindComponent<UILabel>("pause_01_nub101").text = ((int)(setting_controll * 100)).ToString();
        Singleton<GameContext>.Instance.setting_controll = setting_controll;
        SingletonScript<ShooterGameTricker>.Instance.allRotateScale = 1f + 1.99f * (setting_controll - 0.2f);
    }

    public void OnEneymyKilledChange(string key, int oldKilled, int newKilled, object[] messages)
    {
        // Only a positive new kill count counts as a kill; a change to zero does nothing.
        if (newKilled > 0)
        {
            // Each kill extends the combo and refills the window that Update drains. Both the
            // round maximum and the all-time maximum follow the current combo.
            Singleton<GameContext>.Instance.og_combo_count += 1;
            Singleton<GameContext>.Instance.tmp_combo_time_current = Singleton<GameContext>.Instance.tmp_combo_time_once;
            Singleton<GameContext>.Instance.og_combo_count_max = Mathf.Max(Singleton<GameContext>.Instance.og_combo_count, Singleton<GameContext>.Instance.og_combo_count_max);
            Singleton<GameContext>.Instance.st_combo_count_max = Mathf.Max(Singleton<GameContext>.Instance.og_combo_count, Singleton<GameContext>.Instance.st_combo_count_max);
            Singleton<GameContext>.Instance.st_enemy_killed_total++;

            // st_combo_count gets 2 when a combo reaches its second kill and 1 for each kill after
            // that. Combos of 1, 2, 3 and 4 kills therefore add 0, 2, 3 and 4 in total.
            if (Singleton<GameContext>.Instance.og_combo_count == 2)
            {
                Singleton<GameContext>.Instance.st_combo_count += 2;
            }
            else if (Singleton<GameContext>.Instance.og_combo_count > 2)
            {
                Singleton<GameContext>.Instance.st_combo_count += 1;
            }

            // Needs inputController to be set, as it is once GameStart has wired a player.
            inputController.OnComboTrigger();

            // Combo text stretch tween restarts here. After its duration, the stretch size is set
            // to 0.03 by 0.03, and the null check covers the tween being destroyed in the
            // meantime.
            TweenStretchRelative tsr = GameObjectPool.Instance.FindComponent<TweenStretchRelative>("combo_01_combotxt01");
            tsr.ResetToBeginning();
            tsr.enabled = true;
            SingletonScript<Handler>.Instance.HandleDelay(delegate(Handler.Message message)
            {
                if (tsr != null)
                {
                    UIStretch us = GameObjectPool.Instance.FindComponent<UIStretch>("combo_01_combotxt01");
                    us.relativeSize = new Vector2(0.03f, 0.03f);
                }
            }, tsr.duration);

            // Announcer sounds play only on high-level devices and never over a headshot sound.
            // Two kills play double, 3 triple, 4 ultra, and 5 or more rampage.
            if (SysInfoManager.IsSysLevelHigh)
            {
                if (!SingletonScript<ShooterSoundManager>.Instance.IsPlaying("fx_headshot"))
                {
                    if (Singleton<GameContext>.Instance.og_combo_count == 2)
                    {
                        SingletonScript<ShooterSoundManager>.Instance.PlayEffect("fx_double", false);
                    }
                    else if (Singleton<GameContext>.Instance.og_combo_count == 3)
                    {
                        SingletonScript<ShooterSoundManager>.Instance.PlayEffect("fx_triple", false);
                    }
                    else if (Singleton<GameContext>.Instance.og_combo_count == 4)
                    {
                        SingletonScript<ShooterSoundManager>.Instance.PlayEffect("fx_ultra", false);
                    }
                    else if (Singleton<GameContext>.Instance.og_combo_count >= 5)
                    {
                        SingletonScript<ShooterSoundManager>.Instance.PlayEffect("fx_rampage", false);
                    }
                }
            }
        }
    }

    public void OnWin(object[] messages)
    {
        // Stopping the clock ends the countdown at once. A PVP win is posted immediately, and any
        // other win after 2 seconds.
        gameTimer.Stop();

        if (playingSceneParam.missionInfo.type == 5)
        {
            Post(GameEvent.GameEventType.GameOver, "STATE_PVP_WIN");
        }
        else
        {
            SingletonScript<Handler>.Instance.HandleDelay(delegate(Handler.Message _) 
            {
                Post(GameEvent.GameEventType.GameOver, "STATE_WIN");
            }, 2f);
        }
    }

    public void OnLose(object[] messages)
    {
        // Puts the outcome name in front of the mission's reason list, so a TNT reason becomes
        // STATE_LOSE followed by TNT. The hostage path in GameOver needs the original list to hold
        // at least two entries.
        object[] messages1 = new object[messages.Length + 1];

        gameTimer.Stop();
        if (playingSceneParam.missionInfo.type == 5)
        {
            messages1[0] = "STATE_PVP_LOSE";
            messages.CopyTo(messages1, 1);
            Post(GameEvent.GameEventType.GameOver, messages1);
        }
        else
        {
            messages1[0] = "STATE_LOSE";
            messages.CopyTo(messages1, 1);
            Post(GameEvent.GameEventType.GameOver, messages1);
        }

        // messages must hold at least one entry with a string first, or the index or the cast
        // throws. The toast runs after the GameOver post.
        switch ((string)messages[0])
        {
            case "Disappear_failed":
            {
                SingletonScript<UIToaster>.Instance.Toast("Target has been escaped");
                break;
            }
            case "Hostage":
            {
                SingletonScript<UIToaster>.Instance.Toast("Hostage has been killed");
                break;
            }
            case "TNT":
            {
                SingletonScript<UIToaster>.Instance.Toast("Bomb was detonated");
                break;
            }
            default:
            {
                break;
            }
        }
    }

    public float CurrentTime()
    {
        return gameTimer.CurrentTime;
    }

    public virtual T Handle<T>(IMessageHandler source, IMessageHandler target, MessageType messageType, params object[] messages)
    {
        // Returns default(T) when there is no target: 0 for int and null for references.
        T retVal = default(T);
        if (target != null)
        {
            retVal = target.Handle<T>(source, messageType, messages);
        }
        return retVal;
    }

    public virtual void Handle(IMessageHandler source, IMessageHandler target, MessageType messageType, params object[] messages)
    {
        // Untyped form routes through the int overload and discards the result.
        Handle<int>(source, target, messageType, messages);
    }

    public void OnPlayerEvent(AbsItemController<CombatantStateType> item, CombatantStateType itemStateType)
    {
        switch (itemStateType)
        {
            // Player death posts the loss half a second later; other state changes are ignored.
            case CombatantStateType.Die:
                SingletonScript<Handler>.Instance.HandleDelay(delegate(Handler.Message messages)
                {
                    if (playingSceneParam.missionInfo.type == 5)
                    {
                        Post(GameEvent.GameEventType.GameOver, "STATE_PVP_LOSE");
                    }
                    else
                    {
                        Post(GameEvent.GameEventType.GameOver, "STATE_LOSE");
                    }
                }, 0.5f);
                break;
            default:
                break;
        }
    }

    public void Attack(GameObject target, GameObject source, AbsShooterHit hit)
    {
        AbsItem targetItem = target.GetComponent<AbsItem>();
        AbsItem sourceItem = source.GetComponent<AbsItem>();
        // Damage applies only between two AbsItems of different camps, and only until bulleted is
        // set. The Warning at the end still runs either way.
        if (targetItem != null && sourceItem != null && targetItem.camp != sourceItem.camp && !bulleted)
        {
            // sourceItem must be an AbsCombatantController, since this cast throws otherwise.
            AbsCombatantController sourceCombatantController = (AbsCombatantController)sourceItem;
            AbsItem targetItemController = (targetItem is AbsItemController<CombatantStateType>) ? targetItem : null;
            int atk = sourceCombatantController.GetWithParams<int>("ATK", hit);
            // Last-shot path applies only to the Player camp, when GameCommander.IsLastShoot
            // accepts this attack value. It ends the method early.
            if (sourceItem.camp == CampType.Player && SingletonScript<GameCommander>.Instance.IsLastShoot(
                sourceCombatantController, targetItemController, atk))
            {
                // From here the player can't open the pause menu or drag, and the player's
                // behavior tree is stopped while the kill plays out.
                SingletonScript<ShooterUIManager>.Instance.Get("STATE_PAUSE").IsAvailable = false;
                ((AbsCombatantController)inputController).behaviorTree.StopBt();
                inputController.CanDrag = false;

                // The bullet-time camera is only used on high-level devices, outside mission type
                // 2, for the input controller with a weapon. Every other case takes the direct
                // kill in the else branch below.
                if (playingSceneParam.missionInfo.type != 2 && SysInfoManager.IsSysLevelHigh
                    && (sourceItem is IInputController) && sourceCombatantController.weapon != null)
                {
                    if ((sourceItem is IInputController) && sourceCombatantController.weapon != null)
                    {
                        if (UnityEngine.Random.value > 0)
                        {
                            // bulleted is set before the sequence starts, so hits that land during
                            // bullet time are ignored.
                            bulleted = true;
                            BulletTime bulletTime = ResManager.InstantiateComponent<BulletTime>("Prefabs/BulletTime");
                            if (playingSceneParam.missionInfo.night_vision)
                            {
                                bulletTime.followCamera.GetComponent<NightVision>().enabled = true;
                            }
                            AbsWeapon weapon = ((AbsCombatantController)sourceItem).weapon;

                            // Shoot takes three callbacks and a duration. The first swaps to the
                            // follow camera and slows time to 0.03, then to 0.01 after 0.3
                            // seconds. The second restores the time scale and applies the kill
                            // with the hit messages. The third restores the cameras and the sniper
                            // FOV and posts the win.
                            bulletTime.Shoot(weapon, hit.point,
                                delegate(BulletTime bt)
                                {
                                    SingletonScript<ShooterSoundManager>.Instance.PlayEffect("fx_bullettime", false);
                                    Transform t = SingletonScript<UIToaster>.Instance.transform.Find("Camera");
                                    if (t != null) t.GetComponent<Camera>().enabled = false;
                                    GameObjectPool.Instance.FindComponent<Camera>("PlayerCamera").enabled = false;
                                    bt.followCamera.fieldOfView = SingletonScript<CameraAction>.Instance.currentAction.cameraFov;
                                    SingletonScript<ShooterGameTricker>.Instance.timeScale = 0.03f;
                                    SingletonScript<Handler>.Instance.HandleDelay(delegate(Handler.Message _)
                                    {
                                        SingletonScript<ShooterSoundManager>.Instance.PlayEffect("fx_bullettime1", false);
                                    }, 0.1f);
                                    SingletonScript<Handler>.Instance.HandleDelay(delegate(Handler.Message _)
                                    {
                                        SingletonScript<ShooterGameTricker>.Instance.timeScale = 0.01f;
                                    }, 0.3f);
                                },
                                delegate(BulletTime bt)
                                {
                                    SingletonScript<ShooterGameTricker>.Instance.timeScale = 1f;
                                    // Kill damage is a thousandfold the attack, with the critical
                                    // flag forced on: atk 35 takes 35000 from CURRENT_HP.
                                    IntOperator intOp = new IntOperator("CURRENT_HP", -atk * 1000, ValueType.Value, hit, true);
                                    intOp.Operate(targetItem);
                                    targetItem.Handle(sourceItem, MessageType.Hitted, sourceItem, hit);
                                    targetItem.Handle(sourceItem, MessageType.Damaged, sourceItem, hit);
                                    bt.GetComponentInChildren<ParticleTimer>().gameObject.SetActiveRecursively(false);
                                    SingletonScript<ShooterSoundManager>.Instance.StopEffect("fx_bullettime1");
                                    bulletTime.bulletTrans.gameObject.SetActiveRecursively(false);
                                },
                                delegate(BulletTime bt)
                                {
                                    SingletonScript<ShooterSoundManager>.Instance.StopEffect("fx_bullettime");
                                    SingletonScript<ShooterSoundManager>.Instance.StopEffect("fx_bullettime1");
                                    Transform t = SingletonScript<UIToaster>.Instance.transform.Find("Camera");
                                    if (t != null) t.GetComponent<Camera>().enabled = true;
                                    bulletTime.followCamera.enabled = false;
                                    SingletonScript<ShooterGameTricker>.Instance.sniperFov = SingletonScript<ShooterGameTricker>.Instance.aimFov;
                                    GameObjectPool.Instance.FindComponent<Camera>("PlayerCamera").enabled = true;
                                    if (playingSceneParam.missionInfo.type == 5)
                                    {
                                        Post(GameEvent.GameEventType.GameOver, "STATE_PVP_WIN");
                                    }
                                    else
                                    {
                                        Post(GameEvent.GameEventType.GameOver, "STATE_WIN");
                                    }
                                },
                                targetItem.name.Contains("Bip") ? 2f : 0.5f);
                        }
                        else
                        {
                            IntOperator intOp = new IntOperator("CURRENT_HP", -atk * 1000, ValueType.Value, hit, true);
                            intOp.Operate(targetItem);
                            targetItem.Handle(sourceItem, MessageType.Hitted, sourceItem, hit);
                            targetItem.Handle(sourceItem, MessageType.Damaged, sourceItem, hit);
                            GameObjectPool.Instance.FindComponent<BlurEffectWrapper>("PlayerCamera").Enabled = false;
                            SingletonScript<ShooterGameTricker>.Instance.aimFov = 10f;
                            SingletonScript<ShooterGameTricker>.Instance.strafeFov = 10f;
                            SingletonScript<ShooterGameTricker>.Instance.sniperFov = 5f;
                            SingletonScript<ShooterGameTricker>.Instance.timeScale = 0.1f;

                            SingletonScript<Handler>.Instance.HandleDelay(delegate(Handler.Message _)
                            {
                                SingletonScript<ShooterGameTricker>.Instance.timeScale = 1f;
                                GameObjectPool.Instance.FindComponent<BlurEffectWrapper>("PlayerCamera").Enabled = true;
                                if (playingSceneParam.missionInfo.type == 5)
                                {
                                    Post(GameEvent.GameEventType.GameOver, "STATE_PVP_WIN");
                                }
                                else
                                {
                                    Post(GameEvent.GameEventType.GameOver, "STATE_WIN");
                                }
                            }, 3f);
                        }
                    }
                }
                else
                {
                    // This path covers low-level devices, mission type 2 and every other shooter.
                    // The target is killed at once, and the win is posted 1 second later with no
                    // slow-motion.
                    bulleted = true;
                    // Same thousandfold kill as the bullet-time path, applied at once.
                    IntOperator intOp = new IntOperator("CURRENT_HP", -atk * 1000, ValueType.Value, hit, true);
                    intOp.Operate(targetItem);
                    targetItem.Handle(sourceItem, MessageType.Hitted, sourceItem, hit);
                    targetItem.Handle(sourceItem, MessageType.Damaged, sourceItem, hit);
                    SingletonScript<Handler>.Instance.HandleDelay(delegate (Handler.Message message)
                    {
                        if (playingSceneParam.missionInfo.type == 5)
                        {
                            Post(GameEvent.GameEventType.GameOver, "STATE_PVP_WIN");
                        }
                        else
                        {
                            Post(GameEvent.GameEventType.GameOver, "STATE_WIN");
                        }
                    }, 1);
                }
                return;
            }

            try
            {
                // Normal hit deals damage equal to ATK, flagged critical when the source reports
                // IS_CRI. Any exception from reading IS_CRI or applying the damage is swallowed,
                // so the Hitted and Damaged messages below still go out.
                IntOperator intOp = new IntOperator("CURRENT_HP", -atk, ValueType.Value, hit, sourceItem.Get<bool>("IS_CRI"));
                intOp.Operate(targetItem);
            }
            catch (System.Exception)
            {
            }

            targetItem.Handle(sourceItem, MessageType.Hitted, sourceItem, hit);
            targetItem.Handle(sourceItem, MessageType.Damaged, sourceItem, hit);
        }

        // Every call that doesn't take the last-shot return reports a Warning for the source's
        // camp, including hits skipped by the camp or bulleted check.
        SingletonScript<GameCommander>.Instance.Handle<int>(sourceItem.camp, sourceItem, MessageType.Warning, new object[0]);
    }

    public void GrenadeExplode(GrenadeItem grenade)
    {
        // Effect and sound play at the grenade. Then every AbsItem within its radius that belongs
        // to another camp gets Damaged and then Explode.
        SingletonScript<EffectsManager>.Instance.Effect(grenade.selfTransform.position, grenade.selfTransform.rotation, EffectsManager.EffectType.FX_Explosion_01, 4f);
        SingletonScript<ShooterSoundManager>.Instance.PlayEffect("fx_explode2", grenade.selfTransform.position);

        AbsShooterHit[] hits = ShooterHitHelper.OverlapSphere(grenade.gameObject.transform.position, grenade.radius);

        for (int n = 0; n < hits.Length; ++n)
        {
            AbsItem targetItem = hits[n].gameObject.GetComponent<AbsItem>();
            if (targetItem != null && targetItem.camp != grenade.camp)
            {
                targetItem.Handle(grenade, MessageType.Damaged, grenade);
                targetItem.Handle(grenade, MessageType.Explode, grenade);
            }
        }

        // Player controller always gets an Explode message, whatever its camp or distance.
        inputController.Handle(grenade, MessageType.Explode, grenade);
    }

    public void RpgExplode(RpgItem rpg)
    {
        // Works like GrenadeExplode, using the rocket's position, radius and camp.
        SingletonScript<EffectsManager>.Instance.Effect(rpg.selfTransform.position, rpg.selfTransform.rotation, EffectsManager.EffectType.FX_Explosion_01, 4f);
        SingletonScript<ShooterSoundManager>.Instance.PlayEffect("fx_explode2", rpg.selfTransform.position);

        AbsShooterHit[] hits = ShooterHitHelper.OverlapSphere(rpg.gameObject.transform.position, rpg.radius);

        for (int n = 0; n < hits.Length; ++n)
        {
            AbsItem targetItem = hits[n].gameObject.GetComponent<AbsItem>();
            if (targetItem != null && targetItem.camp != rpg.camp)
            {
                targetItem.Handle(rpg, MessageType.Damaged, rpg);
                targetItem.Handle(rpg, MessageType.Explode, rpg);

            }
        }

        // Player controller always gets an Explode message, whatever its camp or distance.
        inputController.Handle(rpg, MessageType.Explode, rpg);
    }

    public static void Post(GameEvent.GameEventType gameEventType, params object[] messages)
    {
        // Wraps the event type and its arguments in a GameEvent and posts it; OnGameEvent receives
        // it through the registration made in Awake. Being static, it lets any code drive the
        // round, as OnWin does by posting GameOver with STATE_WIN.
        GameEvent gameEvent = new GameEvent();
        gameEvent.gameEventType = gameEventType;
        gameEvent.messages = messages;
        EventManager.Instance.Post<GameEvent>(gameEvent);
    }
}
