/*
 * Runs the game's state machine: menus, loading, playing, paused and dead, plus a NoAds state that
 * certain screens use so the in-game pause checks stay off. Every change of state is broadcast
 * through static events, and other systems reach shared objects through static accessors. Awake
 * publishes the single instance, runs one-time pref migrations and loads world and ship data.
 * Start caches scene objects and menu screens, then enters the menu state. A run goes from
 * OnStartGamePressed through level precaching and StartGame's fade into OnEnterStateGame, and
 * GameOver banks credits, records and achievements before the death screen. Platform ad calls
 * throughout are gated on the GAMETYPE and PHONE prefs that Awake writes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms.GameCenter;
using System.Collections.Generic;

/// <summary>
/// All static members read the field set in Awake, so calling them before Awake has run throws a
/// NullReferenceException.
/// </summary>
public class GameManager : MonoBehaviour
{
    // GameManager has a few tasks;
    // Handle switching in between game states
    // Keep track of important game events, distance, score, player, gameover etc
    public enum GameState
    {
        /// <summary>
        /// Init is set while the level assets load. NoAds is set by the store, rate-me and continue
        /// screens so that Update, which pauses only in Playing, cannot pause behind them.
        /// </summary>
        InMenus, Playing, Paused, Dead, Init,NoAds
    }

    public string websiteName;
    /// <summary>
    /// Awake copies this value into the static DEBUG_MODE.
    /// </summary>
    public bool debugMode = true;       // true of debug mode, false for release
    public static bool DEBUG_MODE;
    [Header("Mobile Options")]
    [Tooltip("Disable the fullscreen blur under the main menu when running on mobile devices")]
    public bool disableMenuBlurOnMobile;
    [Tooltip("Disable the fullscreen motion-blur effect when running on mobile devices")]
    public bool disableMotionBlurOnMobile = true;
    /// <summary>
    /// Each event starts as an empty delegate, so it can be raised without a null check even when
    /// nothing has subscribed.
    /// </summary>
    public static System.Action<GameState> OnGameStateChanged = delegate { };    // Allows other gameobjects to register to this event
    public static System.Action OnEscapePressed = delegate { };
    public static System.Action OnCrash = delegate { };
    public static System.Action OnGameStarted = delegate { };
    public static System.Action OnResultScreenWillShow = delegate { };
    public SoundManager soundManag;
    private GameState __state;
    /// <summary>
    /// Every assignment raises OnGameStateChanged, even when the new value equals the old one.
    /// Restoring lastState also raises it.
    /// </summary>
    private GameState state
    {
        get { return __state; }
        set  {
            __state = value;
            OnGameStateChanged(value);
        }
    }
    /// <summary>
    /// Most transitions write the current state here before changing it. LoadLastState copies it
    /// back.
    /// </summary>
    private GameState lastState;          // So we can go back to it

    private PlayerControl player;
    private CameraMover mainCamera;
    private LevelManager levelManager;
    private WorldsInfo worldsInfo;
    private ShipsInfo shipsInfo;
    private PlayerEnergy playerEnergy;
    
    // Menus
    private MenuSystem menuSystem;
    private MenuScreen mainMenu;
    private MenuScreen pauseMenu;
    private MenuScreen restartMenu;
    private MenuScreen optionsMenu;
    private MenuScreen rateMe;
    private MenuScreen prizeMachineMenu;
    private MenuScreen loadingScreen;
    private MenuScreen premiumShop;
    private MenuScreen shipStoreMenu;
    private MenuScreen worldMenu;
    private MenuScreen continueChanceScreen;
    private MenuScreen cloudOptions;

    private InfoPopup infoPopup;
    private CanvasGroup screenFade;
    private WorldSelectManager worldSelectManager;
    private ShipStoreManager shipStoreManager;

    private float currentDistance;
    
    private UnpauseCounting unPause;

	 //===============新增的================
	
	  GooglePlayRankingManager googlePlayRankingManager;
      public PadController padC;
	//======================================

    private float targetDistance;
    /// <summary>
    /// Makes the new-record message fire at most once per run. OnEnterStateGame presets it to true
    /// when the world has no record yet.
    /// </summary>
    private bool brokenRecord = false;
    /// <summary>
    /// Cleared while the resume countdown runs, so Update ignores Escape until GoBackToPlaying sets
    /// it again.
    /// </summary>
    private bool backable = true;
    /// <summary>
    /// Exit sets this and each new run clears it. While it is set, ResumeGame leaves the music
    /// paused.
    /// </summary>
    private bool startedExit = false;     // Whether the player has just returned to the menu by crashing

    /// <summary>
    /// Holds the credits collected in the current run. OnEnterStateGame resets it, AwardCredits
    /// adds to it, and GameOver adds it to TotalCredits.
    /// </summary>
    private AntiHackInt _creditsThisRace = new AntiHackInt();
    private float currentDeltaTime;
    private static GameManager instance;
    private bool isDark = false;
    /// <summary>
    /// Persisted under "__TotalCredits". The Versioning migration writes it during Awake, and
    /// LoadPrefs reads it back in Start.
    /// </summary>
    private static AntiHackInt totalCredits = new AntiHackInt("__TotalCredits");
    private PickupMagnet magnet;
    private int creditsThisRace
    {
        get { return _creditsThisRace.p_value; }
        set { _creditsThisRace.p_value = value; }
    }
    public static PlayerControl Player
    {
        get { return instance.player; }
    }
      public static PadController PadC
    {
        get { return instance.padC; }
    }
    public static CameraMover CameraMover
    {
        get { return instance.mainCamera; }
    }

    public static float CurrentDistance
    {
        get { return instance.currentDistance; }
        set { instance.currentDistance = value; }
    }

    /// <summary>
    /// Fixed layout size, paired with ReferenceDPI below.
    /// </summary>
    public static Vector2 ReferenceResoultion
    {
        get { return new Vector2(1095, 616); }      // Reference DPI is 96
    }

    public static float ReferenceDPI
    {
        get { return 96.0f; }
    }


    public static LevelManager LevelManager
    {
        get { return instance.levelManager; }
    }

    public static MenuSystem MenuSystem
    {
        get { return instance.menuSystem; }
    }

    public static WorldsInfo WorldsInfo
    {
        get{
            return instance.worldsInfo;
        }

        set
        {
            instance.worldsInfo = value;
        }
    }

    public static ShipsInfo ShipsInfo
    {
        get
        {
            return instance.shipsInfo;
        }

        set
        {
            instance.shipsInfo = value;
        }
    }

    public static GameState CurrentState
    {
        get { return instance.state; }
    }

    /// <summary>
    /// Reads and writes the record of the selected world. The setter truncates toward zero (1234.9
    /// becomes 1234) and does not persist, so callers must call SaveWorldsInfo afterwards.
    /// </summary>
    public static float RecordDistanceActualWorld
    {
        get { return WorldsInfo.GetWorldItemInfo(SelectedWorldID).record; }
        set { WorldsInfo.GetWorldItemInfo(SelectedWorldID).record = (int)value; }
    }

    /// <summary>
    /// Every write is saved to prefs at once.
    /// </summary>
    public static int TotalCredits        // Easier to keep it all in one place to avoid mistakes
    {
        get { return totalCredits.p_value; }
        set
        {
            totalCredits.p_value = value;
            totalCredits.SaveToPrefs();
        }
    }

    /// <summary>
    /// Returns 1 when the key is missing. World IDs start at 1, matching GetWorldItemInfo(1) and
    /// the worldID - 1 leaderboard mapping.
    /// </summary>
    public static int SelectedWorldID
    {
        get { return PlayerPrefs.GetInt("SelectedWorld", 1); }
        set { PlayerPrefs.SetInt("SelectedWorld", value); }
    }

    /// <summary>
    /// Stored as a float of 0 or 1. Any positive stored value reads as enabled, and a missing key
    /// reads as disabled.
    /// </summary>
    public static bool VibrationsEnabled
    {
        get { return PlayerPrefs.GetFloat("Vibrations", 0) > 0 ? true : false;  }
        set { float isActive = 0; if (value) isActive = 1; PlayerPrefs.SetFloat("Vibrations", isActive);  }
    }

    public static int CreditsThisRace
    {
        get{ return instance.creditsThisRace; }
    }

    /// <summary>
    /// Incremented once each time a run actually starts in OnEnterStateGame.
    /// </summary>
    public static int TotalSessionTimes
    {
        get { return PlayerPrefs.GetInt("TotalSessionTimes", 0); }
        set { PlayerPrefs.SetInt("TotalSessionTimes", value); }
    }
    private bool zmienione;
    public GameObject moreGameBtn;
    /// <summary>
    /// The order of steps matters. The instance must be set before the record recovery, because
    /// that block reads the static WorldsInfo through it. The managers must be found before
    /// LoadWorldsInfo and LoadShipsInfo, which fall back to them. Versioning must run before
    /// loading so the converted data is what gets read.
    /// </summary>
    void Awake()
    {
        Debug.Log ("====>GameManager.Awake");
        //===============分包需要的================
        PlayerPrefs.SetString("GAMETYPE","AD");
        PlayerPrefs.SetString("PHONE","OPPO");
        if (PlayerPrefs.GetString("GAMETYPE")=="AD") {
            // Calls a static Java method through Unity's Android bridge to request a banner.
            AndroidJavaClass aj = new AndroidJavaClass("edu.Ka");
            aj.CallStatic("showKds","banner",1);
        }

        if (PlayerPrefs.GetString("PHONE")=="OPPO") {
            Debug.Log("====>更多精彩按钮创建");
            // Builds an extra main-menu button at runtime. GameObject.Find returns null if the
            // Canvas/MainMenu/Background path is missing, and reading .transform then throws.
            moreGameBtn = new GameObject("moreGameBtn",typeof(UnityEngine.UI.Button), typeof(Image));
            moreGameBtn.transform.parent = GameObject.Find("Canvas/MainMenu/Background").transform;
            GameObject text = new GameObject("text1",typeof(UnityEngine.UI.Text));
            text.transform.parent = moreGameBtn.transform;
            // Anchors at 0 and 1 with a zero size and offset make the label fill the whole button.
            text.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0);
            text.GetComponent<RectTransform>().anchorMax = new Vector2(1, 1);
            text.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            text.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);
            text.GetComponent<Text>().text =  "更多精彩";
            text.GetComponent<Text>().color = Color.white;
            text.GetComponent<Text>().fontSize = 50;     
            text.GetComponent<Text>().font  = Resources.GetBuiltinResource(typeof(Font), "Arial.ttf") as Font;
            text.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
            moreGameBtn.GetComponent<Image>().color = new Color(24f/255,101f/255,24f/255);

            (moreGameBtn.transform as RectTransform).anchoredPosition = new Vector2(0,-200); 
            (moreGameBtn.transform as RectTransform).sizeDelta = new Vector2(300,100); 
            moreGameBtn.GetComponent<Button>().onClick.AddListener(()=>{Debug.Log("====>更多精彩");
            // Any exception from the Java call is caught and only logged, so a missing Java class
            // does not break the click handler.
            try{
			    Debug.Log("====>MenuFps1.ShowMore===找到JumpLeisureSubject");
                AndroidJavaClass aj = new AndroidJavaClass("com.ralvelio.MotoHillBikeRacing.AddMoreGame");
                aj.CallStatic("JumpLeisureSubject");
            }catch {
			    Debug.Log("====>MenuFps1.ShowMore===没找到JumpLeisureSubject");
            }});
        }

        zmienione = false;

        //===============分包需要的================
        DEBUG_MODE = debugMode;

        instance = this;

        // Find some useful objs
        worldSelectManager = FindObjectOfType<WorldSelectManager>();
        shipStoreManager = FindObjectOfType<ShipStoreManager>();
        unPause = FindObjectOfType<UnpauseCounting>();

		//===========新增的VERSION============
        int totalRunAppTimes = PlayerPrefs.GetInt("TotalRunAppTimes");
        PlayerPrefs.SetInt("TotalRunAppTimes", totalRunAppTimes + 1);
        // Runs before Versioning. On a fresh install it sets the migration flag, so the legacy
        // conversion is skipped and LoadShipsInfo creates default ships instead.
        FirstTimesRunnApp();
		Versioning();
		//===========新增的VERSION============

        // Load persistent data
        LoadWorldsInfo();
        LoadShipsInfo();

        /* recover record bug from 2.2.0 update */

        if(PlayerPrefs.GetFloat("RecordDistance", 0) > WorldsInfo.GetWorldItemInfo(1).record && 
            PlayerPrefs.GetFloat("RecordDistance", 0) < 30000)
        {
            Debug.Log("recovered record");
            WorldsInfo.GetWorldItemInfo(1).record = (int) PlayerPrefs.GetFloat("RecordDistance", 0);
            SaveWorldsInfo();
            PlayerPrefs.DeleteKey("RecordDistance");
        }

		// Found last in Awake; Start needs it to resolve every menu screen.
		menuSystem = FindObjectOfType<MenuSystem>();
    }

	  //================新增的VERSION=========
	/*
	 * 
	 * 
	 *  'void Versioning' decrypts the shop items and loads them according to prefs,
	 *   with versioning system, it has decode the Worldinfo and ShipINFO
	 */
	void Versioning(){

		// These wrappers write to the same key names that LoadWorldsInfo and LoadShipsInfo read
		// through Prefs.Load.
		AntiHackString awInfo = new AntiHackString ("__WorldsInfo");
		AntiHackString asInfo = new AntiHackString ("__ShipsInfo");

		// Version 1.4.1
		if (!PlayerPrefs.HasKey ("__VERSION1_4_1")) {       // it is execute only once
            // Decript new data
            int tempTotalCredits = PlayerPrefs.GetInt("TotalCredits", 0);
            if (tempTotalCredits < 50000)
                totalCredits.p_value = tempTotalCredits;
            else
                totalCredits.p_value = 0;

            totalCredits.SaveToPrefs();

            if (PlayerPrefs.HasKey("WorldsInfo"))
            {
                awInfo.p_value = PlayerPrefs.GetString("WorldsInfo");
                awInfo.SaveToPrefs();
                // Reloads right after saving, so the record clamp below works on the converted
                // data rather than on defaults.
                LoadWorldsInfo();
               
                foreach (WorldItemInfo worldInfo in worldsInfo.worldItemInfoList){

                    worldInfo.record = (worldInfo.record <= 30000) ? worldInfo.record : 0;
                }
                SaveWorldsInfo();
            }
            if (PlayerPrefs.HasKey("ShipsInfo"))
            {
                asInfo.p_value = PlayerPrefs.GetString("ShipsInfo");
                asInfo.SaveToPrefs();
            }
            else
            {
                // Covers installs that have no legacy ship data; default ships are created and
                // saved at once.
                shipsInfo = new ShipsInfo(true);        // Needed in case of the NEW USER but not NEW MIGRATED USER
                SaveShipsInfo();
            }
       }

       // Written outside the if, so the flag is set after the first Awake whichever branch ran.
       PlayerPrefs.SetInt ("__VERSION1_4_1", 1);
	}

    void FirstTimesRunnApp()
    {
        if (PlayerPrefs.GetInt("TotalRunAppTimes") == 1)
        {
            PlayerPrefs.SetInt("__VERSION1_4_1", 1);
        }
    }

    /// <summary>
    /// Saves world and ship data whenever the component is disabled or destroyed, which includes
    /// scene unload and quitting.
    /// </summary>
    void OnDisable()
    {
        SaveWorldsInfo();
        SaveShipsInfo();
    }

    /// <summary>
    /// Runs in Start, after Awake's migration may have rewritten "__TotalCredits", so the in-memory
    /// credits match the saved value.
    /// </summary>
    void LoadPrefs()
    {
		/*
		* totalCredits and other things has to be loaded too. If they are
 		>not used with AntiHackIn or whatever, they can simply loaded from playerprefas
    	*/
        totalCredits.LoadFromPrefs();
    }

    /// <summary>
    /// Runs after every Awake, so menuSystem and the loaded data are ready.
    /// GameObject.Find("ScreenFade") and FindObjectOfType&lt;DebugMode&gt;() must both succeed, or
    /// the calls on their results throw.
    /// </summary>
    void Start()
    {
        player = FindObjectOfType<PlayerControl>();
        mainCamera = FindObjectOfType<CameraMover>();
        levelManager = FindObjectOfType<LevelManager>();
        playerEnergy = FindObjectOfType<PlayerEnergy>();

        mainMenu = menuSystem.GetScreen("MainMenu");
        pauseMenu = menuSystem.GetScreen("PauseMenu");
        restartMenu = menuSystem.GetScreen("RestartMenu");
        cloudOptions = menuSystem.GetScreen("CloudOptions");
        loadingScreen = menuSystem.GetScreen("LoadingScreen");
        premiumShop = menuSystem.GetScreen("PremiumShop");
        prizeMachineMenu = menuSystem.GetScreen("PrizeMachineMenu");
        rateMe = menuSystem.GetScreen("RateMe");
        optionsMenu = menuSystem.GetScreen("OptionsMenu");
        shipStoreMenu= menuSystem.GetScreen("ShipStoreMenu");
        worldMenu= menuSystem.GetScreen("WorldMenu");
        continueChanceScreen = menuSystem.GetScreen("ContinueAdMenu");

        screenFade = GameObject.Find("ScreenFade").GetComponent<CanvasGroup>();
        infoPopup = FindObjectOfType<InfoPopup>();
        magnet = player.GetComponentInChildren<PickupMagnet>();

		googlePlayRankingManager = GetComponent<GooglePlayRankingManager>();

        // The screen starts fully covered; OnEnterStateMenus then fades it out over 0.5 seconds.
        screenFade.alpha = 1.0f;
        // Make sure no two Shop Items have the same ID
        CheckShopItemIDs();

        InitFullscreenEffects();
		
		/*
		 * This method is calle before, but loadShips and load Worlds made the rest
		 */
       	OnEnterStateMenus();

        // Load from memory
        LoadPrefs();

        // Debug options
        if (FindObjectOfType<DebugMode>().IWantToBeRich)
        {
            TotalCredits = 100000;
        }
    }

    /// <summary>
    /// Checks each ID against the IDs already seen. An error is logged for each repeat and checking
    /// goes on, so three items sharing one ID log two errors.
    /// </summary>
    private void CheckShopItemIDs()
    {
        ShopItem[] shopItems = FindObjectsOfType<ShopItem>();
        List<string> itemIDs = new List<string>();

        foreach (var item in shopItems)
        {
            if (itemIDs.Contains(item.itemID))
            {
                Debug.LogError("Two Shop Items Have the ID " + item.itemID + ". Please make sure all items have a unique ID string");
            }

            itemIDs.Add(item.itemID);
        }
    }

    private void InitFullscreenEffects()
    {
        
    }

    /// <summary>
    /// Prefs.Load gives null when nothing is saved under the key. The fallback is sized by
    /// WorldSelectManager's world count.
    /// </summary>
    private void LoadWorldsInfo()
    {
        WorldsInfo info = Prefs.Load<WorldsInfo>("__WorldsInfo");

        if (info == null)   // There is no saved data for this object yet
        {
            info = new WorldsInfo(worldSelectManager.GetWorldQuantity());
        }

        worldsInfo = info;
    }

    /// <summary>
    /// shipsInfo is assigned before AddNewShips runs, whether it was loaded or newly built.
    /// </summary>
    private void LoadShipsInfo()
    {
        ShipsInfo info = Prefs.Load<ShipsInfo>("__ShipsInfo");

        if (info == null)
        {
            info = new ShipsInfo(true);
        }

        shipsInfo = info;

        // More ships may have been added after release so we just update the list to account for those ships
        shipStoreManager.AddNewShips();

    }

    /// <summary>
    /// Goes through the static accessor, so it saves whatever object instance.worldsInfo holds at
    /// the time of the call.
    /// </summary>
    public static void SaveWorldsInfo()
    {
        Prefs.Save<WorldsInfo>("__WorldsInfo", WorldsInfo);
    }

    public static void SaveShipsInfo()
    {
        Prefs.Save<ShipsInfo>("__ShipsInfo", ShipsInfo);
    }

    /// <summary>
    /// Besides the main-menu transition, this doubles as the post-run reset. Deactivating the
    /// player here is what lets the next OnEnterStateGame pass its guard.
    /// </summary>
    private void OnEnterStateMenus()
    {
        // Shows Main Menu
        menuSystem.ShowScreen(mainMenu, 0.5f);

        player.gameObject.SetActive(false);
        levelManager.Reset();
        PowerupManager.ResetAll();              // Destroy any powerup persisting objects

        // Captured before the state setter raises OnGameStateChanged, so listeners can already
        // read the previous state here.
        lastState = state;                      // We keep track of where we came from
        state = GameState.InMenus;            // Mark it as in menus
        
        // Audio changes
        SoundManager.PauseMusic(0.5f);
        

        // Does nothing if the fader is already inactive.
        ScreenFaderFadeOut(0.5f);
    }

    /// <summary>
    /// Deactivating the player in the menu or death path is what allows a new run to start. While
    /// the player is active, repeated calls do nothing.
    /// </summary>
    void OnEnterStateGame()
    {
        if (!player.gameObject.activeInHierarchy)    // Don't activate if already started/play clicked multiple times
        {
            // Must come before the magnet setup below, which reads the multiplier from this
            // adapter.
            PowerupManager.SetAdapter(ShipsInfo.GetAdapterFromActiveShip());        // Setup powerup configuration for this ship
            
            menuSystem.HUD.Show();
            player.gameObject.SetActive(true);
            // This is needed and is disabled otherwise in PickupMagnet on Start(), as if not, it is instantiated
            if (ShipsInfo.GetActiveShipItemInfo().HasUpgrade(UpgradeEnum.Magnet))
            {
                magnet.gameObject.SetActive(true);
                magnet.setScale(PowerupManager.GetMultiplier(UpgradeEnum.Magnet));
            }
            else
            {
                magnet.gameObject.SetActive(false);
            }
            
            // Reset runs after the magnet has been switched, so the player starts with its final
            // child configuration.
            player.Reset();

            // Increment the amount of time we played the game
            TotalSessionTimes++;
            
            creditsThisRace = 0;

            setPlayerShip();

            // Copies the selected world's record. A record of 0 means the world has not been
            // played, so the record message is suppressed.
            targetDistance = WorldsInfo.GetWorldItemInfo(SelectedWorldID).record;
            brokenRecord = false;
            if (targetDistance == 0) brokenRecord = true;           // No record on this world, as first time, skip message
            levelManager.StartGame();

            lastState = state;
            // Switching to Playing turns on Update's record and pause checks and allows GameOver
            // and PauseGame to act.
            state = GameState.Playing;
            
            ScreenFaderFadeOut(0.4f);

            startedExit = false;
        }
    }

    // Due to some commonly accepted structures and practices, there is no good way to destroy and create 
    //  the kart model without having the player control some references. Therefore a method is needed
    //  to make a custom shipmodel for the player by the Game manager, who has access to all classes.
    void setPlayerShip()
    {
        // Asks the store manager for the model of the active ship and hands it to the player.
        ShipEnum activeShip = ShipsInfo.activeShip;
        GameObject model = shipStoreManager.GetShipModel(activeShip);
        player.SetShipModel(model);
    }

    /// <summary>
    /// Called by name through Invoke from GameOver and CloseInRateMe, so renaming it breaks those
    /// calls without any compile error.
    /// </summary>
    void OnEnterStateDeath()
    {
        player.gameObject.SetActive(false);
        menuSystem.ShowScreen(restartMenu, 0.5f);
        // Audio changes
        SoundManager.PauseMusic(0.5f);
    }
    /// <summary>
    /// Closes all screens, fades to black over 0.8 seconds, and enters the menu state once the
    /// screen is fully covered. That step then fades the screen back in.
    /// </summary>
    public void OnShowMainMenu()
    {
        //===================分包需要的================
        if (PlayerPrefs.GetString("GAMETYPE")=="AD") {
            string adType = "native";
            if (PlayerPrefs.GetString("PHONE")=="OPPO") {
                adType = "native";
            }else if (PlayerPrefs.GetString("PHONE")=="VIVO") {
                adType = "interstitial";
                AndroidJavaClass ajVivo = new AndroidJavaClass("com.valteria.cskzj.vivo.a");
                // The Java call's result picks the icon: 0 gives one argument and any other value
                // gives the other.
                int adSwitch = ajVivo.CallStatic<int>("b");
                if (adSwitch==0) {
                    AndroidJavaClass ajv = new AndroidJavaClass("edu.vivo.Comm");
                    ajv.CallStatic("showIcon",16,1100,350);
                }else{
                    AndroidJavaClass ajv = new AndroidJavaClass("edu.vivo.Comm");
                    ajv.CallStatic("showIcon",17,1100,350);                    
                }
            }

            AndroidJavaClass aj = new AndroidJavaClass("edu.Ka");
            aj.CallStatic("showKds","banner",1);
            aj.CallStatic("showKds",adType,14);

             
        }
        //===================分包需要的================
        menuSystem.ExitAll(0.5f);       // Exit everything just in case

        // The callback runs only when the fade tween completes.
        ScreenFaderFadeIn(0.8f,
            delegate () {
                OnEnterStateMenus();
            });         
    }

    /// <summary>
    /// Raises OnGameStarted and sets Init before precaching. The Init state keeps Update's
    /// Playing-only checks off while loading.
    /// </summary>
    public void OnStartGamePressed()
    {
        //===================分包需要的================
        if (PlayerPrefs.GetString("GAMETYPE")=="AD") {
            if (PlayerPrefs.GetString("PHONE")=="VIVO") {
            AndroidJavaClass ajv = new AndroidJavaClass("edu.vivo.Comm");
            ajv.CallStatic("closeIcon");
        }
        AndroidJavaClass aj = new AndroidJavaClass("edu.Ka");
        aj.CallStatic("closeBanner");
        }
        //===================分包需要的================

        OnGameStarted();
        state = GameState.Init;
        DoLoadAssets();
    }

    public void OnShowPremiumShop()
    {
        //===================分包需要的================
        if (PlayerPrefs.GetString("GAMETYPE")=="AD") {
        string adType = "native";
        if (PlayerPrefs.GetString("PHONE")=="OPPO") {
            adType = "native";
        }else if (PlayerPrefs.GetString("PHONE")=="VIVO") {
            adType = "interstitial";
        }
        AndroidJavaClass aj = new AndroidJavaClass("edu.Ka");
        aj.CallStatic("showKds",adType,15);
        }
        //===================分包需要的================
        menuSystem.ShowScreen(premiumShop, 0.5f);
    }

    public void DoLoadAssets()
    {
        // Passes this manager to the level manager, which starts loading the level.
        levelManager.PrecacheLevel(this);       // Starts the load
    }

    public void ShowLoadingScreen()
    {
        menuSystem.ShowScreen(loadingScreen, 0.5f);
    }

    /// <summary>
    /// Time scale is set back to 1 because the pause and resume paths can leave it at 0. With
    /// exitMenu false, any open screens stay as they are.
    /// </summary>
    public void StartGame(bool exitMenu)
    {
        SoundManager.ResetPickupAudioPitch();
        Time.timeScale = 1.0f;                  // Return to normal
        if(exitMenu)
             menuSystem.ExitAll(0.5f);

        // OnEnterStateGame runs once the fade has reached full cover.
        ScreenFaderFadeIn(0.4f,
            delegate ()
            {
                OnEnterStateGame();
            });         // Fades the screen out and in, and creates the UI and stuff when it is fully black


        
    }
    /// <summary>
    /// The Java switch value decides what is closed first. A result of 0 closes the banner, and
    /// also the icon on the second PHONE branch. A result of 4 closes only the banner, and any
    /// other value closes nothing. The new banner and ad are then requested.
    /// </summary>
    public void OnShowStorePressed(){
        // =====分包需要的=====
        if (PlayerPrefs.GetString("GAMETYPE")=="AD") {
            int adSwitch = 0;
            string adType = "native";
            Debug.Log("====>num1:" + adSwitch);
            if (PlayerPrefs.GetString("PHONE")=="OPPO") {
                adType = "native";
                AndroidJavaClass aj = new AndroidJavaClass("com.valteria.cskzj.nearme.gamecenter.a");
                adSwitch = aj.CallStatic<int>("b");
            }else if (PlayerPrefs.GetString("PHONE")=="VIVO") {
                adType = "interstitial";
                AndroidJavaClass aj = new AndroidJavaClass("com.valteria.cskzj.vivo.a");
                adSwitch = aj.CallStatic<int>("b");
            }
            Debug.Log("====>num2:" + adSwitch);
            if (adSwitch == 0) {
            AndroidJavaClass aj = new AndroidJavaClass("edu.Ka");
            aj.CallStatic("closeBanner");
            if (PlayerPrefs.GetString("PHONE")=="VIVO"){
            AndroidJavaClass ajv = new AndroidJavaClass("edu.vivo.Comm");
            ajv.CallStatic("closeIcon");
            }            
            }
            if (adSwitch == 4) {                
            AndroidJavaClass aj = new AndroidJavaClass("edu.Ka");
            aj.CallStatic("closeBanner");
            }

            AndroidJavaClass aj1 = new AndroidJavaClass("edu.Ka");
            aj1.CallStatic("showKds","banner",4);
            aj1.CallStatic("showKds",adType,3);
        }
        // =====分包需要的=====

		lastState = state;
		state = GameState.NoAds;
        menuSystem.ShowScreen(shipStoreMenu, 0.5f);
    }

    /// <summary>
    /// Runs the same switch-driven ad handling as the store, but leaves the game state unchanged.
    /// </summary>
    public void OnShowOptionsPressed()
    {
        // =====分包需要的=====
        if (PlayerPrefs.GetString("GAMETYPE")=="AD") {
            int adSwitch = 0;
            string adType = "native";
            Debug.Log("====>num1:" + adSwitch);
            if (PlayerPrefs.GetString("PHONE")=="OPPO") {
                adType = "native";
                AndroidJavaClass aj = new AndroidJavaClass("com.valteria.cskzj.nearme.gamecenter.a");
                adSwitch = aj.CallStatic<int>("b");
            }else if (PlayerPrefs.GetString("PHONE")=="VIVO") {
                adType = "interstitial";
                AndroidJavaClass aj = new AndroidJavaClass("com.valteria.cskzj.vivo.a");
                adSwitch = aj.CallStatic<int>("b");
            }
            Debug.Log("====>num2:" + adSwitch);
            if (adSwitch == 0) {
            AndroidJavaClass aj = new AndroidJavaClass("edu.Ka");
            aj.CallStatic("closeBanner");
            if (PlayerPrefs.GetString("PHONE")=="VIVO"){
            AndroidJavaClass ajv = new AndroidJavaClass("edu.vivo.Comm");
            ajv.CallStatic("closeIcon");
            }            
            }
            if (adSwitch == 4) {                
            AndroidJavaClass aj = new AndroidJavaClass("edu.Ka");
            aj.CallStatic("closeBanner");
            }
            AndroidJavaClass aj1 = new AndroidJavaClass("edu.Ka");
            aj1.CallStatic("showKds",adType,7);
        }
        menuSystem.ShowScreen(optionsMenu, 0.5f);
    }

    public void OnShowCloudOptionsPressed()
    {	
        menuSystem.ShowScreen(cloudOptions, 0.5f);
    }

    public void OnShowRankingPressed()
    {
        //===============新增的GooglePlayRankingManager================
        Debug.Log("====>排行榜");
        // The leaderboard UI opens only when GAMETYPE is "ORIGINAL".
        if (PlayerPrefs.GetString("GAMETYPE")=="ORIGINAL") {
		Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.ShowLeaderboards();
        }
        //===============新增的GooglePlayRankingManager================
    }

    /// <summary>
    /// Converts a 1-based world ID into a leaderboard enum value, so world 1 becomes RCLeaderboard
    /// value 0. Unlike the other ranking calls, this one is not gated on GAMETYPE.
    /// </summary>
    public void OnShowSpecificRankingPressed(int worldID)
    {
        
        //===============新增的GooglePlayRankingManager================
		Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.ShowLeaderboards((RCLeaderboard)(worldID - 1));
        //===============新增的GooglePlayRankingManager================
    }

    public void OnShowCurrentWorldRankingPressed()
    {
        // uses the GooglePlayRankingManager
        int worldID = SelectedWorldID;
        OnShowSpecificRankingPressed(worldID);
    }

    
	public void OnShowAchievementPressed()
	{
		
        //===============新增的GooglePlayRankingManager================
        //隐藏
        Debug.Log("====>成就隐藏");
        if (PlayerPrefs.GetString("GAMETYPE")=="ORIGINAL") {
        Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.ShowAchievements();
        }
        //===============新增的GooglePlayRankingManager================
    }

    /// <summary>
    /// Opens the prize screen before starting the machine.
    /// </summary>
    public void OnShowPrizeMachinePressed()
    {
        menuSystem.ShowScreen(prizeMachineMenu, 0.5f);
        PrizeMachine.Instance.StartPrizeMachine();
    }

	/// <summary>
	/// Assigning through the setter raises OnGameStateChanged for the restored state.
	/// </summary>
	public void LoadLastState(){
		state = lastState;
	}
	
	/// <summary>
	/// Only the exact screen name "ShipStoreMenu" switches to NoAds; any other string leaves the
	/// state unchanged.
	/// </summary>
	public void IfIsStore(string str){
		if(str == "ShipStoreMenu"){
			state = GameState.NoAds;
		}
	}
    /// <summary>
    /// Static entry points let code without a GameManager reference open these screens through the
    /// instance.
    /// </summary>
    public static void OnShowWorldSelectionPressedStatic()
    {
        instance.OnShowWorldSelectionPressed();
    }

    public static void OnShowPremiumShopStatic()
    {
        instance.OnShowPremiumShop();
    }

    /// <summary>
    /// Sets InMenus without updating lastState, unlike the store handler.
    /// </summary>
    public void OnShowWorldSelectionPressed()
    {
        // =====分包需要的=====
        if (PlayerPrefs.GetString("GAMETYPE")=="AD") {
            int adSwitch = 0;
            Debug.Log("====>num1:" + adSwitch);
            if (PlayerPrefs.GetString("PHONE")=="VIVO") {
                AndroidJavaClass aj = new AndroidJavaClass("com.valteria.cskzj.vivo.a");
                adSwitch = aj.CallStatic<int>("b");
            }
            if (PlayerPrefs.GetString("PHONE")=="OPPO") {
                AndroidJavaClass aj = new AndroidJavaClass("com.valteria.cskzj.nearme.gamecenter.a");
                adSwitch = aj.CallStatic<int>("b");
            }          
            Debug.Log("====>num2:" + adSwitch); 
            if (adSwitch == 0) {
            AndroidJavaClass aj = new AndroidJavaClass("edu.Ka");
            aj.CallStatic("closeBanner");
            if (PlayerPrefs.GetString("PHONE")=="VIVO"){
            AndroidJavaClass ajv = new AndroidJavaClass("edu.vivo.Comm");
            ajv.CallStatic("closeIcon");
            }            
            }
            if (adSwitch == 4) {                
            AndroidJavaClass aj = new AndroidJavaClass("edu.Ka");
            aj.CallStatic("closeBanner");
            }
            AndroidJavaClass aj1 = new AndroidJavaClass("edu.Ka");
            aj1.CallStatic("showKds","banner",11);
        }
        // =====分包需要的=====
        state = GameState.InMenus;
        menuSystem.ShowScreen(instance.worldMenu, 0.5f);
    }

    public void ClearInventory()
    {
        foreach (ShopItem shopItem in FindObjectsOfType<ShopItem>())
        {
            shopItem.RemoveFromInventory();
        }
    }

    /// <summary>
    /// Rounds the scaled amount up. For example, 3 credits with a 1.5 multiplier gives 4.5, which
    /// adds 5. A multiplier of 0 adds nothing.
    /// </summary>
    public static void AwardCredits(int credit)
    {
        instance.creditsThisRace += Mathf.CeilToInt(credit * PowerupManager.GetCreditMultiplier() );
    }

    /// <summary>
    /// OnResultScreenWillShow is raised even when GameOver then does nothing because the state is
    /// not Playing.
    /// </summary>
    public static void OnGameOver()
    {
        OnResultScreenWillShow();
        instance.GameOver();
    }

    /// <summary>
    /// Acts only in Playing. Both exit paths below leave Playing (beforeExitGame sets Dead, and the
    /// rate-me screen sets NoAds), so a second call does nothing.
    /// </summary>
    public void GameOver()
    {
        // Update records etc

        Debug.Log("====>GameOver");

        if (state == GameState.Playing)
        {
        //===============分包需要的================
        if (PlayerPrefs.GetString("GAMETYPE")=="AD") {
            string adType = "native";
            if (PlayerPrefs.GetString("PHONE")=="OPPO") {
                adType = "native";
            }else if (PlayerPrefs.GetString("PHONE")=="VIVO") {
                adType = "interstitial";                
            AndroidJavaClass ajv = new AndroidJavaClass("edu.vivo.Comm");
            ajv.CallStatic("showIcon",17,1100,350);
            }
            AndroidJavaClass aj = new AndroidJavaClass("edu.Ka");
            aj.CallStatic("showKds",adType,9);

            }
        //===============分包需要的================
            WorldItemInfo info = WorldsInfo.GetWorldItemInfo(SelectedWorldID);

            // The TotalCredits setter saves as well, so the credits are written to prefs twice
            // here.
            TotalCredits += creditsThisRace;
            totalCredits.SaveToPrefs();

            // A run must beat the record strictly. The stored value is truncated, so 2500.7
            // against a record of 2500 counts as new and is saved as 2500.
            bool isNewRecord = levelManager.TotalDistance > info.record;
            if (isNewRecord)       // If new record!
            {
                info.record = (int)levelManager.TotalDistance;
                SaveWorldsInfo();
                // The leaderboard and record achievements update only on a new record. The world,
                // distance and coin achievements below are reported after every run.
                googlePlayRankingManager.RefreshRanking(SelectedWorldID, info.record);
                GlobalRecordAchievement(info.record);
            }
            UnlockAchievementWonWorld(SelectedWorldID);
            SumDistanceAchievement();
            coinAchievements(creditsThisRace);
            // When the rate-me popup is shown, this method does not enter the death screen.
            RateMeLikeMe.Instance.TryShowRateMePopup((int)levelManager.TotalDistance, isNewRecord);
            //===================2.28修改部分==================================
            if(!RateMeLikeMe.Instance.IShowRateMe)       // == Lo movi debajo de la lvl del total, en invoco, por problemas de pantalla negra en animacion, esto es el mismo show
            {
                beforeExitGame();
                // Invoke uses scaled time, which is 1 during Playing, so the restart screen
                // appears after about one second.
                Invoke("OnEnterStateDeath", 1);     // We force the rateMe system on entering Death state without  pointers or anything
            }
            //===================2.28修改部分==================================
        }
    }
        /// <summary>
        /// Reads the stored record, which GameOver may just have raised. World 1 needs 3000, worlds
        /// 2 and 3 need 5000, and any other ID unlocks nothing.
        /// </summary>
        private void UnlockAchievementWonWorld(int worldID)
    {

        switch (worldID)
        {
            case 1:                                         // Unlock if he won what he has to win to another world
                if (WorldsInfo.GetWorldItemInfo(1).record >= 3000)
                {
				Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.AchievementUnlock(RCAchievement.achievement_cubus_master);
                }
                break;
            case 2:
                if (WorldsInfo.GetWorldItemInfo(2).record >= 5000)
                {
                    
				Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.AchievementUnlock(RCAchievement.achievement_desertum_master);
                }
                break;
            case 3:
                if (WorldsInfo.GetWorldItemInfo(3).record >= 5000)
                {
				Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.AchievementUnlock(RCAchievement.achievement_sphaera_master);
                }
                break;
        }
    }

   
        
    /// <summary>
    /// Reports the rounded distance divided by 1, 2, 5, 10 and 100. For example, 1234.6 gives
    /// increments of 1235, 617, 247, 123 and 12.
    /// </summary>
    private void SumDistanceAchievement()
    {
		Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.AchievementIncrement(RCAchievement.achievement_long_distance_racer_1, (int)(Mathf.Round( levelManager.TotalDistance )));
		Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.AchievementIncrement(RCAchievement.achievement_long_distance_racer_2, (int)(Mathf.Round(levelManager.TotalDistance / 2f)));
		Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.AchievementIncrement(RCAchievement.achievement_long_distance_racer_3, (int)(Mathf.Round(levelManager.TotalDistance / 5f)));
		Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.AchievementIncrement(RCAchievement.achievement_long_distance_racer_4, (int)(Mathf.Round(levelManager.TotalDistance/ 10f)));
		Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.AchievementIncrement(RCAchievement.achievement_long_distance_racer_5, (int)(Mathf.Round(levelManager.TotalDistance / 100f)));
    }

    /// <summary>
    /// The thresholds are checked independently, so a record of 12000 unlocks the four achievements
    /// at 1000, 2000, 3000 and 10000.
    /// </summary>
    private void GlobalRecordAchievement(int newRecord)
    {
		if (newRecord >= 1000)
		{
			Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.AchievementUnlock(RCAchievement.achievement_1k_racer);
		}

        if (newRecord >= 2000)
        {
			Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.AchievementUnlock(RCAchievement.achievement_2k_racer);
        }

		if (newRecord >= 3000)
		{
				Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.AchievementUnlock(RCAchievement.achievement_4k_racer);
		}

		if(newRecord >= 10000){
				Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.AchievementUnlock(RCAchievement.achievement_10k_racer );
				}
		if(newRecord >= 20000){
				Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.AchievementUnlock(RCAchievement.achievement_20k_racer);
				}
    }

    /// <summary>
    /// The increments read the creditsThisRace field and the unlocks read the parameter; GameOver
    /// passes that same value. For example, 35 credits gives increments of 3500, 700, 350, 35 and 7
    /// and unlocks the first two collector achievements.
    /// </summary>
    private void coinAchievements(int coinsThisRace)
    {
		Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.AchievementIncrement(RCAchievement.achievement_rich_man_1, creditsThisRace * 100);
		Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.AchievementIncrement(RCAchievement.achievement_rich_man_2, creditsThisRace * 20);
		Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.AchievementIncrement(RCAchievement.achievement_rich_man_3, creditsThisRace * 10);
		Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.AchievementIncrement(RCAchievement.achievement_rich_man_4, creditsThisRace);
		Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.AchievementIncrement(RCAchievement.achievement_rich_man_5, creditsThisRace / 5);

        if (coinsThisRace >= 20)
        {
			Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.AchievementUnlock(RCAchievement.achievement_coins_collector_1);
        }

        if (coinsThisRace >= 30)
        {
			Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.AchievementUnlock(RCAchievement.achievement_coins_collector_2);
        }

        if (coinsThisRace >= 50)
        {
			Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.AchievementUnlock(RCAchievement.achievement_coins_collector_3);
        }

        if (coinsThisRace >= 100)
        {
			Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.AchievementUnlock(RCAchievement.achievement_coins_collector_4);
        }
    }

    /// <summary>
    /// Marks the run dead and hides the HUD.
    /// </summary>
    private void beforeExitGame()
    {
        
        state = GameState.Dead;
        menuSystem.HUD.Hide();
    }
    /// <summary>
    /// Quits a paused run to the main menu. The time scale is restored because pause left it at 0.
    /// startedExit keeps ResumeGame-driven music off. GoBack closes the pause screen before
    /// OnShowMainMenu runs its fade.
    /// </summary>
    public void Exit()
    {
        startedExit = true;
        lastState = state;
        Time.timeScale = 1f;
        state = GameState.Playing;
        menuSystem.GoBack(0.3f);
        beforeExitGame();
        OnShowMainMenu();
    }
    /// <summary>
    /// Ignored outside Playing, so it has no effect during loading, the death screen or any NoAds
    /// screen.
    /// </summary>
    public void PauseGame(float value)
    {
        if (state != GameState.Playing)
        {
            return;
        }
        if (PlayerPrefs.GetString("GAMETYPE") == "AD")
        {
            string adType = "native";
            if (PlayerPrefs.GetString("PHONE") == "OPPO")
            {
                adType = "native";
            }
            else if (PlayerPrefs.GetString("PHONE") == "VIVO")
            {
                adType = "interstitial";
            }
            AndroidJavaClass aj = new AndroidJavaClass("edu.Ka");
            aj.CallStatic("showKds", adType, 8);
        }

        pause();
        menuSystem.ShowScreen(pauseMenu, value);
        
    }

    /// <summary>
    /// A time scale of 0 freezes physics and every scaled-time update and Invoke until something
    /// restores it.
    /// </summary>
    void pause()
    {
        currentDeltaTime = Time.fixedDeltaTime;
        Time.timeScale = 0;

        lastState = state;
        state =  GameState.Paused;

        SoundManager.PauseMusic(0.5f);
    }


    /// <summary>
    /// The state is set to Playing at once, but time stays frozen while the unpause countdown runs.
    /// After 1.8 seconds GoBackToPlaying restores time and closes the pause screen. Until then the
    /// pause menu is still active, so Update's Space check cannot pause the game again.
    /// </summary>
    public void ResumeGame()
    {
        if (backable)
        {
            backable = false;
        }
        lastState = state;
        unPause.Unpause();
        Time.timeScale = 0;
        state = GameState.Playing;
		
        // Audio changes
        if (!startedExit)
        {
            SoundManager.UnpauseMusic(0.5f);
        }

        Game_Invoker.InvokeDelayed(GoBackToPlaying, 1.8f);   
        
    }

    /// <summary>
    /// Re-enables Escape, resumes time and closes the pause screen almost instantly.
    /// </summary>
    void GoBackToPlaying()
    {
        if (!backable)
        {
            backable = true;
        }
        Time.timeScale = 1f;
        menuSystem.GoBack(0.03f);
    }
    void FixedUpdate()
    {
       
    }

    // Called by button after Ads showed
    
    public static void OnContinueChance()
    {
        // Opens the continue offer on the instance.
        instance.ContinueChance();
    }

    public static void ShowInfo(string msg, float duration = 2.0f, float fadeTime = 0.3f)
    {
        instance.infoPopup.ShowMessage(msg, 2.0f, 0.3f);
    }

    public static void ShowCountdown(string msg, float duration, float fadeTime)
    {
        instance.infoPopup.ShowCountdown(msg, duration, fadeTime);
    }

    /// <summary>
    /// Activates the fader, tweens its alpha from 0 to 1 over the given time, and then runs the
    /// callback.
    /// </summary>
    private void ScreenFaderFadeIn(float time, SimpleTween.Callback onCompletedCB)
    {
        screenFade.gameObject.SetActive(true);
        screenFade.alpha = 0;
        
        SimpleTween.SimpleTweener.AddTween(() => screenFade.alpha, x => screenFade.alpha = x, 1.0f, time).OnCompleted(onCompletedCB);
    }

    /// <summary>
    /// Tweens the fader back to transparent and deactivates it when done. If the fader is already
    /// inactive, nothing happens.
    /// </summary>
    private void ScreenFaderFadeOut(float time)
    {
        if (screenFade.gameObject.activeSelf)
        {
            SimpleTween.SimpleTweener.AddTween(() => screenFade.alpha, x => screenFade.alpha = x, 0.0f, time).OnCompleted(
               delegate ()
               {
                screenFade.gameObject.SetActive(false);
               });
        }
    }
   
    /// <summary>
    /// Escape handling goes in this order. The pause screen resumes the game. A screen with a back
    /// button clicks that button. With no screen open, the HUD's back button is used if it is
    /// active. Every other case raises OnEscapePressed.
    /// </summary>
    private void EscapeButtonNavigate()
    {
        if (menuSystem.CurrentScreen != null)
        {
            if (menuSystem.CurrentScreen == pauseMenu)                 // If in the Pause Menu
            {
                ResumeGame();
            }
            else
            {
                if (menuSystem.CurrentScreen.backButton != null)
                {
                    menuSystem.CurrentScreen.backButton.onClick.Invoke();
                }
                else
                {
                    OnEscapePressed();
                }

            }
        }
        else
        {
            // When outside Screen, check if the hud has a button
            if (menuSystem.HUD.gameObject.activeInHierarchy && menuSystem.HUD.backButton != null)
            {
                menuSystem.HUD.backButton.onClick.Invoke();
            }
            else
            {
                OnEscapePressed();
            }
        }
    }

    /// <summary>
    /// Mirrors the level distance into CurrentDistance every frame in every state. The record
    /// message and the Space-to-pause check run only while Playing.
    /// </summary>
    void Update()
    {

        if (Input.GetKeyDown(KeyCode.Escape) && backable)
        {
            
            EscapeButtonNavigate();
			
        }

        CurrentDistance = levelManager.TotalDistance;

        if (state == GameState.Playing)
        {
            // New record message
            if (levelManager.TotalDistance > targetDistance && !brokenRecord)
            {
                ShowInfo("新纪录!", 2.0f, 0.3f);
                menuSystem.HUD.OnNewRecord();
                brokenRecord = true;

                VibrationManager.PlayNewRecord();       // Medium-strength vibration, it is careful not playing it too often
            }

            if (Input.GetKeyDown(KeyCode.Space))
                if(!pauseMenu.isActiveAndEnabled)
                    PauseGame(0.3f);
        }
    }

    /// <summary>
    /// Hides the HUD and fades the run's sound before showing the rate-me screen.
    /// </summary>
    public void OnShowRateMeMenu()              // RateMe appears after checking if possible
    {
        menuSystem.HUD.Hide();
        SoundManager.FadeSoundOnDeath();

		state = GameState.NoAds;        // To avoid Pausing with the button PAUSE should this still be active
        menuSystem.ShowScreen(rateMe, 0.5f);
    }

    /// <summary>
    /// Keeps the previous state in lastState and shows the continue offer with the run's sound
    /// faded out.
    /// </summary>
    public void ContinueChance()
    {
        menuSystem.ShowScreen(continueChanceScreen, 0.5f);

        SoundManager.FadeSoundOnDeath();

		lastState = state;                  
		state = GameState.NoAds;            // To avoid Pausing with the button PAUSE should this still be active


    }

    /// <summary>
    /// Continues a crashed run. It moves the player back by the distance the level manager
    /// computes, sets Playing again, prepares the level, and closes the continue screen with no
    /// fade.
    /// </summary>
    public void OnFullAdShowClick()
    {
        Vector3 distanceToMoveBack = levelManager.GetDistanceToMovePlayerBack();

        player.PrepareToContinue(distanceToMoveBack);

		state = GameState.Playing;
		
        levelManager.PrepareLevelToGameContinue();
        levelManager.PrepareEmptyPlane();
        menuSystem.GoBack(0f);
    }

    /// <summary>
    /// Setting Playing before OnGameOver lets GameOver pass its state check and bank the run
    /// normally.
    /// </summary>
    public void Resignation()        // If the user doesn't want to watch an Ad to try to continue
    {
        menuSystem.ExitAll(0f);     // Exit imediately
        state = GameState.Playing;
        player.gameObject.SetActive(false);
        OnGameOver();
    }

    // Called after burgerAd is closed
    public void CloseInRateMe()                 // Called after closing the continuechance screen
    {
        // Enters the death screen by name after 0.3 seconds of scaled time.
        Invoke("OnEnterStateDeath", 0.3f);
    }


    /// <summary>
    /// Runs 0.5 seconds after CameraIsActive(false). It shows the pause menu and, while isDark is
    /// set, calls CameraIsActive(true), which takes the re-enable branch.
    /// </summary>
    private void InvokePauseGame()
    {
        menuSystem.ShowScreen(pauseMenu, 0.001f);     // Open MenuPause and fade the screen (default)
        menuSystem.HUD.gameObject.SetActive(true);
        if (isDark)
        {
            CameraIsActive(true);
        }
    }
    /// <summary>
    /// The branch depends on isDark, not on value. The first call pauses, applies value to the
    /// camera and ProFlare, and schedules InvokePauseGame. The next call applies value and clears
    /// isDark. So after returning from the background the camera goes dark, and half a second later
    /// the pause menu shows with the camera back on.
    /// </summary>
    public void CameraIsActive(bool value)
    {
        if (!isDark)
        {
            pause();
            GameObject.FindWithTag("MainCamera").GetComponent<Camera>().enabled = value;
            FindObjectOfType<ProFlare>().enabled = value;

            isDark = true;

            menuSystem.HUD.gameObject.SetActive(true);
            Game_Invoker.InvokeDelayed(this.InvokePauseGame, 0.5f);
        }
        else if (isDark)
        {
            GameObject.FindWithTag("MainCamera").GetComponent<Camera>().enabled = value;
            FindObjectOfType<ProFlare>().enabled = value;
            isDark = false;
        }
    }
    void  OnApplicationPause (bool pause){
        // Acts only when the app comes back to the foreground during a run.
        if (!pause)
        {
            if (state == GameState.Playing)
            {
                CameraIsActive(false);
            }
        }
    }

}
