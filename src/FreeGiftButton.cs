/*
 * Shows a timed free-gift button and runs the prize machine when it is clicked. Awake publishes
 * the instance so that other buttons can call GivePrize. The first OnEnable only gathers
 * references; later enables, or the first Update, run Init, which configures TimeFromReboot once
 * and resets to the timer view. Update switches to the reward view when counting finishes, and
 * OnDisable picks the next wait based on whether the gift was taken.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreeGiftButton : IsReadyAble
{
    private static FreeGiftButton instance;

    [SerializeField]
    int coinReward;
    [SerializeField]
    GameObject timerTemplate;
    [SerializeField]
    GameObject rewardTemplate;
    
    TimeFromReboot timeFromReboot;
    Button button;

    MyParticles myParticles;
    RewardInfo rewardInfo;
    bool rewarded;
    bool takenGift;

    RestartMenu restartMenu;

    bool initialized = false;
    bool firstEnable = true;

    public static FreeGiftButton Instance { get { return instance; } }

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        // On the first enable, Init is left to the first Update call.
        if (!firstEnable)
            Init();
        else
        {
            timeFromReboot = GetComponent<TimeFromReboot>();
            button = GetComponentInChildren<Button>();

            myParticles = FindObjectOfType<MyParticles>();
            rewardInfo = FindObjectOfType<RewardInfo>();
            restartMenu = FindObjectOfType<RestartMenu>();
        }

        firstEnable = false;
    }

    void Init()
    {
        if(!initialized)
        {
            // These four values are applied only once; later enables reset only the views and
            // flags.
            timeFromReboot.minTimeToCountWhenApply = Parameters.freeGiftMinApplyTime;
            timeFromReboot.maxTimeToCountWhenApply = Parameters.freeGiftMaxApplyTime;
            timeFromReboot.minTimeToCountWhenSkip = Parameters.freeGiftMinSkipTime;
            timeFromReboot.maxTimeToCountWhenSkip = Parameters.freeGiftMaxSkipTime;
            timeFromReboot.InitAfterConf();
            initialized = true;
        }
        

        rewardTemplate.SetActive(false);
        timerTemplate.SetActive(true);
        takenGift = false;

        button.enabled = false;
        rewarded = false;
    }

    void Update()
    {
        if (!initialized)
            Init();

        // The rewarded flag makes the switch happen once per cycle rather than every frame.
        if(timeFromReboot.IsCountingDone && !rewarded)
        {
            rewardTemplate.SetActive(true);
            timerTemplate.SetActive(false);
            button.enabled = true;
            rewarded = true;
        }
    }

    void OnDisable()
    {
        // If counting never finished, no new wait is chosen.
        if (rewarded)
        {
            if (takenGift)
                timeFromReboot.ChooseNewTime(true);
            else
                timeFromReboot.ChooseNewTime(false);   
        }
    }

    public void OnButtonClick()
    {
        // An ad is shown before the reward only when GAMETYPE is AD. The ad type defaults to
        // native, and the stored PHONE value can change it.
        if(PlayerPrefs.GetString("GAMETYPE") == "AD")
        {
            string adType = "native";

            if (PlayerPrefs.GetString("PHONE") == "OPPO")
            {
                //Oppo na free spinie pokazuje natywne. Na home'ie interstitial
                adType = "native";
            }

            if (PlayerPrefs.GetString("PHONE") == "VIVO")
            {
                //Vivo działa tylko interstitial
                adType = "interstitial";
            }

            AndroidJavaClass adsClass = new AndroidJavaClass("edu.Ka");
            adsClass.CallStatic("showKds", adType, 10); //10 - wartość losowana - otrzymywana dla freegiftów
        }

        reward();
    }

    void reward()
    {
        // takenGift is set first: the prize machine's screen hides this one, and OnDisable then
        // chooses the next wait from the taken-gift timing.
        takenGift = true;
        GivePrize(coinReward);
        button.enabled = false;
        gameObject.SetActive(false);
    }

    public void GivePrize(int coinReward)
    {
        RunPrizeMachine();
    }

    void RunPrizeMachine()
    {
        var gameManager = FindObjectOfType<GameManager>();
        gameManager.OnShowPrizeMachinePressed();
        // The amount is read straight after the machine is started. A positive amount is added
        // through the restart menu's coin counting.
        int wonAmount = PrizeMachine.Instance.GetLastWonAmmount();
        if (wonAmount > 0)
        {
            restartMenu.TotalCointCounting(wonAmount);
        }
    }

    public override bool IsReady()
    {
        return timeFromReboot.IsReady();
    }

    public override bool CouldBeShow()
    {
        // Always offerable; whether it is ready depends only on TimeFromReboot.
        return true;
    }
}
