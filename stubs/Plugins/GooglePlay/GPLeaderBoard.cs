// Stand-in for GPLeaderBoard of the Android native Google Play plug-in: what the plug-in last
// loaded of one leaderboard, the signed-in player's score and rank.
public class GPLeaderBoard
{
	private readonly string m_id;
	private GPScore m_playerScore;

	public GPLeaderBoard(string id)
	{
		m_id = id;
	}

	public string Id
	{
		get { return m_id; }
	}

	/// <summary>
	/// The player's score and rank, or null if the player has no score on this leaderboard.
	/// (The scores are all-time and global, the only span and collection there are.)
	/// </summary>
	public GPScore GetCurrentPlayerScore(GPBoardTimeSpan timeSpan, GPCollectionType collection)
	{
		return m_playerScore;
	}

	internal void SetPlayerScore(GPScore score)
	{
		m_playerScore = score;
	}
}
