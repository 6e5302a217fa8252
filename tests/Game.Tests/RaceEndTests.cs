/*
 * Plays races in the example game and checks how they end and what they pay. It covers crashing
 * with and without the continue offer, watching the reward ad, running out of energy, pausing and
 * going to the background, and how coins and the credit multiplier change a run's credits. Tests
 * move the ship or place pickups directly through GameManager and the pickup bank, step game time
 * with Run and WaitUntil, and then read GameManager state, the visible menus and the saved world
 * records.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class RaceEndTests : GameTest
{
    /// <summary>Starts a race and steers into the free lane between blocks (x about 20), where no pickups lie.</summary>
    void RaceInSideLane()
    {
        // The 1.5 s wait gets the race going before steering, and 0.85 s of holding right puts the
        // ship in the side lane the assertion checks.
        Run("click PlayButton", "wait 1.5", "hold right", "wait 0.85", "hold none", "wait 2");
        Assert.InRange(GameManager.Player.transform.position.x, 16f, 24f);
    }

    /// <summary>Puts a pickup from the game's bank just ahead of the ship.</summary>
    static void PickupAhead(UpgradeEnum type)
    {
        GameObject pickup = LevelManager.powerUpsBank.GetPowerUp(type);
        // 8 units ahead along z, so the ship meets it within the 0.3 s waits the tests use.
        pickup.transform.position = GameManager.Player.transform.position + new Vector3(0f, 0f, 8f);
    }

    [Fact]
    public void ACrashWithNoContinueChanceEndsInTheRestartMenuWithCreditsAndRecordSaved()
    {
        Start();
        // A known starting total lets the test check that the race credits are added to it.
        GameManager.TotalCredits = 10;
        Run("click PlayButton");
        WaitUntil(() => GameManager.CurrentState == GameManager.GameState.Dead);
        // Credits and distance are read at the crash, before the menu, to compare with what is
        // saved afterwards.
        int raceCredits = GameManager.CreditsThisRace;
        float distance = GameManager.LevelManager.TotalDistance;
        Run("wait 1.5");

        Assert.True(IsUp("RestartMenu"));
        Assert.False(GameManager.Player.gameObject.activeSelf);
        Restart();
        Assert.Equal(10 + raceCredits, GameManager.TotalCredits);
        // The world 1 record becomes the whole part of the distance; 187.6 would give 187.
        Assert.Equal((int)distance, GameManager.WorldsInfo.GetWorldItemInfo(1).record);
        Run("click PlayButton", "wait 3");
        Assert.Equal(GameManager.GameState.Playing, GameManager.CurrentState);
    }

    [Fact]
    public void AWatchedRewardAdContinuesTheRaceFromBehindTheCrash()
    {
        Start();
        GameManager.WorldsInfo.GetWorldItemInfo(1).record = 500;
        Run("click PlayButton");
        // Any state other than Init or Playing counts as the end of the run here, whichever state
        // the offer puts the game in.
        WaitUntil(() => GameManager.CurrentState != GameManager.GameState.Playing && GameManager.CurrentState != GameManager.GameState.Init);
        Assert.True(IsUp("ContinueAdMenu"));
        float crashZ = GameManager.Player.transform.position.z;

        Run("click AdButton", "wait 1");

        Assert.Equal(GameManager.GameState.Playing, GameManager.CurrentState);
        Assert.False(IsUp("ContinueAdMenu"));
        Assert.True(GameManager.Player.gameObject.activeSelf);
        // The ship is set back behind the crash point, then covers more than 100 units in one
        // second.
        Assert.True(GameManager.Player.transform.position.z < crashZ);
        float z = GameManager.Player.transform.position.z;
        Run("wait 1");
        Assert.True(GameManager.Player.transform.position.z > z + 100f);
    }

    [Fact]
    public void CoinsAwardCreditsAndTheDoubleCreditPickupDoublesThem()
    {
        Start();
        RaceInSideLane();
        // Waits until no multiplier from an earlier pickup is active, so each coin is worth
        // exactly 1.
        WaitUntil(() => PowerupManager.GetCreditMultiplier() == 1f);
        int credits = GameManager.CreditsThisRace;

        PickupAhead(UpgradeEnum.Coins);
        Run("wait 0.3");
        Assert.Equal(credits + 1, GameManager.CreditsThisRace);

        PickupAhead(UpgradeEnum.Multiplier);
        Run("wait 0.3");
        Assert.Equal(2f, PowerupManager.GetCreditMultiplier());
        PickupAhead(UpgradeEnum.Coins);
        Run("wait 0.3");
        // One coin at 1, then one at 2 under the multiplier: credits + 1 + 2 = credits + 3.
        Assert.Equal(credits + 3, GameManager.CreditsThisRace);
        // The pickup streak (the rising pickup pitch) lasts two seconds from the last pickup.
        Run("wait 1.2");
        Assert.True(PowerupManager.collectedBonusesInRow >= 3);

        // The multiplier runs out with its timer.
        Run("wait 6");
        Assert.Equal(1f, PowerupManager.GetCreditMultiplier());
    }

    [Fact]
    public void ACoinMetByTheShipAndItsMagnetPaysOnce()
    {
        Start();
        // The race uses FirstShip, which is expected to meet the coin both with its magnet and
        // with its body; the coin must still pay only 1.
        GameManager.ShipsInfo.GetShipItemInfo(ShipEnum.FirstShip).isBought = true;
        GameManager.ShipsInfo.activeShip = ShipEnum.FirstShip;
        RaceInSideLane();
        WaitUntil(() => PowerupManager.GetCreditMultiplier() == 1f);
        int credits = GameManager.CreditsThisRace;

        PickupAhead(UpgradeEnum.Coins);
        Run("wait 0.3");

        Assert.Equal(credits + 1, GameManager.CreditsThisRace);
    }

    [Fact]
    public void TheAdSdkStartsWithThePlatformsOwnId()
    {
        var log = new System.IO.StringWriter();
        foreach (RuntimePlatform platform in new[] { RuntimePlatform.Android, RuntimePlatform.IPhonePlayer })
        {
            // Each platform gets a new host; the log writer is set after Start and shared, so both
            // init lines end up in one text.
            UnityHost.Start(DataFolder, platform);
            UnityHost.Log = log;
            var ads = new GameObject("Ads");
            // Unity delays Awake and OnEnable of components added to an inactive object until it
            // is activated, so the keys are in place first. Build.Set returns the component, which
            // lets the two calls chain.
            ads.SetActive(false);
            Example.Build.Set(Example.Build.Set(ads.AddComponent<AdAdapter>(), "ironSource_Android", "android-key"), "ironSource_Ios", "ios-key");
            ads.SetActive(true);
        }
        UnityHost.Log = null;

        // Android starts with the Android key, then iPhone with the iOS key.
        Assert.Contains("[Ads] init android-key" + System.Environment.NewLine + "[Ads] init ios-key", log.ToString());
    }

    [Fact]
    public void AnEmptyTankEndsTheRunWithoutAnExplosion()
    {
        Start();
        RaceInSideLane();
        var energy = GameManager.Player.GetComponent<PlayerEnergy>();
        float before = energy.GetEnergyAmount();
        Run("wait 5");
        // Energy must drain during 5 s of racing in the side lane.
        Assert.True(energy.GetEnergyAmount() < before);

        WaitUntil(() => GameManager.CurrentState != GameManager.GameState.Playing);

        // The run ends with energy below zero and the ship marked as crashed.
        Assert.True(energy.GetEnergyAmount() < 0f);
        Assert.True(GameManager.Player.GetComponent<PlayerCrash>().isCrashed);
        Run("wait 1.5");
        Assert.True(IsUp("RestartMenu"));
    }

    [Fact]
    public void PauseStopsTimeAndResumeCountsDownBackToPlaying()
    {
        Start();
        Run("click PlayButton", "wait 3", "click PauseButton");
        float z = GameManager.Player.transform.position.z;
        Run("wait 1");
        Assert.Equal(GameManager.GameState.Paused, GameManager.CurrentState);
        Assert.Equal(z, GameManager.Player.transform.position.z);

        Run("click ResumeButton", "wait 1");
        // One second after Resume the countdown is still running with time stopped. After the next
        // second the race plays at normal speed.
        Assert.Equal(0f, Time.timeScale);
        Run("wait 1");
        Assert.Equal(GameManager.GameState.Playing, GameManager.CurrentState);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(IsUp("PauseMenu"));
        Assert.True(GameManager.Player.transform.position.z > z);

        // Space opens the pause menu again, and Exit leads back to the main menu.
        Run("key Space", "wait 0.5");
        Assert.True(IsUp("PauseMenu"));
        Run("click ExitButton", "wait 2");
        Assert.True(IsUp("MainMenu"));
    }

    [Fact]
    public void GoingToTheBackgroundMidRacePausesIt()
    {
        Start();
        Run("click PlayButton", "wait 3", "background 5", "wait 1");

        Assert.Equal(GameManager.GameState.Paused, GameManager.CurrentState);
        Assert.True(IsUp("PauseMenu"));
        // Escape leaves the pause menu; after 2.5 s, past the resume countdown, play has started
        // again.
        Run("key Escape", "wait 2.5");
        Assert.Equal(GameManager.GameState.Playing, GameManager.CurrentState);
    }

    [Theory]
    [InlineData(1001f, 5000f, true)]     // over 1000
    [InlineData(300f, 900f, true)]       // over 200 and 30 % of the record
    [InlineData(300f, 1100f, false)]     // under 30 % of the record
    [InlineData(150f, 400f, false)]      // under 200
    [InlineData(600f, 500f, false)]      // the record is beaten
    public void TheContinueOfferFollowsDistanceAndRecord(float distance, float record, bool offered)
    {
        Start();
        GameManager.WorldsInfo.GetWorldItemInfo(1).record = (int)record;
        Run("click PlayButton", "wait 3");
        // The distance is the ship's z over 10. For 300 against 900, it is over 200 and at least
        // 270 (30 % of 900), so the offer comes; against 1100 the bar is 330, so it does not. 1001
        // is over 1000, so it is offered although 30 % of 5000 is 1500.
        GameManager.Player.transform.position = new Vector3(0f, 6f, distance * 10f);
        Run("wait 0.1");

        // The crash is called directly, so it happens at the placed distance.
        GameManager.Player.PlayerCrash();
        Run("wait 0.1");

        Assert.Equal(offered, IsUp("ContinueAdMenu"));
    }

    [Fact]
    public void TheContinueOfferComesOnceARun()
    {
        Start();
        GameManager.WorldsInfo.GetWorldItemInfo(1).record = 5000;
        Run("click PlayButton", "wait 3");
        // z 12000 is distance 1200, over 1000, so the first crash gets the offer.
        GameManager.Player.transform.position = new Vector3(0f, 6f, 12000f);
        Run("wait 0.1");
        GameManager.Player.PlayerCrash();
        Run("wait 0.1", "click AdButton", "wait 0.5");
        Assert.Equal(GameManager.GameState.Playing, GameManager.CurrentState);

        // A second crash in the same run gets no offer and ends in Dead.
        GameManager.Player.PlayerCrash();
        Run("wait 0.1");
        Assert.False(IsUp("ContinueAdMenu"));
        Assert.Equal(GameManager.GameState.Dead, GameManager.CurrentState);
    }

    [Theory]
    [InlineData(1f, 3, 3)]
    [InlineData(1.5f, 3, 5)]
    [InlineData(2f, 1, 2)]
    public void AwardedCreditsAreMultipliedAndRoundedUp(float multiplier, int credits, int expected)
    {
        Start();
        Run("click PlayButton", "wait 3");
        var manager = Object.FindObjectOfType<PowerupManager>();
        // The multiplier field is private, so reflection sets it on the scene's PowerupManager.
        typeof(PowerupManager).GetField("creditMultiplier", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(manager, multiplier);
        int before = GameManager.CreditsThisRace;

        // Credits times the multiplier, rounded up: 1.5 × 3 = 4.5 gives 5, and 2 × 1 gives 2.
        GameManager.AwardCredits(credits);

        Assert.Equal(before + expected, GameManager.CreditsThisRace);
    }
}
