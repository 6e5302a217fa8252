/*
 * Tests the shop's coin packs, restoring purchases, the free gift, a social offer and rate-me
 * through the whole game, then checks the rules of TimeFromReboot and RateMeLikeMe on components
 * built by hand. A purchase ends cancelled unless
 * AndroidInAppPurchaseManager.NextPurchasePaidForTest is set before it. The timer and rate-me read
 * their state from PlayerPrefs keys that the tests set directly. Deadlines are counted in
 * Environment.TickCount64 milliseconds since the machine started, and the wait lengths are stored
 * in milliseconds as well.
 */
using System;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameTest
{
    /// <summary>Starts a race and crashes the ship at that distance (a new record on a fresh start).</summary>
    void CrashAt(float distance)
    {
        Run("click PlayButton", "wait 3");
        // The ship is placed at z equal to ten times the distance, so 1200 becomes 12000, and is
        // then crashed there.
        GameManager.Player.transform.position = new Vector3(0f, 6f, distance * 10f);
        Run("wait 0.1");
        GameManager.Player.PlayerCrash();
        Run("wait 1.5");
    }

    static bool IsShown(string name)
    {
        // GameObject.Find returns only active objects, so this checks that a popup or button is
        // actually shown.
        return GameObject.Find(name) != null;
    }

    [Fact]
    public void ACoinPackEndsUnpaidInTheCancelPopupAndPaidInTheSuccessPopupWithItsCoins()
    {
        Start();
        GameManager.TotalCredits = 40;
        // An unpaid purchase shows the cancel popup and leaves the 40 credits as they were.
        Run("click ShopButton", "wait 1", "click LittlePackButton", "wait 0.1");
        Assert.True(IsShown("CancelPopup"));
        Assert.Equal(40, GameManager.TotalCredits);

        Run("click CancelPopup/OkButton");
        AndroidInAppPurchaseManager.NextPurchasePaidForTest = true;
        Run("click LittlePackButton", "wait 0.1");

        Assert.True(IsShown("SuccessPopup"));
        // 540 is the earlier 40 plus the 500 coins that the little pack grants.
        Assert.Equal("540", Screen("PremiumShop").transform.Find("Coins").GetComponent<Text>().text);
        // The restart confirms that the coins were saved and not only shown.
        Restart();
        Assert.Equal(540, GameManager.TotalCredits);
    }

    [Fact]
    public void RestoringPurchasesGrantsTheItemsOwned()
    {
        Start();
        AndroidInAppPurchaseManager.NextPurchasePaidForTest = true;
        // A direct purchase sets the item's PlayerPrefs flag to 1; after the flag is deleted,
        // restoring must write it back.
        UnityEngine.Object.FindObjectOfType<ProductStoreManager>().PurchaseProduct(ShopScene.CreditMultiplierItem);
        Run("wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt(ShopScene.CreditMultiplierItem));
        PlayerPrefs.DeleteKey(ShopScene.CreditMultiplierItem);

        Run("click ShopButton", "wait 1", "click RestoreButton", "wait 0.1");

        Assert.Equal(1, PlayerPrefs.GetInt(ShopScene.CreditMultiplierItem));
        Assert.True(IsShown("SuccessPopup"));
    }

    [Fact]
    public void TheFreeGiftIsReadyOnceItsWaitHasPassedAndRunsThePrizeMachine()
    {
        Start();
        Run("click PlayButton");
        WaitUntil(() => GameManager.CurrentState == GameManager.GameState.Dead);
        // The free gift's keys end in FreeGift; the wait is 30 minutes in milliseconds and the
        // deadline is 3 s from now, so the button is off after 1.5 s and on after 3 more.
        PlayerPrefs.SetFloat("TimeToWaitFreeGift", 30 * 60000f);
        PlayerPrefs.SetFloat("NextFreeGiftTimeFreeGift", Environment.TickCount64 + 3000f);
        Run("wait 1.5");
        Assert.True(IsUp("RestartMenu"));
        Button gift = GameObject.Find("FreeGiftButton").GetComponent<Button>();
        Assert.False(gift.enabled);

        Run("wait 3");
        Assert.True(gift.enabled);
        int credits = GameManager.TotalCredits;
        Run("click FreeGiftButton");

        Assert.True(IsUp("PrizeMachineMenu"));
        Assert.True(PrizeMachine.Instance.GetLastWonAmmount() > 0);
        // Taking the gift pays the prize machine's last won amount into the credits.
        Assert.Equal(credits + PrizeMachine.Instance.GetLastWonAmmount(), GameManager.TotalCredits);
        // A taken gift's next wait is 30 to 60 minutes.
        Assert.InRange(PlayerPrefs.GetFloat("TimeToWaitFreeGift"), 30 * 60000f, 60 * 60000f);
    }

    [Fact]
    public void AReadyFacebookOfferIsShownBeforeTheFreeGift()
    {
        Start();
        GameManager.TotalSessionTimes = 25;     // past the offer's 20, short of the rate-me's 30
        var facebook = Screen("RestartMenu").GetComponentInChildren<FacebookButton>(true);
        // As after a network check that reached the internet; workerRunning holds off a new one.
        Build.Set(facebook, "isConnectedToInternet", true);
        Build.Set(facebook, "workerRunning", true);
        // The crash sets a new record, and with the offer ready the restart menu shows the
        // Facebook button in place of the free gift.
        CrashAt(1200f);

        Assert.True(IsUp("RestartMenu"));
        Assert.True(IsShown("FacebookButton"));
        Assert.False(IsShown("FreeGiftButton"));
        int credits = GameManager.TotalCredits;
        Run("click FacebookButton");
        Assert.Contains("http://www.facebook.com/examplegamestudio", UnityHost.OpenedUrls);
        // Clicking opens the page and pays a prize machine win.
        Assert.Equal(credits + PrizeMachine.Instance.GetLastWonAmmount(), GameManager.TotalCredits);
    }

    [Fact]
    public void ANewRecordPastTheRateMeConditionsShowsRateMeAndClosingItTheRestartMenu()
    {
        Start();
        GameManager.TotalSessionTimes = 40;
        RateMeLikeMe.Instance.m_minimumScores = 200f;      // flying straight crashes at 230 to 300 m
        Run("click PlayButton");
        WaitUntil(() => GameManager.CurrentState == GameManager.GameState.NoAds);
        Run("wait 1.5");
        // After a new record past every condition, RateMe opens in place of the restart menu.
        Assert.True(IsUp("RateMe"));
        Assert.False(IsUp("RestartMenu"));

        Run("click CloseButton", "wait 1");
        Assert.True(IsUp("RestartMenu"));

        // The next race is no record (nor offered a continue): its game over goes straight to the
        // restart menu.
        GameManager.WorldsInfo.GetWorldItemInfo(1).record = 5000;
        Run("wait 1", "click RestartButton", "wait 1");
        WaitUntil(() => GameManager.CurrentState == GameManager.GameState.Dead);
        Run("wait 1.5");
        Assert.False(IsUp("RateMe"));
        Assert.True(IsUp("RestartMenu"));
    }

    // ----------------------------------------------------------------- rules

    void EmptyStart()
    {
        // A bare host with no game started, for components built by hand.
        UnityHost.Log = null;
        UnityHost.Start(DataFolder);
    }

    /// <summary>A timer with the free gift's bounds, its PlayerPrefs keys without a suffix.</summary>
    static TimeFromReboot Timer()
    {
        // The bounds are in minutes: 30 to 60 when the gift is taken, 5 to 10 when it is skipped;
        // here the keys are NextFreeGiftTime and TimeToWait.
        var timer = new GameObject("Timer").AddComponent<TimeFromReboot>();
        timer.minTimeToCountWhenApply = 30f;
        timer.maxTimeToCountWhenApply = 60f;
        timer.minTimeToCountWhenSkip = 5f;
        timer.maxTimeToCountWhenSkip = 10f;
        timer.InitAfterConf();
        return timer;
    }

    [Theory]
    [InlineData(true, 30.0, 60.0)]
    [InlineData(false, 5.0, 10.0)]
    public void ANewWaitIsDrawnFromTheApplyOrTheSkipRange(bool applied, double min, double max)
    {
        EmptyStart();
        TimeFromReboot timer = Timer();
        // A deadline one second past makes the timer ready before a new wait is drawn.
        PlayerPrefs.SetFloat("NextFreeGiftTime", Environment.TickCount64 - 1000f);
        Assert.True(timer.IsReady());

        timer.ChooseNewTime(applied);
        UnityHost.Step(0.1f);

        Assert.False(timer.IsCountingDone);
        // The lower bound is eased by 0.01 minute because time passes between drawing the wait and
        // reading it.
        Assert.InRange(timer.TimeToNextGift().TotalMinutes, min - 0.01, max);
        Assert.False(timer.IsReady());
    }

    [Fact]
    public void ADeadlineBeyondOneWaitIsPulledBackToWhatIsLeftOfOneWaitSinceTheMachineStarted()
    {
        EmptyStart();
        TimeFromReboot timer = Timer();
        // The wait is 600000 ms, which is 10 minutes.
        PlayerPrefs.SetFloat("TimeToWait", 600000f);
        float now = Environment.TickCount64;

        PlayerPrefs.SetFloat("NextFreeGiftTime", now + 300000f);
        // A deadline 5 minutes off is within one wait, so it is used as it stands.
        Assert.InRange(timer.TimeToNextGift().TotalMinutes, 4.9, 5.01);

        // After a restart of the machine the clock starts again, so a deadline can lie further off
        // than one wait.
        PlayerPrefs.SetFloat("NextFreeGiftTime", now + 3600000f);
        // A deadline an hour off is beyond the 10-minute wait, so the time left becomes the wait
        // minus the machine's uptime, and never less than 0; for example, 200000 ms of uptime
        // leaves 400000 ms.
        double expected = Math.Max(0.0, 600000.0 - Environment.TickCount64);
        Assert.InRange(timer.TimeToNextGift().TotalMilliseconds, expected - 1000.0, expected + 1000.0);

        PlayerPrefs.SetFloat("NextFreeGiftTime", now - 1000f);
        Assert.True(timer.IsReady());
    }

    /// <summary>
    /// Offered only with more than 30 races, a new record, a distance past m_minimumScores, fewer
    /// than 3 showings and at least a day since the last one; each row after the first breaks
    /// exactly one of these.
    /// </summary>
    [Theory]
    [InlineData(31, true, 501, 0, 2.0, true)]
    [InlineData(30, true, 501, 0, 2.0, false)]     // 30 races or fewer
    [InlineData(31, false, 501, 0, 2.0, false)]    // no new record
    [InlineData(31, true, 500, 0, 2.0, false)]     // not past the minimum distance
    [InlineData(31, true, 501, 3, 2.0, false)]     // offered three times already
    [InlineData(31, true, 501, 0, 0.5, false)]     // offered less than a day ago
    public void RateMeIsOfferedOnlyWhenEveryConditionHolds(int races, bool newRecord, int distance, int shownTimes, double daysSinceShown, bool offered)
    {
        EmptyStart();
        var rateMe = new GameObject("RateMeLikeMe").AddComponent<RateMeLikeMe>();
        rateMe.m_minimumScores = 500f;
        PlayerPrefs.SetInt("TotalSessionTimes", races);
        PlayerPrefs.SetInt("_ratedShowTimes", shownTimes);
        // The last showing is stored as UTC ticks in a string.
        PlayerPrefs.SetString("_rateMeLastTime", DateTime.UtcNow.AddDays(-daysSinceShown).Ticks.ToString());

        Assert.Equal(offered, rateMe.IsRateMeTime(distance, newRecord));
    }
}
