using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CustomUi;
using static Example.Build;

namespace Example
{
    /// <summary>
    /// The game scene as the Unity scene and its prefabs would hold it: the managers, the player and
    /// its camera, three worlds of track blocks, the pickups and the menu screens, with their
    /// inspector values. Art is left blank.
    /// </summary>
    public static class GameScene
    {
        public const string Name = "Game";

        static GameManager gm;
        static MenuSystem menuSystem;
        static Transform canvas;
        static PadController pad;

        public static void Build()
        {
            Services();
            var gmObject = Go("GameManager");
            gm = gmObject.AddComponent<GameManager>();
            gm.debugMode = false;
            pad = Go("PadController").AddComponent<PadController>();
            gm.padC = pad;
            var debug = Go("Debug");
            debug.AddComponent<DebugMode>();
            debug.AddComponent<MyDebug>();
            // The pressure-steering tuning panel, off in a release build.
            var touchPanel = Ui("TouchDebug", debug.transform);
            var touchDebug = touchPanel.AddComponent<DEBUG_3DTOUCH>();
            touchDebug.tex = Text("Pressure", touchPanel.transform, "15");
            touchDebug.texSwitch = Text("Steer", touchPanel.transform, "");
            touchPanel.SetActive(false);

            PlayerControl player = Player();
            Track(player);
            Pickups();
            Menus(player);

            gm.soundManag = soundManager = Sounds(gmObject);
            gmObject.AddComponent<GooglePlayRankingManager>();
            gmObject.AddComponent<SaveLoadManager>();
            Set(gmObject.AddComponent<RateMeLikeMe>(), "m_minimumScores", 500f);
            gmObject.AddComponent<AdAdapter>();
        }

        static void Services()
        {
            ServicesScene.AddAdapter();
        }

        static PlayerControl Player()
        {
            var camera = Go("Main Camera", null, new Vector3(0f, 12f, -25f));
            camera.tag = "MainCamera";
            var cam = camera.AddComponent<Camera>();
            camera.AddComponent<ProFlare>();

            var playerObject = Go("Player", null, new Vector3(0f, 6f, 0f));
            Box(playerObject, new Vector3(4f, 2f, 6f), false);
            playerObject.AddComponent<Rigidbody>().isKinematic = true;
            var crash = playerObject.AddComponent<PlayerCrash>();
            var explosion = Go("Explosion");
            explosion.AddComponent<ParticleSystem>();
            crash.collisionParticles = UnityHost.Prefab(explosion).GetComponent<ParticleSystem>();
            var energy = playerObject.AddComponent<PlayerEnergy>();
            energy.goDown = 0.03f;
            energy.safeTime = 6f;
            energy.playerCrash = crash;
            var input = playerObject.AddComponent<PlayerInput>();
            input.padC = pad;
            input.inputSmoothing = Curve(-1f, -1f, 0f, 0f, 1f, 1f);
            var control = playerObject.AddComponent<PlayerControl>();
            control.playerCrash = crash;
            control.startMultiplierCurve = Curve(0f, 0f, 1f, 1f);
            control.speed = 150f;
            control.steerSpeed = 2f;
            control.tiltAngle = 30f;
            control.tiltSpeed = 10f;
            control.timeRisesMultiplier = 5f;
            control.lowEnergyPercentage = 50f;
            control.yaw = 0.2f;
            control.pitch = 0.1f;

            playerObject.AddComponent<AudioSource>();
            playerObject.AddComponent<EngineTouchSound>();
            // The avoiding and shielding helpers are in the scene but switched off.
            var avoidShield = playerObject.AddComponent<AvoidShieldActivator>();
            avoidShield.avoiders = Helper(playerObject, "Avoiders", true, false);
            avoidShield.shields = Helper(playerObject, "Shields", false, true);

            // A wider trigger that hears obstacles rush by.
            var whoosh = Go("Whoosh", playerObject.transform);
            Box(whoosh, new Vector3(16f, 6f, 6f), true);
            whoosh.AddComponent<Rigidbody>().isKinematic = true;
            whoosh.AddComponent<AudioSource>().clip = new AudioClip { name = "Whoosh" };
            whoosh.AddComponent<PlayWhoosh>();

            var magnet = Go("Magnet", playerObject.transform);
            Box(magnet, new Vector3(20f, 4f, 10f), true);
            magnet.AddComponent<Rigidbody>().isKinematic = true;
            magnet.AddComponent<PickupMagnet>();
            avoidShield.pickupMagnet = magnet;

            var mover = camera.AddComponent<CameraMover>();
            mover.player = playerObject;
            mover.speedLerp = 5f;
            mover.maxHorizontalAngle = 10f;
            mover.tiltSpeed = 3f;
            mover.YRotationSpeed = 2f;
            mover.zDistance = 25f;
            Set(camera.AddComponent<CameraShake>(), "playerInput", input);
            control.cameraMover = mover;
            energy.cameraMover = mover;

            ships = new List<ShipDefinition>();
            foreach (ShipEnum ship in System.Enum.GetValues(typeof(ShipEnum)))
                ships.Add(Ship(ship));
            control.defaultShipPrefab = ships[0].ShipModel;
            skyCamera = cam;
            return control;
        }

        static GameObject Helper(GameObject player, string name, bool avoid, bool shield)
        {
            var helper = Go(name, player.transform);
            Box(helper, new Vector3(12f, 4f, 20f), true);
            var test = helper.AddComponent<TestForCollision>();
            test.player = player;
            test.powerOfPush = 0.5f;
            test.autoAvoid = avoid;
            test.shielding = shield;
            helper.AddComponent<testDummyMove>();
            helper.SetActive(false);
            return helper;
        }

        static List<ShipDefinition> ships;
        static Camera skyCamera;

