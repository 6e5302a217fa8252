// Stand-in for GPScore of the Android native Google Play plug-in: a player's score on a leaderboard
// and the rank it gives.
public class GPScore
{
	private readonly long m_score;
	private readonly int m_rank;

	public GPScore(long score, int rank)
	{
		m_score = score;
		m_rank = rank;
	}

	public long LongScore
	{
		get { return m_score; }
	}

	/// <summary>
	/// 1 for the best score.
	/// </summary>
	public int Rank
	{
		get { return m_rank; }
	}
}
