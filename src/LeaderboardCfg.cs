using System;

/// <summary>
/// Inspector entry of RankingCloudAdapter: which games-services leaderboard stands for one of the
/// game's leaderboards.
/// </summary>
[Serializable]
public struct LeaderboardCfg
{
    public RCLeaderboard leaderboardEnum;
    public string leaderboardId;
    public string leaderboardName;
}
