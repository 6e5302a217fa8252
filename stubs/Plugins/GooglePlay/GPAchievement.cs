// Stand-in for GPAchievement of the Android native Google Play plug-in: an achievement as the
// plug-in last loaded it, with the player's state and steps.
public class GPAchievement
{
	private readonly string m_id;
	private readonly string m_name;
	private readonly GPAchievementState m_state;
	private readonly int m_currentSteps;
	private readonly int m_totalSteps;

	public GPAchievement(string id, string name, GPAchievementState state, int currentSteps, int totalSteps)
	{
		m_id = id;
		m_name = name;
		m_state = state;
		m_currentSteps = currentSteps;
		m_totalSteps = totalSteps;
	}

	public string Id
	{
		get { return m_id; }
	}

	public string Name
	{
		get { return m_name; }
	}

	public GPAchievementState State
	{
		get { return m_state; }
	}

	public int CurrentSteps
	{
		get { return m_currentSteps; }
	}

	/// <summary>
	/// Steps to unlock an incremental achievement; 0 for a standard one.
	/// </summary>
	public int TotalSteps
	{
		get { return m_totalSteps; }
	}
}
