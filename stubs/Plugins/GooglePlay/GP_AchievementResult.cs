// Stand-in for GP_AchievementResult of the Android native Google Play plug-in: the outcome of an
// achievement unlocked, incremented or revealed.
public class GP_AchievementResult : GooglePlayResult
{
	private readonly string m_achievementId;

	public GP_AchievementResult(string achievementId, string error) : base(error)
	{
		m_achievementId = achievementId;
	}

	public string AchievementId
	{
		get { return m_achievementId; }
	}
}
