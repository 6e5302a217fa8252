/*
 * Decides whether a social-page reward button may be offered and handles its click. It can be
 * offered when the run distance is over 1000, the total session count is past a threshold kept in
 * PlayerPrefs, and a background request to a public website has succeeded. Clicking opens the
 * page, runs the free-gift prize machine, hides the button and pushes the threshold far out of
 * reach.
 */
using System.Net;
using System.Threading;

using UnityEngine;
using UnityEngine.UI;

public class FacebookButton : IsReadyAble {
    const string LAST_FB_BUTTON = "LastFBButton";
    const int HUGE_NUMBER = 99999999;

    [SerializeField]
    int minSessionBetweenShow;
    [SerializeField]
    int rewardCoins;

    MyParticles myParticles;
    RewardInfo rewardInfo;
    Button button;
    bool isReady;
    bool workerRunning;
    bool isConnectedToInternet;

    RestartMenu restartMenu;

    int nextMinTotalSessionTimesToShow { 
        // Without a stored value the threshold is 20, so the button can first appear once the
        // session count reaches 21.
        get { return PlayerPrefs.GetInt(LAST_FB_BUTTON, 20); }
        set { PlayerPrefs.SetInt(LAST_FB_BUTTON, value); } }

    void Awake()
    {
        button = GetComponentInChildren<Button>();

        myParticles = FindObjectOfType<MyParticles>();
        rewardInfo = FindObjectOfType<RewardInfo>();
        restartMenu = FindObjectOfType<RestartMenu>();
    }

    void OnEnable()
    {
        // For example, with TotalSessionTimes 30 and minSessionBetweenShow 5, the threshold
        // becomes 35, so the button can return only when the count passes 35.
        if(isReady)
            nextMinTotalSessionTimesToShow = GameManager.TotalSessionTimes + minSessionBetweenShow;
    }

    public void ButtonClick()
    {
        Application.OpenURL("http://www.facebook.com/examplegamestudio");
        reward();
        gameObject.SetActive(false);
        nextMinTotalSessionTimesToShow += HUGE_NUMBER;
    }

    void reward()
    {
        FreeGiftButton.Instance.GivePrize(rewardCoins);
    }

    void networkReachabilityWorker()
    {
        WebClient client = null;
        System.IO.Stream stream = null;

        try
        {
            client = new WebClient();
            stream = client.OpenRead("http://www.google.com");
            isConnectedToInternet = true;
        }
        catch (WebException e)
        {
            Debug.LogError(e.Message);
            isConnectedToInternet = false;
        }
        finally
        {
            if (client != null)
                client.Dispose();
            if (stream != null)
                stream.Dispose();
            workerRunning = false;
        }
    }

    public void determineNetworkReachability()
    {
        // The flag prevents overlapping checks; the worker clears it in its finally block.
        if (workerRunning)
            return;

        workerRunning = true;
        Thread thread = new Thread(networkReachabilityWorker);
        thread.Start();
    }
    
    public override bool IsReady()
    {
        determineNetworkReachability();
        // The connection flag holds the result of an earlier check, because the thread just
        // started may not have finished. It stays false until a check succeeds.
        isReady = GameManager.CurrentDistance > 1000
            && GameManager.TotalSessionTimes > nextMinTotalSessionTimesToShow
            && isConnectedToInternet;
        return isReady;
    }

    public override bool CouldBeShow()
    {
        determineNetworkReachability();
        isReady = GameManager.CurrentDistance > 1000
            && GameManager.TotalSessionTimes > nextMinTotalSessionTimesToShow
            && isConnectedToInternet;
        return isReady;
    }
}
