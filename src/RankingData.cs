/// <summary>
/// The player's score and place on one leaderboard, as last read from the ranking service.
/// </summary>
public struct RankingData
{
    public long m_score;
    public int m_rank;

    public RankingData(long score, int rank)
    {
        m_score = score;
        m_rank = rank;
    }
}
