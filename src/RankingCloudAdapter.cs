using System;
using UnityEngine;

/// <summary>
/// Picks the games services for the platform and passes on what they report. On Android it adds
/// GooglePlay and GoogleSaveGame to its own GameObject, elsewhere DummyRanking and DummySave, and
/// Inits the ranking one from the inspector config. The services report with SendMessage, which
/// reaches the components of their own GameObject, this adapter among them; the adapter raises the
/// matching static event for the rest of the game.
/// </summary>
public class RankingCloudAdapter : Singleton<RankingCloudAdapter>
{
    /// <summary>
    /// Sign-in finished (true) or failed (false). From the "LoginStateChanged" message.
    /// </summary>
    public static event Action<bool> OnAuthenticationChanged = delegate { };

    /// <summary>
    /// New scores and ranks can be read with GetRankingData. From "PlayerScoreUpdated".
    /// </summary>
    public static event Action OnPlayerScoreUpdated = delegate { };

    /// <summary>
    /// The records should be reported (true: all of them, at the first sign-in on this device).
    /// From "SynchronizeScore".
    /// </summary>
    public static event Action<bool> OnScoreNeedSync = delegate { };

    /// <summary>
    /// The achievements earned so far should be reported. From "SynchronizeAchievement".
    /// </summary>
    public static event Action<bool> OnAchievementNeedSync = delegate { };

    /// <summary>
    /// The services are about to show their own screen (sign-in, leaderboards, achievements).
    /// From "LoginShow" and "LeaderboardShown".
    /// </summary>
    public static event Action OnGCActivityWillShow = delegate { };

    /// <summary>
    /// The cloud save is ready to be used. From "SaveGameInitized".
    /// </summary>
    public static event Action<bool> OnSaveGameInitized = delegate { };

    /// <summary>
    /// A cloud save was loaded into p_saveGameInstance.p_loadedGamestate. From
    /// "SaveSuccessfullyLoaded".
    /// </summary>
    public static event Action OnSaveSuccessfullyLoaded = delegate { };

    /// <summary>
    /// There was no cloud save to load, or it failed to load. From "SaveLoadFailed".
    /// </summary>
    public static event Action OnSaveLoadFailed = delegate { };

    public LeaderboardCfg[] leaderboardsCfg = new LeaderboardCfg[0];
    public AchievementsCfg[] achievementsCfg = new AchievementsCfg[0];
    public AchivementReveal[] hiddenAchievements = new AchivementReveal[0];

    public IRanking p_rankingInstance { get; private set; }

    public ISavedGames p_saveGameInstance { get; private set; }

    protected override void Awakened()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            p_rankingInstance = gameObject.AddComponent<GooglePlay>();
            p_saveGameInstance = gameObject.AddComponent<GoogleSaveGame>();
        }
        else
        {
            p_rankingInstance = gameObject.AddComponent<DummyRanking>();
            p_saveGameInstance = gameObject.AddComponent<DummySave>();
        }

        // The save service is Init'ed by its user, SaveLoadManager, once it listens.
        p_rankingInstance.Init(leaderboardsCfg, achievementsCfg, hiddenAchievements);
    }

    private void LoginStateChanged(bool isAuthenticated)
    {
        OnAuthenticationChanged(isAuthenticated);
    }

    private void PlayerScoreUpdated()
    {
        OnPlayerScoreUpdated();
    }

    private void SynchronizeScore(bool forceUpdate)
    {
        OnScoreNeedSync(forceUpdate);
    }

    private void SynchronizeAchievement(bool forceUpdate)
    {
        OnAchievementNeedSync(forceUpdate);
    }

    private void LoginShow()
    {
        OnGCActivityWillShow();
    }

    private void LeaderboardShown()
    {
        OnGCActivityWillShow();
    }

    private void SaveGameInitized(bool success)
    {
        OnSaveGameInitized(success);
    }

    private void SaveSuccessfullyLoaded()
    {
        OnSaveSuccessfullyLoaded();
    }

    private void SaveLoadFailed()
    {
        OnSaveLoadFailed();
    }
}