        /// <summary>A ship: its model prefab and its store definition.</summary>
        static ShipDefinition Ship(ShipEnum type)
        {
            var model = Go("ShipModel_" + type);
            model.AddComponent<ShipParticleColors>().particleColors = new[] { Color.red, Color.yellow };
            var body = Go("Body", model.transform);
            var position = body.AddComponent<ShipPosition>();
            position.OffsetFrom = new Vector3(0f, 0f, 1f);
            position.OffsetTo = new Vector3(0f, 0f, 3f);
            var engine = Go("Engine", body.transform);
            engine.AddComponent<ParticleSystem>();
            engine.AddComponent<ParticleBoost>();
            Go("ShadowShip", model.transform, new Vector3(0f, 0.1f, 0f));
            UnityHost.Prefab(model);

            var definitionObject = Go("Ship_" + type);
            var definition = definitionObject.AddComponent<ShipDefinition>();
            Set(definition, "shipModel", model);
            Set(definition, "shipEnum", type);
            Set(definition, "shipName", type.ToString().Replace('_', ' '));
            Set(definition, "shipIcon", Sprite(type + "_icon"));
            Set(definition, "ownByDefault", type == ShipEnum.Classic_Ship);
            int tier = (int)type;
            // The classic ship has no magnet.
            var upgrades = new List<Upgrade>
            {
                Upgrade(UpgradeEnum.Multiplier, 1, 5 + tier / 2, 80),
                Upgrade(UpgradeEnum.Battery, 1, 5 + tier / 2, 100)
            };
            if (type != ShipEnum.Classic_Ship)
                upgrades.Insert(0, Upgrade(UpgradeEnum.Magnet, 1, 5 + tier / 2, 60));
            Set(definition, "upgradeList", upgrades);
            definitionObject.AddComponent<ShipInfo>().upgradeList = upgrades;
            UnityHost.Prefab(definitionObject);
            return definition;
        }

        static Upgrade Upgrade(UpgradeEnum type, int min, int max, int price)
        {
            var upgrade = new Upgrade();
            Set(upgrade, "type", type);
            Set(upgrade, "minValue", min);
            Set(upgrade, "maxValue", max);
            Set(upgrade, "price", price);
            return upgrade;
        }

        // ----------------------------------------------------------------- track

        const float BlockWidth = 40f, BlockLength = 100f;

        static void Track(PlayerControl player)
        {
            var managerObject = Go("LevelManager");
            var levelManager = managerObject.AddComponent<LevelManager>();
            levelManager.player = player;
            levelManager.tilingInEachLevel = new[] { 1, 1, 1 };
            levelManager.horizonDist = 300f;
            managerObject.AddComponent<ColorManager>().skyCamera = skyCamera;
            var colors = new[] { new Color(0.2f, 0.4f, 0.8f), new Color(0.9f, 0.6f, 0.3f), new Color(0.5f, 0.2f, 0.6f) };
            for (int world = 1; world <= 3; world++)
                World(managerObject.transform, world, colors[world - 1]);
            managerObject.AddComponent<LevelChanger>();
            levelManager.ActiveSectionContainer = Go("ActiveSections", managerObject.transform);
            levelManager.DisableSectionContainer = Go("DisabledSections", managerObject.transform);

            var ground = Go("Ground");
            var plane = ground.AddComponent<MeshRenderer>();
            ground.AddComponent<PlanePulseOnPickup>().plane = plane;
            loadingLevelManager = levelManager;
        }

        static LevelManager loadingLevelManager;

        /// <summary>
        /// A world: an open block, a block with pillars at the sides, a block with a wall in the
        /// middle, and the empty plane (id 990 + world index) a continued race starts on.
        /// </summary>
        static void World(Transform parent, int world, Color sky)
        {
            var worldObject = Go("World" + world, parent);
            var info = worldObject.AddComponent<LevelInfo>();
            info.worldID = world;
            info.skyboxColor = sky;
            int baseId = world * 10;
            GameObject open = Block("Open" + world, baseId + 1, new float[0]);
            GameObject pillars = Block("Pillars" + world, baseId + 2, new[] { -10f, 10f });
            GameObject wall = Block("Wall" + world, baseId + 3, new[] { 0f });
            GameObject empty = Block("EmptyPlane" + world, 990 + world - 1, null);
            info.prefabsUsedInLevel = new[] { open, pillars, wall, empty };

            // Flying straight down the middle passes the first two sections (about 230 m) and
            // meets the first wall in the third.
            Section(worldObject.transform, "Start", 5, new[] { open }, "出发!", 1f);
            Section(worldObject.transform, "Pillars", 18, new[] { open, pillars }, null, 1.1f);
            Section(worldObject.transform, "Walls", 8, new[] { pillars, wall }, null, 1.1f);
        }

        static void Section(Transform world, string name, int rows, GameObject[] blocks, string message, float speedUp)
        {
            var sectionObject = Go(name, world);
            var section = sectionObject.AddComponent<LevelSection>();
            section.Length = rows;
            section.blockPrefabs = blocks;
            sectionObject.AddComponent<PowerupSpawner>();
            if (message != null)
                sectionObject.AddComponent<SectionMessage>().message = message;
            if (speedUp > 1f)
                sectionObject.AddComponent<SpeedIncreaser>().increaseFactor = speedUp;
        }

