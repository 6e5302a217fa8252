// Stand-in for GPBoardTimeSpan of the Android native Google Play plug-in: the time span of the
// scores a leaderboard is read for. The scores here are kept for all time only.
public enum GPBoardTimeSpan
{
	ALL_TIME
}
