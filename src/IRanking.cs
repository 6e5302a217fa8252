/// <summary>
/// A ranking service: sign-in, leaderboards and achievements. GooglePlay on Android, DummyRanking
/// elsewhere; RankingCloudAdapter.p_rankingInstance holds the one in use.
/// </summary>
public interface IRanking
{
    bool p_IsAuthenticated { get; }

    /// <summary>
    /// Whether the player has signed in once on this device (kept across starts).
    /// </summary>
    bool p_WasLoggedIn { get; set; }

    void Init(LeaderboardCfg[] leaderboardsCfg, AchievementsCfg[] achievementsCfg, AchivementReveal[] hiddenAchievements);

    void Login();

    void ReportScore(RCLeaderboard leaderboard, long score);

    void ShowLeaderboards();

    void ShowLeaderboards(RCLeaderboard leaderboard);

    void UpdateRankings();

    /// <summary>
    /// Null while the player's score and rank on that leaderboard are unknown.
    /// </summary>
    RankingData? GetRankingData(RCLeaderboard leaderboard);

    void ShowAchievements();

    void AchievementIncrement(RCAchievement achievement, int numsteps);

    void AchievementUnlock(RCAchievement achievement);

    void AchievementReveal(RCAchievement achievement);

    void CheckAchievementNeedReveal();
}
