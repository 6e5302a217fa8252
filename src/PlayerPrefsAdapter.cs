using UnityEngine;

public static class PlayerPrefsAdapter
{
    public static int Language
    {
        get { return PlayerPrefs.GetInt("Language", 0); }
        set { PlayerPrefs.SetInt("Language", value); }
    }

    /// <summary>
    /// The player's rank on a world's leaderboard; below 1 means none.
    /// </summary>
    public static int GetWorldDistanceRank(int worldId)
    {
        return PlayerPrefs.GetInt("WorldDistanceRank" + worldId, 0);
    }

    public static void SetWorldDistanceRank(int worldId, int rank)
    {
        PlayerPrefs.SetInt("WorldDistanceRank" + worldId, rank);
    }
}
