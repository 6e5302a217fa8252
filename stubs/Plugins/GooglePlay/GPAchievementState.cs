// Stand-in for GPAchievementState of the Android native Google Play plug-in: the player's state of
// an achievement.
public enum GPAchievementState
{
	STATE_UNLOCKED,
	STATE_REVEALED,
	STATE_HIDDEN
}