        /// <summary>
        /// A block prefab with obstacles at the given x offsets; null for the empty plane. The
        /// lanes between blocks (x = 20 from a block's middle) are always free.
        /// </summary>
        static GameObject Block(string name, int id, float[] obstacles)
        {
            var block = Go(name);
            var details = block.AddComponent<BlockDetails>();
            details.id = id;
            details.width = BlockWidth;
            details.length = BlockLength;
            if (obstacles != null)
            {
                var obstacleParent = Go("Obstacles", block.transform);
                obstacleParent.AddComponent<ObstacleManager>().ObstaclesPerFixedUpdate = 2;
                foreach (float x in obstacles)
                {
                    var obstacle = Go("Obstacle", obstacleParent.transform, new Vector3(x, 6f, 0f));
                    obstacle.tag = x == 0f ? "ObstacleCollider" : "Obstackle";
                    Box(obstacle, new Vector3(6f, 12f, 6f), true);
                    obstacle.AddComponent<VibrationDistanceBased>();
                    var turn = obstacle.AddComponent<RotationDistanceBased>();
                    turn.motionCurve = Curve(0f, 0f, 300f, 1f);
                    turn.rotationSpeedScaler = new Vector3(0f, 90f, 0f);
                }
                // Lamps along the edges, switched on a few at a time, spinning as the ship comes.
                var lamps = Go("Lamps", block.transform);
                lamps.AddComponent<ObstacleActivator>().ObstaclesPerFixedUpdate = 1;
                foreach (float x in new[] { -19f, 19f })
                {
                    var lamp = Go("Lamp", lamps.transform, new Vector3(x, 12f, 0f));
                    var spin = lamp.AddComponent<Rotation>();
                    spin.YrotationCurve = Curve(0f, 0f, 1f, 1f);
                    spin.XrotationCurve = new AnimationCurve();
                    spin.ZrotationCurve = new AnimationCurve();
                    spin.RotationScaler = new Vector3(0f, 180f, 0f);
                    spin.useOptimalization = true;
                    var sway = lamp.AddComponent<RotationDistanceBased2>();
                    sway.motionCurve = Curve(0f, 0f, 200f, 1f);
                    sway.rotationSpeedScaler = new Vector3(0f, 0f, 20f);
                    sway.Zoffset = 200f;
                }
                // The coins lie after the obstacles, so that their short invincibility does not
                // carry the ship through the next block's wall.
                Go("CoinPoint", block.transform, new Vector3(0f, 6f, 15f)).AddComponent<PowerupSpawnPoint>();
                Go("CoinPoint", block.transform, new Vector3(0f, 6f, 35f)).AddComponent<PowerupSpawnPoint>();
                var energyPoint = Go("EnergyPoint", block.transform, new Vector3(0f, 6f, -40f));
                energyPoint.AddComponent<PowerupSpawnPoint>().spawnEnergy = true;
                energyPoint.AddComponent<EnergySpawnPoint>();
            }
            return UnityHost.Prefab(block);
        }

        // ----------------------------------------------------------------- pickups

        static void Pickups()
        {
            var powerups = Go("PowerUps");
            var manager = powerups.AddComponent<PowerupManager>();
            // The definitions' class is internal to the game, so they are made as Unity's
            // deserializer makes them, by reflection.
            var definitions = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(DefinitionType));
            definitions.Add(PickupDefinition(UpgradeEnum.Multiplier, true, 0.2f, false, 1f, 3f));
            definitions.Add(PickupDefinition(UpgradeEnum.Coins, true, 1f, true, 1f, 2f));
            definitions.Add(PickupDefinition(UpgradeEnum.Battery, true, 0.5f, true, 1f, 3f));
            definitions.Add(PickupDefinition(UpgradeEnum.Magnet, false, 0f, false, 1f, 4f));
            Set(manager, "powerupDefinitionList", definitions);
            var bank = powerups.AddComponent<PowerUpsBank>();
            var coin = Pickup("Coin", UpgradeEnum.Coins).AddComponent<InsensivityBonus>();
            coin.infoText = "硬币";
            coin.creditBonus = 1;
            coin.insensivityTime = 0.2f;
            coin.fadeInTime = 0.1f;
            bank.CreditPrefab = coin.transform.parent.gameObject;
            var multiplier = Pickup("DoubleCredits", UpgradeEnum.Multiplier).AddComponent<DoubleCredits>();
            multiplier.planePulseColor = Color.yellow;
            bank.MultiplierPrefab = multiplier.transform.parent.gameObject;
            var energy = Pickup("Energy", UpgradeEnum.Battery).AddComponent<EnergyPowerUp>();
            energy.planePulseColor = Color.green;
            bank.EnergyPrefab = energy.transform.parent.gameObject;
            bank.Empty = UnityHost.Prefab(Go("Empty"));
        }

        static readonly Type DefinitionType = typeof(Pickup).Assembly.GetType("PowerUpMultiplierDefinition");

        static object PickupDefinition(UpgradeEnum type, bool isPickup, float amountPerSection, bool changeAmount, float min, float max)
        {
            object definition = Activator.CreateInstance(DefinitionType);
            Set(definition, "type", type);
            Set(definition, "isPickup", isPickup);
            Set(definition, "amountPerSection", amountPerSection);
            Set(definition, "changePickupAmount", changeAmount);
            Set(definition, "minValue", min);
            Set(definition, "maxValue", max);
            return definition;
        }

        /// <summary>A pickup prefab; its Powerup goes on the returned child.</summary>
        static GameObject Pickup(string name, UpgradeEnum type)
        {
            var pickup = Go(name);
            Box(pickup, new Vector3(3f, 3f, 3f), true);
            pickup.AddComponent<PowerupCollectable>().PowerupType = type;
            var powerup = Go("Powerup", pickup.transform);
            powerup.AddComponent<AudioSource>();
            powerup.AddComponent<RotateAround>();
            var reset = powerup.AddComponent<ResetObject>();
            Set(reset, "resetRotation", true);
            UnityHost.Prefab(pickup);
            return powerup;
        }

        // ----------------------------------------------------------------- sound

        static SoundManager Sounds(GameObject gmObject)
        {
            var sound = gmObject.AddComponent<SoundManager>();
            sound.sounds = Clips("Explosion", "ButtonPressed", "ButtonReleased", "CountPing", "CountPingLast", "BoostersOn");
            sound.music = Clips("Music1", "Music2", "Music3");
            sound.pickupSounds = Clips("Pickup");
            Set(sound, "musicSlider", musicSlider);
            Set(sound, "soundSlider", soundSlider);
            return sound;
        }

