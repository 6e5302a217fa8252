/*
 * Wraps an ad SDK behind IAdEvents and IRewardAd components that it adds to its own GameObject in
 * Awake, and exposes readiness checks and show calls for interstitials and rewarded ads.
 * Interstitial display is throttled by two tick timestamps in PlayerPrefs: the first-launch time
 * and the last full-screen show time. Banner calls are stubs, since SupportBanner is false. On
 * each GameManager crash event it chooses between one continue chance, paid for by a rewarded ad,
 * and game over.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using JalvoVio.Internal.Ads;

public class AdAdapter : MonoBehaviour
{
    /// <summary>
    /// Both events start with an empty delegate, so they can be invoked without a null check.
    /// </summary>
    public System.Action<bool>  OnBannerVisible = delegate { };
    public System.Action        OnIntersistialClosed = delegate { };

    // banner adunit comparison to recognize banner
    [SerializeField]
    string ironSource_Android;
    [SerializeField]
    string ironSource_Ios;

    [HideInInspector]
    public bool m_showAlways = false;

    public bool BannerActive;
    bool m_isBannerShallShown = false;

    string rewardAdsId;

    IAdEvents m_adsInterface;
    IRewardAd m_rewardAds;

    // continue latch (only one chance in one run)
    bool latchInRun = false;

    PadController padController;

    public bool SupportFullScreen
    {
        get { return true; }
    }

    public bool SupportBanner
    {
        get { return false; }
    }

    void Awake()
    {
        padController = FindObjectOfType<PadController>();

        OnBannerVisible += OnBannerVisibleAction;

        // This is stored only on the first launch, so later launches keep the original time that
        // the install delay is measured from.
        if (!PlayerPrefs.HasKey("_adsFreeTime"))
        {
            PlayerPrefs.SetString("_adsFreeTime", DateTime.UtcNow.Ticks.ToString());
        }


        // ironSource
        string ironSourceId = Application.platform == RuntimePlatform.IPhonePlayer ? ironSource_Ios : ironSource_Android;
        rewardAdsId = null;

        // The components must be added before the GetComponent lookups below, which find them by
        // interface type.
        gameObject.AddComponent<SuperSonicObject>();
        gameObject.AddComponent<SuperSonicRewardAd>();

        m_adsInterface = (IAdEvents)GetComponent(typeof(IAdEvents));
        m_adsInterface.InitSdk(ironSourceId, null);

        m_rewardAds = (IRewardAd)GetComponent(typeof(IRewardAd));

        GameManager.OnCrash += OnCrash;

        // The reward ad is requested at once, while the interstitial request is deferred by one
        // second through Invoke by method name.
        InternalCascadeRequestRewardAd();

        Invoke("RequestInterstitial", 1.0f);
    }

   
    public void SetConsent(bool isConsentGiven)
    {
        m_adsInterface.SetConsent(isConsentGiven);
    }

    public void ShowBanner()
    {
        Debug.LogError("Not Supported");
    }

    public bool IsRewardAdReady()
    {
        return m_rewardAds != null && m_rewardAds.IsReady;
    }

    public void HideBanner()
    {
        Debug.LogError("Not Supported");

    }

    public void ShowRewardAds(string placement,System.Action<bool> onFinishCallback)
    {
        m_rewardAds.ShowRewardAd(placement, onFinishCallback);
    }

    public void RequestInterstitial()
    {
        if (!m_adsInterface.IsFullScreenAdLoaded())
            m_adsInterface.RequestInterstitial();
    }

    public void RequestBanner()
    {
        if (SupportBanner && !m_adsInterface.IsBannerLoaded())
            m_adsInterface.RequestBanner();
    }

    bool IsTimeAllowShowFullAds()
    {
        // A missing _adsShownTime key falls back to "0", so the elapsed span covers every tick
        // since year 1 and the between-shows check passes before the first show.
        long adFreeTime = long.Parse(PlayerPrefs.GetString("_adsFreeTime", "0"));
        long bannerAdsShownTime = long.Parse(PlayerPrefs.GetString("_adsShownTime", "0"));

        TimeSpan span_sinceStart = new TimeSpan(DateTime.UtcNow.Ticks - adFreeTime);
        TimeSpan span_bannerAds = new TimeSpan(DateTime.UtcNow.Ticks - bannerAdsShownTime);

        // For example, with a 60-second install limit, a first launch 45 seconds ago yields false;
        // both limits must be exceeded unless m_showAlways is set, which bypasses every check,
        // SupportFullScreen included.
        bool allowWithTimeFromInstall = span_sinceStart.TotalSeconds > Parameters.interstitialFromInstallTime;
        bool allowWithTimeBetweenTime = span_bannerAds.TotalSeconds > Parameters.interstitialBetweenTime;

        return (SupportFullScreen && allowWithTimeFromInstall && allowWithTimeBetweenTime) || m_showAlways;
    }

    public bool IsInterstitialReady()
    {
        return IsTimeAllowShowFullAds() && m_adsInterface != null && m_adsInterface.IsFullScreenAdLoaded();
    }


    public bool IsRewardInterstitialReady()
    {
        return m_adsInterface != null && m_adsInterface.IsFullScreenAdLoaded();
    }


    //
    // IRewardVideo methods
    //
    public void InternalCascadeRequestRewardAd()
    {
        m_rewardAds.InitializeAndRequest(rewardAdsId);
    }

    public bool InternalCascadeFullAdLoaded()
    {
        return m_adsInterface.IsFullScreenAdLoaded();
    }

    public bool ShowInterstitial()
    {
        if (IsInterstitialReady())
        {
            PlayerPrefs.SetString("_adsShownTime", DateTime.UtcNow.Ticks.ToString());
            m_adsInterface.ShowFullscreenAd();
            return true;
        }

        print("Interstitial is not ready yet.");
        return false;
    }

    /// <summary>
    /// Unlike ShowInterstitial, this skips the time limits and only needs a loaded full-screen ad,
    /// yet it still resets the between-shows timestamp.
    /// </summary>
    public bool ShowRewardInterstitial()
    {
        if (IsRewardInterstitialReady())
        {
            PlayerPrefs.SetString("_adsShownTime", DateTime.UtcNow.Ticks.ToString());
            m_adsInterface.ShowFullscreenAd();
            return true;
        }

        print("Interstitial is not ready yet.");

        return false;
    }

    public void BannerLoaded()
    {
        if (!m_isBannerShallShown)
        {
            HideBanner();
        }
        Debug.Log("xaz BannerLoaded(): " + m_isBannerShallShown);
        OnBannerVisible(m_isBannerShallShown);
    }

    void AdsClosedCallback()
    {
        OnIntersistialClosed();
        // A new interstitial is requested right after closing, so one can be loaded for the next
        // show.
        RequestInterstitial();
    }

    void OnBannerVisibleAction(bool visible)
    {
        BannerActive = visible;
    }

    // continue feature

    void OnCrash()
    {
        float currentDistance = GameManager.CurrentDistance;
        float recordDistance = GameManager.RecordDistanceActualWorld;

        bool canContinue = false;
        // A continue needs no pads left, no continue already used in this run, a ready reward ad
        // and a distance below the record.
        if ( padController.PadCount() < 1   && 
           ! latchInRun                     && 
             IsRewardAdReady()              && 
             currentDistance < recordDistance)
        {
            // Beyond 1000 any such run qualifies. Between 200 and 1000 the distance must exceed
            // 30% of the record, so with a record of 2000 a distance of 700 qualifies (700 > 600)
            // but 500 does not.
            if (currentDistance > 1000)
            {
                canContinue = true;
            } else
            {
                if (currentDistance > 200)
                {
                    // half way
                    if (currentDistance > recordDistance * 0.30f)
                    {
                        canContinue = true;
                    }
                }
            }
        }              

        if(canContinue)
        {
            latchInRun = true;
            GameManager.OnContinueChance();
        } else
        {
            // Clearing the latch on game over lets the next run get its own continue chance.
            latchInRun = false;
            GameManager.OnGameOver();
        }
    }
}
