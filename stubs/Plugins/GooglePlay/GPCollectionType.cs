// Stand-in for GPCollectionType of the Android native Google Play plug-in: which players a
// leaderboard is read for. The leaderboards here hold every player's score: global.
public enum GPCollectionType
{
	GLOBAL
}
