/// <summary>
/// The game's leaderboards, one for each world in world order: a world's ID minus one is its value.
/// </summary>
public enum RCLeaderboard
{
    CUBUS,
    DESERTUM,
    SPHAERA
}
