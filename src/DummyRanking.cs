/*
 * Imitates an online leaderboard and achievement service, keeping scores only in PlayerPrefs and
 * an in-memory dictionary and drawing each rank at random. Public calls check authentication and
 * hand commands to QueueMethod, and the Q-prefixed overrides hold the work for each command kind.
 * QConnect marks the player authenticated. ReportScore raises a pending counter that QSubmitScore
 * lowers, and when it reaches zero a rankings refresh is scheduled that reloads stored scores in
 * UpdateRank. Init must run first, because every lookup relies on the lists and dictionary it
 * builds.
 */
using System.Linq;
using SA.Common.Pattern;
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class DummyRanking : PlayQueueCommand, IRanking
{
    bool m_isAuthenticated;
    /// <summary>
    /// Number of ReportScore calls whose QSubmitScore has not yet run, so a burst of reports
    /// schedules one refresh: two reports give 2, the first submit leaves 1, and the second reaches
    /// 0 and schedules the refresh.
    /// </summary>
    int m_reportScoreCounter;

    /// <summary>
    /// A null entry means no score is known yet for that leaderboard, and GetRankingData returns it
    /// unchanged.
    /// </summary>
    Dictionary<RCLeaderboard, RankingData?> m_leaderboards;
    List<LeaderboardCfg> m_leaderboardMapping;
    List<AchievementsCfg> m_achievementMapping;
    List<AchivementReveal> m_hiddenAchievements;

    public bool p_IsAuthenticated
    {
        get { return m_isAuthenticated; }
    }

    public bool p_WasLoggedIn
    {
        get
        {
            // Only the key's presence counts; the stored value is never read.
            return PlayerPrefs.HasKey("__SocialLogged");
        }
        set
        {
            if (value)
                PlayerPrefs.SetInt("__SocialLogged", 1);
            else
                PlayerPrefs.DeleteKey("__SocialLogged");
        }
    }

    public void Init(LeaderboardCfg[] leaderboardsCfg, AchievementsCfg[] achievementsCfg, AchivementReveal[] hiddenAchievements)
    {
        m_leaderboardMapping = leaderboardsCfg.ToList();
        m_achievementMapping = achievementsCfg.ToList();
        m_hiddenAchievements = hiddenAchievements.ToList();
        m_leaderboards = new Dictionary<RCLeaderboard, RankingData?>();
        foreach (LeaderboardCfg info in leaderboardsCfg)
            m_leaderboards.Add(info.leaderboardEnum, null);
    }

    public void Login()
    {
        // A first-ever login sends LoginShow before the login command is queued.
        if (!p_WasLoggedIn)
            SendMessage("LoginShow");
        QueueMethod(CommandType.Login);
    }

    public void ReportScore(RCLeaderboard leaderboard, long score)
    {
        if (p_IsAuthenticated)
        {
            m_reportScoreCounter++;
            // Cancels a pending refresh so it waits until this report is submitted too.
            if (IsInvoking("UpdateLeaderboardsScore"))
                CancelInvoke("UpdateLeaderboardsScore");
            // First throws if no mapping has this enum; the score travels as a string.
            QueueMethod(PlayQueueCommand.CommandType.ReportScore, m_leaderboardMapping.First(v => v.leaderboardEnum == leaderboard).leaderboardId, score.ToString());
        }
    }

    public void ShowLeaderboards()
    {
        if (p_IsAuthenticated)
        {
            SendMessage("LeaderboardShown");
            QueueMethod(CommandType.ShowLeaderboards);
        }
    }

    public void ShowLeaderboards(RCLeaderboard leaderboard)
    {
        if (p_IsAuthenticated)
        {
            SendMessage("LeaderboardShown");
            QueueMethod(PlayQueueCommand.CommandType.ShowLeaderboards, m_leaderboardMapping.First(v => v.leaderboardEnum == leaderboard).leaderboardName);
        }
    }

    public void UpdateRankings()
    {
        if (p_IsAuthenticated)
            QueueMethod(CommandType.UpdateRankings);
    }

    public RankingData? GetRankingData(RCLeaderboard leaderboard)
    {
        // Throws KeyNotFoundException for a leaderboard missing from the Init config.
        return m_leaderboards[leaderboard];
    }

    public void ShowAchievements()
    {
        if (p_IsAuthenticated)
            SendMessage("LeaderboardShown");
    }

    public void AchievementIncrement(RCAchievement achievement, int numsteps)
    {
        if (p_IsAuthenticated)
        {
            // Zero or negative step counts are dropped without a call.
            if (numsteps > 0)
            {
                string id = m_achievementMapping.First(v => v.achievementEnum == achievement).achievementId;
                GooglePlayManager.Instance.IncrementAchievementById(id, numsteps);
            }
        }
    }

    public void AchievementUnlock(RCAchievement achievement)
    {
        if (p_IsAuthenticated)
        {
            // Achievements bypass the queue and go straight to GooglePlayManager.
            string id = m_achievementMapping.First(v => v.achievementEnum == achievement).achievementId;
            GooglePlayManager.Instance.UnlockAchievementById(id);
        }
    }

    public void AchievementReveal(RCAchievement achievement)
    {
        if (p_IsAuthenticated)
        {
            string id = m_achievementMapping.First(v => v.achievementEnum == achievement).achievementId;
            GooglePlayManager.Instance.RevealAchievementById(id);
        }
    }
    
    public void CheckAchievementNeedReveal()
    {
    }

    protected override void QConnect()
    {
        // Both branches set the login flag and authenticate. A first login requests score and
        // achievement synchronization, and a returning login queues a rankings refresh instead.
        if (!p_WasLoggedIn)
        {
            p_WasLoggedIn = true;
            m_isAuthenticated = true;
            SendMessage("LoginShow");
            SendMessage("SynchronizeScore", true);
            SendMessage("SynchronizeAchievement", true);
            SendMessage("LoginStateChanged", true);
        }
        else
        {
            p_WasLoggedIn = true;
            m_isAuthenticated = true;
            SendMessage("LoginStateChanged", true);
            QueueMethod(CommandType.UpdateRankings);
        }
    }

    void Bridge_OnApplicationPause(bool paused)
    {
    }

    protected override void QSubmitScore(string leaderboardId, long scores)
    {
        // Balances the increment in ReportScore; the refresh is scheduled only once no reports
        // remain pending.
        m_reportScoreCounter--;
        StartCoroutine(SubmitScore(leaderboardId, scores));
        if (m_reportScoreCounter == 0)
            Invoke("UpdateLeaderboardsScore", 1);
    }

    IEnumerator SubmitScore(string leaderboardId, long score)
    {
        // The score is stored 0.7 seconds after the submit command, not at once.
        yield return new WaitForSeconds(0.7f);
        {
            foreach (LeaderboardCfg info in m_leaderboardMapping)
            {
                var name = info.leaderboardId;
                if (leaderboardId.Equals(name))
                {
                    var key = info.leaderboardEnum;
                    // A missing score counts as -1, so any report replaces it; otherwise the
                    // higher score is kept: stored 500 and reported 300 keeps 500.
                    long localScore = m_leaderboards[key] != null ? m_leaderboards[key].Value.m_score : -1;
                    long finalScore = score > localScore ? score : localScore;
                    // The integer Range excludes its upper bound, so the rank is 1 to 9.
                    int rank = UnityEngine.Random.Range(1, 10);
                    m_leaderboards[key] = new RankingData(finalScore, rank);
                    PlayerPrefs.SetInt("rank" + name, rank);
                    // PlayerPrefs holds ints, so the long score is cast before saving.
                    PlayerPrefs.SetInt("score" + name, (int)finalScore);
                }
            }
        }
    }

    private void UpdateLeaderboardsScore()
    {
        QueueMethod(CommandType.UpdateRankings);
    }

    protected override void QShowLeaderboard(string leaderboardId)
    {
        SendMessage("LoginShow");
    }

    protected override void QShowLeaderboardsUI()
    {
        SendMessage("LoginShow");
    }

    protected override void QUpdateRankings()
    {
        // The reload runs 1.5 seconds after the refresh command.
        Invoke("UpdateRank", 1.5f);
    }

    void UpdateRank()
    {
        foreach (LeaderboardCfg info in m_leaderboardMapping)
        {
            string name = info.leaderboardId;
            // Only leaderboards with a saved rank are reloaded, and the others keep their current
            // entry.
            if (PlayerPrefs.HasKey("rank" + name))
            {
                RCLeaderboard key = info.leaderboardEnum;
                m_leaderboards[key] = new RankingData(PlayerPrefs.GetInt("score" + name, 0), PlayerPrefs.GetInt("rank" + name, 0));
            }
        }
        // Sent once, after every configured leaderboard has been checked.
        SendMessage("PlayerScoreUpdated");
    }

    protected override void QShowAchievements()
    {
        SendMessage("LoginShow");
    }

    protected override void QUpdateRanking(string leaderboardId)
    {
    }

    protected override void QAchievementIncrement(string achivementId, int numSteps)
    {
    }

    protected override void QAchievementUnlock(string achivementId)
    {
    }

    protected override void QAchievementReveal(string achivementId)
    {
    }

    protected override void QLoadAchievements()
    {
    }

}