        static AudioClip[] Clips(params string[] names)
        {
            var clips = new AudioClip[names.Length];
            for (int i = 0; i < names.Length; i++) clips[i] = new AudioClip { name = names[i] };
            return clips;
        }

        // ----------------------------------------------------------------- menus

        static Slider musicSlider, soundSlider;

        static void Menus(PlayerControl player)
        {
            // A screen-space canvas: its rect is the screen and its middle the screen's middle.
            var canvasObject = Ui("Canvas", null);
            canvasObject.AddComponent<Canvas>();
            canvas = canvasObject.transform;
            canvas.position = new Vector3(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f, 0f);
            ((RectTransform)canvas).sizeDelta = new Vector2(UnityEngine.Screen.width, UnityEngine.Screen.height);
            menuSystem = canvasObject.AddComponent<MenuSystem>();
            canvasObject.AddComponent<RatioScaler>();

            Hud(player);
            MainMenu();
            PauseMenu();
            RestartMenu();
            LoadingScreen();
            ContinueMenu();
            OptionsMenu();
            ShipStore();
            WorldMenu();
            PremiumShop();
            PrizeMachineMenu();
            RateMeScreen();
            CloudOptions();

            // The credit multiplier's timer lives beside the HUD, so that it finds the player when
            // the scene wakes.
            var multiplierTimer = Ui<RadialTimer>("MultiplierTimer", canvas);
            multiplierTimer.timer = Ui<Image>("Timer", multiplierTimer.transform).gameObject;
            multiplierTimer.speed = 5f;
            multiplierTimer.offset = new Vector3(0f, -80f, 0f);
            multiplierTimer.multiplierIcon = new GameObject[5];
            for (int i = 0; i < 5; i++)
            {
                multiplierTimer.multiplierIcon[i] = Text("x" + (i + 2), multiplierTimer.transform, "x" + (i + 2)).gameObject;
                multiplierTimer.multiplierIcon[i].SetActive(false);
            }

            var fade = Ui<Image>("ScreenFade", canvas);
            fade.gameObject.AddComponent<CanvasGroup>();
            var popup = Ui<InfoPopup>("InfoPopup", canvas);
            popup.messageText = Text("Message", popup.transform);
            popup.messageText.gameObject.SetActive(false);
            ServicesScene.AddToGameScene(gm, canvas);
        }

        static T Screen<T>(string name) where T : MenuScreen
        {
            T screen = Ui<T>(name, canvas);
            screen.gameObject.AddComponent<CanvasGroup>();
            return screen;
        }

        static Button Back(MenuScreen screen, UnityEngine.Events.UnityAction onClick)
        {
            screen.backButton = Button("BackButton", screen.transform, onClick);
            return screen.backButton;
        }

        static PadMenu hudPadMenu;
        static Button pauseButton;

        static void Hud(PlayerControl player)
        {
            var hud = Ui<HUD>("HUD", canvas);
            menuSystem.HUD = hud;
            pauseButton = Button("PauseButton", hud.transform, () => gm.PauseGame(0.3f));
            Set(pauseButton.gameObject.AddComponent<iPhoneXPosition>(), "position", new Vector2(-60f, -40f));
            hud.gameObject.AddComponent<iPhoneXScale>().scale = new Vector3(0.9f, 0.9f, 1f);
            hud.backButton = pauseButton;
            var badge = Text("NewRecord", hud.transform, "新纪录");
            hud.newRecordBadge = badge.gameObject;
            Set(badge.gameObject.AddComponent<GraphicObjectsFader>(), "images_textsToFade", new MaskableGraphic[] { badge });
            hud.newRecordBadge.SetActive(false);
            hudPadMenu = PadScene.Add(hud, PadMenu.MenuType.Game, pad, ControllerButtons.PAUSE, pauseButton);

            var slider = Slider("EnergySlider", hud.transform);
            var energySlider = slider.gameObject.AddComponent<EnergySlider>();
            energySlider.playerEnergy = player.GetComponent<PlayerEnergy>();
            energySlider.playerControler = player;
            energySlider.empty = 0.2f;
            energySlider.blinkSpeedChange = 0.25f;
            energySlider.lowEnergy = Text("LowEnergy", hud.transform, "能量不足").gameObject;
        }

        static void MainMenu()
        {
            var menu = Screen<MenuScreen>("MainMenu");
            Ui("Background", menu.transform).AddComponent<VibrationStarter>();
            var play = Button("PlayButton", menu.transform, () => { worldSelect.SelectNewWorld(); gm.OnStartGamePressed(); });
            play.gameObject.AddComponent<RatioMover>().offset4_3 = new Vector2(0f, -40f);
            var store = Button("StoreButton", menu.transform, () => gm.OnShowStorePressed());
            store.gameObject.AddComponent<ShipStoreInfo>().objectsToActivate = new[] { Text("NewBadge", store.transform, "新!").gameObject };
            var worlds = Button("WorldsButton", menu.transform, () => gm.OnShowWorldSelectionPressed());
            var options = Button("OptionsButton", menu.transform, () => gm.OnShowOptionsPressed());
            var shop = Button("ShopButton", menu.transform, () => gm.OnShowPremiumShop());
            var ranking = Button("RankingButton", menu.transform, () => gm.OnShowRankingPressed());
            var achievements = Button("AchievementsButton", menu.transform, () => gm.OnShowAchievementPressed());
            var cloud = Button("CloudButton", menu.transform, () => gm.OnShowCloudOptionsPressed());
            PadScene.Add(menu, PadMenu.MenuType.MainMenu, pad, ControllerButtons.BUTA, play, store, worlds, options, shop, ranking, achievements, cloud);
            RemoteConfigScene.AddToGameScene(canvas, menu.transform);
        }

