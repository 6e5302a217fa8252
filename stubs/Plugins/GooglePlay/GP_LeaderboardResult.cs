// Stand-in for GP_LeaderboardResult of the Android native Google Play plug-in: the outcome of a
// score submitted or a leaderboard's scores loaded.
public class GP_LeaderboardResult : GooglePlayResult
{
	private readonly GPLeaderBoard m_leaderboard;

	public GP_LeaderboardResult(GPLeaderBoard leaderboard, string error) : base(error)
	{
		m_leaderboard = leaderboard;
	}

	public GPLeaderBoard Leaderboard
	{
		get { return m_leaderboard; }
	}
}
