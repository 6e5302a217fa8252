/*
 * Drives the whole game through GameTest's Start, Run and Restart against simulated play services.
 * GooglePlayGamesCloud holds leaderboard scores and named save snapshots, and GooglePlayManager
 * holds achievement states. The tests cover sign-in, ranks, achievements, cloud upload, cloud
 * loading and the handling of save conflicts. Saves are copied by serializing them to a string and
 * back, so a test can edit a copy freely. The last tests call SaveLoadManager's non-public
 * GetBestSave by reflection, subclass PlayQueueCommand to record which commands run in which
 * frame, and drive DummyRanking on a bare host.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServicesTests : GameTest
{
    /// <summary>
    /// The ranking object that the game's RankingCloudAdapter holds, read to check its sign-in
    /// flags and its leaderboard data.
    /// </summary>
    static IRanking Ranking
    {
        get { return RankingCloudAdapter.Instance.p_rankingInstance; }
    }

    /// <summary>Races the first world straight ahead until the crash ends it.</summary>
    void Race()
    {
        Run("click PlayButton");
        // With no steering the ship flies straight until it crashes; 30f is the limit passed to
        // WaitUntil.
        WaitUntil(() => GameManager.CurrentState == GameManager.GameState.Dead, 30f);
    }

    static Transform Find(string screen, string path)
    {
        return Screen(screen).transform.Find(path);
    }

    static string TextOf(string screen, string path)
    {
        return Find(screen, path).GetComponent<Text>().text;
    }

    static GPAchievementState State(RCAchievement achievement)
    {
        // An achievement is looked up by its enum name, which serves as its id.
        return GooglePlayManager.Instance.GetAchievement(achievement.ToString()).State;
    }

    /// <summary>A copy of this device's save, to stand for what another device saved.</summary>
    static SaveLoadManager.SaveData LocalSave()
    {
        // The serialize-and-load round trip gives an independent copy, so edits to it leave the
        // live local save as it was.
        return Serializer.LoadFromString<SaveLoadManager.SaveData>(Serializer.SaveToString(SaveLoadManager.Instance.GetLocalSaveData()));
    }

    static SaveLoadManager.SaveData CloudSave()
    {
        // "SaveGame" is the snapshot name that the game writes and that the tests write to stand
        // for another device.
        return Serializer.LoadFromString<SaveLoadManager.SaveData>(GooglePlayGamesCloud.ReadSnapshot("SaveGame"));
    }

    [Fact]
    public void SigningInLeadsToASignedInStateAndTheRanksAppear()
    {
        Start();
        // The wait gives sign-in and the rank fetch time to finish before the flags and rank texts
        // are read.
        Run("wait 3");

        Assert.True(Ranking.p_IsAuthenticated);
        Assert.True(Ranking.p_WasLoggedIn);
        Assert.True(Find("MainMenu", "Rank/RankButton").gameObject.activeInHierarchy);
        Assert.Equal("1st", TextOf("MainMenu", "Rank/RankButton/Place"));
        Assert.Equal("CUBUS", TextOf("MainMenu", "Rank/RankButton/World"));
        Run("click WorldsButton", "wait 1");
        Assert.True(Find("WorldMenu", "Rank/Holder").gameObject.activeInHierarchy);
        Assert.Equal("1st", TextOf("WorldMenu", "Rank/Holder/Place"));
    }

    [Fact]
    public void ANewRecordReachesTheWorldsLeaderboardAndComesBackAsARank()
    {
        Start();
        // Ann's score is above any straight-ahead race and Bob's is below it, so the new record
        // lands between them at rank 2, shown as "2nd".
        GooglePlayGamesCloud.AddScore(ServicesScene.LeaderboardIds[0], "Ann", 100000);
        GooglePlayGamesCloud.AddScore(ServicesScene.LeaderboardIds[0], "Bob", 100);
        Race();
        Run("wait 3");

        // GetRankingData returns a nullable, so .Value reads the fetched entry.
        RankingData cubus = Ranking.GetRankingData(RCLeaderboard.CUBUS).Value;
        Assert.Equal(GameManager.WorldsInfo.GetWorldItemInfo(1).record, cubus.m_score);
        Assert.Equal(2, cubus.m_rank);
        Assert.True(IsUp("RestartMenu"));
        Assert.Equal("2nd", TextOf("RestartMenu", "Rank/RankButton/Place"));
    }

    [Fact]
    public void ARaceUnlocksIncrementsAndRevealsAchievements()
    {
        Start();
        // A record of 3000 in the first world masters it at the end of the next race there.
        GameManager.WorldsInfo.GetWorldItemInfo(1).record = 3000;
        Assert.Equal(GPAchievementState.STATE_HIDDEN, State(RCAchievement.achievement_desertum_master));
        Race();
        // Achievement steps are whole metres, so the race distance is rounded before it is
        // compared with the racer achievement's steps.
        int metres = (int)Math.Round(GameManager.LevelManager.TotalDistance);
        Run("wait 1");

        Assert.Equal(GPAchievementState.STATE_UNLOCKED, State(RCAchievement.achievement_cubus_master));
        Assert.Equal(metres, GooglePlayManager.Instance.GetAchievement(RCAchievement.achievement_long_distance_racer_1.ToString()).CurrentSteps);
        // Mastering the first world reveals the next world's master achievement, which was hidden
        // before the race.
        Assert.Equal(GPAchievementState.STATE_REVEALED, State(RCAchievement.achievement_desertum_master));
    }

    [Fact]
    public void ARacesResultIsSavedToTheCloud()
    {
        Start();
        Race();
        Run("wait 1");

        SaveLoadManager.SaveData save = CloudSave();
        // Credits must be above zero so the match with the cloud coins is not merely 0 equal to 0.
        Assert.True(GameManager.TotalCredits > 0);
        Assert.Equal(GameManager.TotalCredits, save.coins);
        Assert.Equal(GameManager.WorldsInfo.GetWorldItemInfo(1).record, save.worldsInfo.GetWorldItemInfo(1).record);
    }

    [Fact]
    public void AtTheNextSignInABetterCloudSaveIsApplied()
    {
        Start();
        // Starting from a copy of the local save means the cloud differs only in having more coins
        // and world 2, so it lacks nothing of the local save.
        SaveLoadManager.SaveData cloud = LocalSave();
        cloud.coins = 500;
        cloud.worldsInfo.GetWorldItemInfo(2).isBought = true;
        GooglePlayGamesCloud.WriteSnapshot("SaveGame", Serializer.SaveToString(cloud));
        // On restart, sign-in loads the snapshot; as it is the better save it is applied with no
        // conflict.
        Restart();

        Assert.False(SaveLoadManager.Instance.IsConflict());
        Assert.Equal(500, GameManager.TotalCredits);
        Assert.True(GameManager.WorldsInfo.GetWorldItemInfo(2).isBought);
    }

    [Theory]
    [InlineData("CloudSaveButton")]
    [InlineData("LocalSaveButton")]
    public void AConflictingCloudSaveIsHeldAndThePlayersChoiceIsAppliedAndSaved(string choice)
    {
        Start();
        GameManager.TotalCredits = 300;
        // The other device bought the second world but has fewer coins: neither save is better.
        SaveLoadManager.SaveData cloud = LocalSave();
        cloud.coins = 100;
        cloud.worldsInfo.GetWorldItemInfo(2).isBought = true;
        // The date string marks this save, so the test can see it shown on the options screen and
        // then see it replaced once the choice is saved again.
        cloud.date = "2020年1月1日";
        GooglePlayGamesCloud.WriteSnapshot("SaveGame", Serializer.SaveToString(cloud));
        Restart();

        // While the conflict is held the game keeps its local values until the player chooses.
        Assert.True(SaveLoadManager.Instance.IsConflict());
        Assert.Equal(300, GameManager.TotalCredits);
        Run("click CloudButton", "wait 1");
        Assert.True(IsUp("CloudOptions"));
        // CloudOptions shows each side's coins, and the cloud side's world count and date.
        Assert.Equal("300", TextOf("CloudOptions", "Local/Coins"));
        Assert.Equal("100", TextOf("CloudOptions", "Cloud/Coins"));
        Assert.Equal("2", TextOf("CloudOptions", "Cloud/Worlds"));
        Assert.Equal("2020年1月1日", TextOf("CloudOptions", "Cloud/Date"));

        Run("click " + choice, "wait 1");

        // Either choice closes the screen, clears the conflict and uploads the chosen data with a
        // fresh date.
        bool cloudChosen = choice == "CloudSaveButton";
        Assert.False(IsUp("CloudOptions"));
        Assert.False(SaveLoadManager.Instance.IsConflict());
        Assert.Equal(cloudChosen ? 100 : 300, GameManager.TotalCredits);
        Assert.Equal(cloudChosen, GameManager.WorldsInfo.GetWorldItemInfo(2).isBought);
        SaveLoadManager.SaveData saved = CloudSave();
        Assert.NotEqual("2020年1月1日", saved.date);
        Assert.Equal(GameManager.TotalCredits, saved.coins);
        Assert.Equal(cloudChosen, saved.worldsInfo.GetWorldItemInfo(2).isBought);
    }

    [Fact]
    public void ACloudLoadThatFailsAfterTheListingEndsTheLoading()
    {
        Start();
        GooglePlayGamesCloud.WriteSnapshot("SaveGame", Serializer.SaveToString(LocalSave()));
        // The load is started, left for 0.02 s to get past the listing, and then cut off from the
        // network so its next step fails.
        SaveLoadManager.Instance.StartLoadingGameSave();
        Run("wait 0.02");
        Application.internetReachability = NetworkReachability.NotReachable;
        try
        {
            Run("wait 0.1");
        }
        finally
        {
            // The finally restores reachability even if the wait throws, because the application
            // state is shared with later tests.
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        // A failed load must leave the loading state and hide the cloud state indicator.
        Assert.False(SaveLoadManager.Instance.IsLoading());
        Assert.False(Find("MainMenu", "CloudButton/CloudState").gameObject.activeInHierarchy);
    }

    /// <summary>
    /// Three worlds and two ships: the classic ship is always bought and carries a Multiplier
    /// upgrade at the given level, while world 2 and the first ship are bought only when asked.
    /// </summary>
    static SaveLoadManager.SaveData Save(int coins, bool secondWorld = false, bool firstShip = false, int multiplier = 1)
    {
        var worlds = new WorldsInfo(3);
        worlds.GetWorldItemInfo(2).isBought = secondWorld;
        var classic = new ShipItemInfo { type = ShipEnum.Classic_Ship, isBought = true, upgradeInfoList = new List<UpgradeInfo>() };
        classic.AddUpgrade(UpgradeEnum.Multiplier, multiplier);
        var first = new ShipItemInfo { type = ShipEnum.FirstShip, isBought = firstShip, upgradeInfoList = new List<UpgradeInfo>() };
        var ships = new ShipsInfo { shipItemInfoList = new List<ShipItemInfo> { classic, first } };
        return new SaveLoadManager.SaveData { coins = coins, worldsInfo = worlds, shipsInfo = ships };
    }

    static SaveLoadManager.SaveData Best(SaveLoadManager.SaveData first, SaveLoadManager.SaveData second)
    {
        // GetBestSave is non-public, so it is called through reflection; the asserts show that it
        // returns one of its two argument instances, or null when each save has something the
        // other lacks.
        MethodInfo best = typeof(SaveLoadManager).GetMethod("GetBestSave", BindingFlags.Instance | BindingFlags.NonPublic);
        return (SaveLoadManager.SaveData)best.Invoke(SaveLoadManager.Instance, new object[] { first, second });
    }

    [Fact]
    public void OfTwoSavesTheOneThatLacksNothingOfTheOtherWins()
    {
        Start();
        SaveLoadManager.SaveData plain = Save(100);
        // Each candidate beats plain in a single field (one more coin, world 2, the first ship or
        // Multiplier level 2), and Assert.Same checks that it wins as the same instance in either
        // argument order.
        foreach (SaveLoadManager.SaveData better in new[] { Save(101), Save(100, secondWorld: true), Save(100, firstShip: true), Save(100, multiplier: 2) })
        {
            Assert.Same(better, Best(better, plain));
            Assert.Same(better, Best(plain, better));
        }
        // More coins against an extra world, or a ship against a higher upgrade level, leaves
        // neither save better, so the result is null.
        Assert.Null(Best(Save(200), Save(100, secondWorld: true)));
        Assert.Null(Best(Save(100, firstShip: true), Save(100, multiplier: 2)));
    }

    /// <summary>
    /// Each handler logs a line in Done instead of calling a service; QConnect also queues
    /// LoadAchievements, to show how a command queued during a run is treated.
    /// </summary>
    class RecordingQueue : PlayQueueCommand
    {
        public readonly List<string> Done = new List<string>();

        protected override void QConnect() { Done.Add("Login"); QueueMethod(CommandType.LoadAchievements); }
        protected override void QSubmitScore(string leaderboardId, long scores) { Done.Add("ReportScore " + leaderboardId + " " + scores); }
        protected override void QShowLeaderboard(string leaderboardId) { Done.Add("ShowLeaderboard " + leaderboardId); }
        protected override void QShowLeaderboardsUI() { Done.Add("ShowLeaderboards"); }
        protected override void QUpdateRankings() { Done.Add("UpdateRankings"); }
        protected override void QUpdateRanking(string leaderboardId) { Done.Add("UpdateRanking " + leaderboardId); }
        protected override void QShowAchievements() { Done.Add("ShowAchievements"); }
        protected override void QAchievementIncrement(string achievementId, int numSteps) { Done.Add("Increment " + achievementId + " " + numSteps); }
        protected override void QAchievementUnlock(string achievementId) { Done.Add("Unlock " + achievementId); }
        protected override void QAchievementReveal(string achievementId) { Done.Add("Reveal " + achievementId); }
        protected override void QLoadAchievements() { Done.Add("LoadAchievements"); }
    }

    [Fact]
    public void QueuedCommandsRunInTheirOrderAndOnesQueuedMeanwhileWaitForTheNextFrame()
    {
        // A bare host with no game scene, so only the queue component runs.
        UnityHost.Log = null;
        UnityHost.Start(DataFolder);
        var queue = new GameObject("Queue").AddComponent<RecordingQueue>();
        queue.QueueMethod(PlayQueueCommand.CommandType.Login);
        // Arguments are passed as strings, and the queue hands "250" to QSubmitScore as a number.
        queue.QueueMethod(PlayQueueCommand.CommandType.ReportScore, "cubus", "250");
        queue.QueueMethod(PlayQueueCommand.CommandType.AchievementIncrement, "racer", "3");
        queue.QueueMethod(PlayQueueCommand.CommandType.ShowLeaderboards);
        // One frame runs all four commands in the order they were queued; LoadAchievements, queued
        // by QConnect during that frame, runs only on the next Step.
        UnityHost.Step(Commands.Frame);

        Assert.Equal(new[] { "Login", "ReportScore cubus 250", "Increment racer 3", "ShowLeaderboards" }, queue.Done);
        UnityHost.Step(Commands.Frame);
        Assert.Equal("LoadAchievements", queue.Done[4]);
    }

    [Fact]
    public void DummyRankingKeepsTheBestScore()
    {
        UnityHost.Log = null;
        // The iPhone platform is the setting in which DummyRanking is the ranking used.
        UnityHost.Start(DataFolder, RuntimePlatform.IPhonePlayer);
        var ranking = new GameObject("Ranking").AddComponent<DummyRanking>();
        ranking.Init(new[] { new LeaderboardCfg { leaderboardEnum = RCLeaderboard.CUBUS, leaderboardId = "cubus", leaderboardName = "CUBUS" } }, new AchievementsCfg[0], new AchivementReveal[0]);
        ranking.Login();
        UnityHost.Run(0.1f);

        ranking.ReportScore(RCLeaderboard.CUBUS, 900);
        // Each report gets four seconds to be handled before the next one is made.
        UnityHost.Run(4f);
        ranking.ReportScore(RCLeaderboard.CUBUS, 400);
        UnityHost.Run(4f);

        // A lower score reported later does not replace the best score already kept.
        Assert.Equal(900, ranking.GetRankingData(RCLeaderboard.CUBUS).Value.m_score);
    }
}