        static void PauseMenu()
        {
            var menu = Screen<MenuScreen>("PauseMenu");
            var background = Ui<Image>("Background", menu.transform);
            var counting = menu.gameObject.AddComponent<UnpauseCounting>();
            var resume = Button("ResumeButton", menu.transform, () => { gm.ResumeGame(); counting.Pause(); });
            var exit = Button("ExitButton", menu.transform, () => gm.Exit());
            counting.numbers = new[] { Text("3", menu.transform, "3").gameObject, Text("2", menu.transform, "2").gameObject, Text("1", menu.transform, "1").gameObject };
            counting.objectsToDesactivate = new[] { resume.gameObject, exit.gameObject };
            counting.hudPadMenu = hudPadMenu;
            counting.pauseButton = pauseButton.gameObject;
            counting.background = background.gameObject;
            var pauseMenu = PadScene.Add(menu, PadMenu.MenuType.PauseMenu, pad, ControllerButtons.BUTA, resume, exit);
            var exitGuard = exit.gameObject.AddComponent<ExitButtonDeactivator>();
            exitGuard.pausePadMenu = pauseMenu;
            exitGuard.padController = pad;
        }

        static void RestartMenu()
        {
            var menu = Screen<RestartMenu>("RestartMenu");
            menu.distanceText = Text("Distance", menu.transform);
            menu.recordText = Text("Record", menu.transform);
            menu.creditsThisRaceText = Text("RaceCredits", menu.transform);
            menu.totalCreditsText = Text("TotalCredits", menu.transform);
            var restart = Button<ButtonOnceClicked>("RestartButton", menu.transform, () => { worldSelect.SelectNewWorld(); gm.OnStartGamePressed(); });
            restart.gameObject.AddComponent<ButtonOnceClickedTimeActivator>().waitTime = 1f;
            var coins = Ui<CanvasParticle>("CoinParticle", menu.transform);
            coins.duration = 1f;
            coins.speedMultiplier = 1f;
            coins.horizontalSpeedOverlifeTime = Curve(0f, 1f, 1f, 0f);
            coins.verticalSpeedOverlifeTime = Curve(0f, 1f, 1f, -1f);
            coins.gameObject.SetActive(false);
            menu.backButton = Button("MenuButton", menu.transform, () => gm.OnShowMainMenu());
            PadScene.Add(menu, PadMenu.MenuType.RestartMenu, pad, ControllerButtons.BUTA, restart, menu.backButton);
            ShopScene.AddToRestartMenu(menu);
        }

        static void LoadingScreen()
        {
            var menu = Screen<MenuScreen>("LoadingScreen");
            loadingLevelManager.loadingSlider = Slider("LoadingSlider", menu.transform);
            var spinner = menu.gameObject.AddComponent<LoadingSimulator>();
            spinner.slider = Slider("Spinner", menu.transform);
            Text("Loading", menu.transform, "加载中");
        }

        static void ContinueMenu()
        {
            var menu = Screen<MenuScreen>("ContinueAdMenu");
            var chance = menu.gameObject.AddComponent<ContinueScreenTest>();
            chance.gameManager = gm;
            chance.slider = Slider("Timer", menu.transform);
            Text("Question", menu.transform, "观看广告继续?");
            var ad = Button("AdButton", menu.transform, () => chance.AdButtonClicked());
            var close = Back(menu, () => chance.CloseButtonClicked());
            close.name = "CloseButton";
            close.gameObject.AddComponent<ButtonActivator>().waitTime = 0.5f;
            PadScene.Add(menu, PadMenu.MenuType.ContinueAdMenu, pad, ControllerButtons.BUTA, ad, close);
        }

        static void OptionsMenu()
        {
            var menu = Screen<MenuScreen>("OptionsMenu");
            var title = Ui("Title", menu.transform);
            title.AddComponent<LanguageParentManager>();
            foreach (LanguageManager.Language titleLanguage in new[] { LanguageManager.Language.EN, LanguageManager.Language.CN })
            {
                var label = Ui(titleLanguage.ToString(), title.transform);
                Set(label.AddComponent<Language>(), "language", titleLanguage);
                Text("Text", label.transform, titleLanguage == LanguageManager.Language.CN ? "设置" : "Options");
            }
            musicSlider = VolumeSlider(menu.transform, "Music", () => soundManager.Mute_UnmuteMusic());
            soundSlider = VolumeSlider(menu.transform, "Sound", () => soundManager.Mute_UnmuteSound());

            var vibrationsButton = Button("VibrationsButton", menu.transform, null);
            var vibrations = vibrationsButton.gameObject.AddComponent<GUIButtonPressedOptions>();
            vibrations.buttonName = "Vibrations";
            vibrations.normalState = new List<GameObject> { Text("On", vibrations.transform, "震动: 开").gameObject };
            vibrations.turnOffState = new List<GameObject> { Text("Off", vibrations.transform, "震动: 关").gameObject };
            vibrations.pressedStateAfterNormal = new List<GameObject> { Ui("Pressed", vibrations.transform) };
            vibrations.pressedStateAfterOff = new List<GameObject> { Ui("PressedOff", vibrations.transform) };

            // The steering row: its two choices, and the steering setting as a toggle, which pad
            // detection turns back to touch.
            var steering = Ui("Steering", menu.transform);
            var steeringToggle = steering.AddComponent<GUIButtonPressedOptions>();
            steeringToggle.buttonName = "Steering";
            steeringToggle.normalState = new List<GameObject>();
            steeringToggle.turnOffState = new List<GameObject>();
            steeringToggle.pressedStateAfterNormal = new List<GameObject>();
            steeringToggle.pressedStateAfterOff = new List<GameObject>();
            SteeringButton(steering.transform, "TouchSteering", "触摸", PlayerInput.TOUCH_INPUT, true);
            SteeringButton(steering.transform, "TiltSteering", "倾斜", PlayerInput.ACCELEROMATR_INPUT, false);
            PadScene.AddDetector(canvas, pad, steering, vibrations);

            var language = menu.gameObject.AddComponent<LanguageManager>();
            language.language = Text("Language", menu.transform);
            AnalyticsScene.AddToGameScene(menu.transform);
            var back = Back(menu, () => menuSystem.GoBack(0.3f));
            var optionsPad = PadScene.Add(menu, PadMenu.MenuType.OptionsMenu, pad, ControllerButtons.BUTA,
                musicButton, soundButton, back);
            optionsPad.musicSlider = musicSlider;
            optionsPad.soundSlider = soundSlider;
            musicButton.GetComponent<PadButton>().button = PadButton.ButtonType.MusicToggle;
            soundButton.GetComponent<PadButton>().button = PadButton.ButtonType.SoundToggle;
        }

        static Button musicButton, soundButton;

        static SoundManager soundManager;

        /// <summary>A volume slider with its mute button, which shows whether the channel is on.</summary>
        static Slider VolumeSlider(Transform menu, string channel, UnityEngine.Events.UnityAction mute)
        {
            var slider = Slider(channel + "Slider", menu);
            slider.gameObject.AddComponent<SliderFillDeactivator>().turnOffValue = 0.05f;
            var visual = slider.gameObject.AddComponent<Button_SliderVisual>();
            var button = Button(channel + "Button", menu, mute);
            if (channel == "Music") musicButton = button; else soundButton = button;
            Set(visual, "objectsInActiveState", new[] { Text("On", button.transform, channel + " on").gameObject });
            Set(visual, "objectsInDeactiveState", new[] { Text("Off", button.transform, channel + " off").gameObject });
            return slider;
        }

        /// <summary>One of the steering buttons: choosing it stores its steering type.</summary>
        static Button SteeringButton(Transform menu, string name, string label, int steering, bool onByDefault)
        {
            var group = Ui(name, menu).AddComponent<OneOfButtonsGroup>();
            var button = Button("Button", group.transform, group.OnClick);
            Set(group, "valueWhenActive", steering);
            Set(group, "defaultState", Enum.Parse(typeof(OneOfButtonsGroup).GetNestedType("buttonState", System.Reflection.BindingFlags.NonPublic), onByDefault ? "on" : "off"));
            group.normalState = new List<GameObject> { Text("Chosen", group.transform, label + " ✓").gameObject };
            group.turnOffState = new List<GameObject> { Text("NotChosen", group.transform, label).gameObject };
            return button;
        }

        static void ShipStore()
        {
            var menu = Screen<ShipStoreMenu>("ShipStoreMenu");
            menu.creditsText = Text("Credits", menu.transform);
            var definitions = Go("UpgradeDefinitions", menu.transform);
            var container = definitions.AddComponent<UpgradeDefinitionContainer>();
            Set(container, "upgradeDefinitionList", new List<UpgradeDefinition>
            {
                UpgradeDefinition(UpgradeEnum.Magnet, "磁铁", "吸取附近的道具"),
                UpgradeDefinition(UpgradeEnum.Multiplier, "倍增", "硬币倍增持续更久"),
                UpgradeDefinition(UpgradeEnum.Battery, "电池", "能量消耗更慢")
            });

            var scroll = Ui("ContentScroll", menu.transform);
            var content = Ui("Content", scroll.transform);
            var builder = Ui<ShipStoreBuildier>("ShipStoreBuildier", menu.transform);
            builder.shipStoreHolder = content.GetComponent<RectTransform>();
            builder.shipDefinitionList = ships;
            builder.upgradeDefinitionContainer = container;
            builder.shipStoreItemPrefab = ShipStoreItem();
            var preview = Go("ShipPreviewCamera", menu.transform);
            var previewCamera = preview.AddComponent<ShipRenderCamera>();
            previewCamera.cameraSource = preview.AddComponent<Camera>();
            previewCamera.renderWindow = Ui("ShipPreview", menu.transform).GetComponent<RectTransform>();
            builder.upgradeStoreItemPrefab = UpgradeStoreItem(container);
            builder.upgradeStoreItemDisabledPrefab = UnityHost.Prefab(Ui("UpgradeDisabled", null));

            var rounded = scroll.AddComponent<RoundedScroll>();
            rounded.pc = pad;
            rounded.content = content;
            rounded.values16_9 = new RoundedScroll.RoundedScrollValues { xCurve = Curve(0f, -0.5f, 1f, 1.5f), yCurve = Curve(0f, 0.45f, 0.5f, 0.55f, 1f, 0.45f) };
            rounded.values4_3 = new RoundedScroll.RoundedScrollValues { xCurve = Curve(0f, -0.5f, 1f, 1.5f), yCurve = Curve(0f, 0.45f, 0.5f, 0.55f, 1f, 0.45f) };

            var area = Ui("ScrollArea", menu.transform);
            area.AddComponent<ScrollAreaManager>();
            var receiver = Ui<ScrollAreaReceiver>("Receiver", area.transform);
            receiver.xAxis = true;
            var receiverRect = receiver.GetComponent<RectTransform>();
            receiverRect.anchorMin = new Vector2(0f, 0.2f);
            receiverRect.anchorMax = new Vector2(1f, 0.8f);
            area.AddComponent<ScrollAreaInput>().ignoreList = new List<RectTransform>();

            receiver.reflectX = true;

            // The classic ship's skin, owned from the start.
            var skin = Ui<ShipSkin>("ClassicSkin", menu.transform);
            skin.itemID = "ShipSkin_Classic_Ship";
            skin.ship = ShipEnum.Classic_Ship;
            skin.ownByDefault = true;
            skin.activeByDeafult = true;
            var skinItem = skin.gameObject.AddComponent<ShipSkinMenuItem>();
            skinItem.item = skin;
            skinItem.isOwned = Text("Owned", skin.transform, "已拥有").gameObject;
            skinItem.isActive = Text("Active", skin.transform, "使用中").gameObject;

            var manager = menu.gameObject.AddComponent<ShipStoreManager>();
            // Confirming makes the centred ship (when bought) the active one and goes on to the worlds.
            manager.activeStartButton = Button("ConfirmButton", menu.transform, () =>
            {
                manager.OnShopExitConfirmed();
                GameManager.OnShowWorldSelectionPressedStatic();
            }).gameObject;
            manager.inactiveStartButton = Ui<Image>("ConfirmButtonDisabled", menu.transform).gameObject;
            var back = Back(menu, () => { manager.OnShopExit(); gm.LoadLastState(); menuSystem.GoBack(0.3f); });
            var hint = UpgradeInfo(manager);

            var storePad = menu.gameObject.AddComponent<PadMenuShipStore>();
            storePad.ssm = manager;
            storePad.padController = pad;
            storePad.hintMenu = hint;
            storePad.buttons = new GameObject[0];
            PadScene.StoreButton(manager.activeStartButton.GetComponent<Button>(), 1);
            PadScene.StoreButton(back, 2);
            PadScene.StoreButton(Button("ShopButton", menu.transform, () => gm.OnShowPremiumShop()), 3);
        }

        static MenuScreen UpgradeInfo(ShipStoreManager manager)
        {
            var screen = Screen<UpgradeInfoScreen>("UpgradeInfoScreen");
            Set(screen, "commentText", Text("Comment", screen.transform));
            Set(screen, "upgradeName", Text("Name", screen.transform));
            Set(screen, "spriteHolder", Ui<Image>("Icon", screen.transform));
            var ok = Button("OkButton", screen.transform, () => manager.OnUpgradeInfoScreenClick());
            PadScene.Add(screen, PadMenu.MenuType.UpgradeInfoMenu, pad, ControllerButtons.BUTA, ok);
            return screen;
        }

        static UpgradeDefinition UpgradeDefinition(UpgradeEnum type, string name, string comment)
        {
            var definition = new UpgradeDefinition();
            Set(definition, "type", type);
            Set(definition, "icon", Sprite(type + "_icon"));
            var names = new List<string>();
            var comments = new List<string>();
            foreach (LanguageManager.Language language in System.Enum.GetValues(typeof(LanguageManager.Language)))
            {
                names.Add(name);
                comments.Add(comment);
            }
            Set(definition, "name", names);
            Set(definition, "comment", comments);
            return definition;
        }

        static GameObject ShipStoreItem()
        {
            var item = Ui("ShipItem", null);
            var visual = item.AddComponent<ShipStoreVisual>();
            var interaction = item.AddComponent<ShipStoreInteraction>();
            visual.iconIamge = Ui<Image>("Icon", item.transform);
            visual.upgradeAnimation = Animation("UpgradeAnimation", item.transform);
            visual.nameAnimation = Animation("NameAnimation", item.transform);
            visual.priceAnimation = Animation("PriceAnimation", item.transform);
            visual.buyAnimation = Animation("BuyAnimation", item.transform);
            visual.nameText = Text("Name", visual.nameAnimation.animateStuff);
            visual.priceText = Text("Price", visual.priceAnimation.animateStuff);
            // Only the centred ship shows its upgrades and its buy button.
            visual.upgradeHolder = Ui("Upgrades", visual.upgradeAnimation.animateStuff).GetComponent<RectTransform>();
            visual.butButton = Button("BuyButton", visual.buyAnimation.animateStuff, interaction, "BuyWithCoins");
            PadScene.StoreButton(visual.butButton, 4);
            visual.buyButtonImage = visual.butButton.gameObject;
            visual.buyNormalSprite = Sprite("BuyNormal");
            visual.buyGraySprite = Sprite("BuyGray");
            visual.lockAffordable = Ui("LockAffordable", item.transform);
            visual.lockNotAffordable = Ui("LockNotAffordable", item.transform);
            interaction.button = visual.butButton.GetComponent<RectTransform>();
            return UnityHost.Prefab(item);
        }

        static ShipStoreAnimation Animation(string name, Transform parent)
        {
            var animation = Ui<ShipStoreAnimation>(name, parent);
            animation.animationSpeed = 10f;
            animation.xMoveCurve = Curve(0f, 0f, 1f, 1f);
            animation.scaleCurve = Curve(0f, 0f, 1f, 1f);
            animation.startScale = 0.5f;
            animation.endScale = 1f;
            animation.animateStuff = Ui("Content", animation.transform).GetComponent<RectTransform>();
            return animation;
        }

        static GameObject UpgradeStoreItem(UpgradeDefinitionContainer container)
        {
            var item = Ui("UpgradeItem", null);
            var visual = item.AddComponent<UpgradeStoreVisual>();
            var interaction = item.AddComponent<UpgradeStoreInteraction>();
            var bar = Ui<ProgressBar>("ProgressBar", item.transform);
            bar.maxSliceQuantity = 10;
            bar.spacing = 10f;
            bar.boughtColor = Color.green;
            bar.availableColor = Color.white;
            bar.lockedColor = Color.gray;
            bar.slicePrefab = UnityHost.Prefab(Ui<Image>("Slice", null).gameObject);
            visual.progressBar = bar;
            visual.priceText = Text("Price", item.transform);
            visual.plusImage = Ui<Image>("Plus", item.transform);
            visual.plusActiveSprite = Sprite("store_shipSkil_buyButton");
            visual.plusGraySprite = Sprite("PlusGray");
            visual.iconImage = Ui<Image>("Icon", item.transform);
            visual.nameText = Text("Name", item.transform);
            visual.upgradeDefinitionContainer = container;
            PadScene.StoreButton(Button("BuyUpgradeButton", item.transform, interaction, "BuyUpgradeWithCoins"), 5, visual.plusImage);
            PadScene.StoreButton(Button("ButtonInfo", item.transform, interaction, "InfoPopUp"), 6, visual.plusImage);
            return UnityHost.Prefab(item);
        }

        static WorldSelectManager worldSelect;

        static void WorldMenu()
        {
            var menu = Screen<WorldMenu>("WorldMenu");
            var scrollObject = Ui("Scroll", menu.transform);
            var scrollRect = scrollObject.AddComponent<ScrollRect>();
            var scrollable = scrollObject.AddComponent<ButtonScrollableAxisX>();
            scrollable.tolerateDistance = 20f;
            var holder = Ui("Holder", scrollObject.transform);
            scrollRect.content = holder.GetComponent<RectTransform>();
            var names = new[] { "CUBUS", "DESERTUM", "SPHAERA" };
            for (int world = 1; world <= 3; world++)
            {
                var item = Ui("World" + world, holder.transform);
                item.tag = "ScrollItem";
                item.transform.localPosition = new Vector3((world - 1) * 400f, 0f, 0f);
                item.AddComponent<Image>();
                Button button = item.AddComponent<Button>();
                button.onClick.AddListener(() => { scrollable.StartDrag(); scrollable.EndDrag(); });
                var interaction = item.AddComponent<WorldItemInteraction>();
                interaction.worldID = world;
                interaction.name = names[world - 1];
                interaction.distanceToWin = world == 1 ? 0 : world == 2 ? 200 : 400;
                interaction.worldNameText = Text("Name", item.transform);
                interaction.worldRecordText = Text("Record", item.transform);
                interaction.lockImageObject = Text("Lock", item.transform, "未解锁").gameObject;
                var visual = item.AddComponent<WorldItemVisual>();
                visual.notSelectedList = new List<RectTransform> { Ui("NotSelected", item.transform).GetComponent<RectTransform>() };
                visual.notBoughtList = new List<RectTransform> { Ui("NotBought", item.transform).GetComponent<RectTransform>() };
                visual.affordableList = new List<RectTransform> { Ui("Affordable", item.transform).GetComponent<RectTransform>() };
                visual.notAffordableList = new List<RectTransform> { Ui("NotAffordable", item.transform).GetComponent<RectTransform>() };
            }
            scrollObject.AddComponent<ScrollPanelButtonScript>();
            var shopScroll = scrollObject.AddComponent<ShopScroll>();
            shopScroll.snapPoint = Ui("SnapPoint", menu.transform).GetComponent<RectTransform>();
            shopScroll.zoomDistance = 400f;

            var start = Button<ButtonOnceClicked>("StartButton", menu.transform, () => { worldSelect.SelectNewWorld(); gm.OnStartGamePressed(); });
            menu.startButton = start;
            var select = worldSelect = Ui<WorldSelectManager>("WorldSelect", menu.transform);
            select.worldHolder = holder;
            select.playButtonImage = start.GetComponent<Image>();
            select.playButtonScript = start;
            select.playButtonNormalSprite = Sprite("Play");
            select.playButtonDisabledSprite = Sprite("BTN_03_bw");
            var buy = Ui<BuyButtonsVisual>("BuyButtons", menu.transform);
            buy.coinPriceText = Text("CoinPrice", buy.transform);
            buy.dollarPriceText = Text("DollarPrice", buy.transform);
            buy.distanceText = Text("Distance", buy.transform);
            buy.worldText = Text("PreviousWorld", buy.transform);
            buy.buyCoinsButton = Button("BuyCoinsButton", buy.transform, () => select.BuyWithCoins());
            buy.buyCoinsImage = buy.buyCoinsButton.GetComponent<Image>();
            buy.normalBuyCoins = Sprite("BuyCoins");
            buy.disabledBuyCoins = Sprite("BuyCoinsDisabled");
            var back = Back(menu, () => gm.OnShowMainMenu());
            // The pad menu reads the buy buttons' world, so it goes after them.
            var worldPad = PadScene.Add(Ui("Pad", menu.transform).transform, PadMenu.MenuType.WorldMenu, pad, ControllerButtons.BUTA, start, buy.buyCoinsButton, back);
            start.GetComponent<PadButton>().button = PadButton.ButtonType.WorldButton;
            // Start leads right to buying the world, and down to back, which also leads right to it.
            PadButton startPad = start.GetComponent<PadButton>(), buyPad = buy.buyCoinsButton.GetComponent<PadButton>(), backPad = back.GetComponent<PadButton>();
            worldPad.Buttons[0].PBArray = new[] { null, buyPad, backPad, null };
            worldPad.Buttons[1].PBArray = new[] { null, null, null, startPad };
            worldPad.Buttons[2].PBArray = new[] { startPad, buyPad, null, null };
        }

        static void PremiumShop()
        {
            var menu = Screen<MenuScreen>("PremiumShop");
            Back(menu, () => menuSystem.GoBack(0.3f));
            ShopScene.FillPremiumShop(menu);
        }

        static void PrizeMachineMenu()
        {
            var menu = Screen<MenuScreen>("PrizeMachineMenu");
            var machine = menu.gameObject.AddComponent<PrizeMachine>();
            machine.wonText = Text("Won", menu.transform);
            Back(menu, () => menuSystem.GoBack(0.3f));
        }

        static void RateMeScreen()
        {
            var menu = Screen<MenuScreen>("RateMe");
            Text("DistanceMeters", menu.transform);
            Text("RecordMeters", menu.transform);
            var rateMe = menu.gameObject.AddComponent<RateMe>();
            rateMe.gameManager = gm;
            // The store badge is the App Store's; it goes on this Android build.
            Ui<Image>("AppStoreBadge", menu.transform).gameObject.AddComponent<IOSGraphicsDeactivate>().m_destroyGameObject = true;
            Button("RateButton", menu.transform, () => rateMe.RateMeButtonClicked());
            Back(menu, () => rateMe.CloseButtonClicked()).name = "CloseButton";
        }

        static void CloudOptions()
        {
            var menu = Screen<MenuScreen>("CloudOptions");
            Back(menu, () => menuSystem.GoBack(0.3f));
        }
    }
}
