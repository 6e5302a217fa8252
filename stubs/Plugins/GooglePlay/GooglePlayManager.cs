// Stand-in for GooglePlayManager of the Android native Google Play plug-in: leaderboards and
// achievements of the signed-in player, kept by GooglePlayGamesCloud on this machine. Each call is
// answered on the next frame with its event; a call made while the player is not signed in (see
// GooglePlayConnection) or with no network fails. Signing in loads the player's achievements and
// scores. The native leaderboard and achievement screens are written to the log.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class GooglePlayManager : GooglePlayNativeService<GooglePlayManager>
{
	public static event Action<GP_LeaderboardResult> ActionScoreSubmited = delegate { };
	public static event Action<GP_LeaderboardResult> ActionScoresListLoaded = delegate { };
	public static event Action<GooglePlayResult> ActionLeaderboardsLoaded = delegate { };
	public static event Action<GooglePlayResult> ActionAchievementsLoaded = delegate { };
	public static event Action<GP_AchievementResult> ActionAchievementUpdated = delegate { };

	private readonly List<GPAchievement> m_achievements = new List<GPAchievement>();
	private readonly Dictionary<string, GPLeaderBoard> m_leaderboards = new Dictionary<string, GPLeaderBoard>();

	/// <summary>
	/// The achievements as last loaded (at sign-in or by LoadAchievements) and changed since; empty
	/// before the player has signed in.
	/// </summary>
	public List<GPAchievement> Achievements
	{
		get { return m_achievements; }
	}

	/// <summary>
	/// A loaded achievement, or null.
	/// </summary>
	public GPAchievement GetAchievement(string achievementId)
	{
		return m_achievements.Find(a => a.Id == achievementId);
	}

	/// <summary>
	/// A leaderboard the player's score was loaded or submitted for, or null.
	/// </summary>
	public GPLeaderBoard GetLeaderBoard(string leaderboardId)
	{
		GPLeaderBoard leaderboard;
		return m_leaderboards.TryGetValue(leaderboardId, out leaderboard) ? leaderboard : null;
	}

	//--------------------------------------
	//  Leaderboards
	//--------------------------------------

	/// <summary>
	/// Submits a score (the player's best one is kept); ActionScoreSubmited brings the leaderboard
	/// with the player's best score and rank.
	/// </summary>
	public void SubmitScoreById(string leaderboardId, long score, string scoreTag)
	{
		Answer(() =>
		{
			string error = NotReady();
			GPLeaderBoard leaderboard = null;
			if (error == null)
			{
				leaderboard = Leaderboard(leaderboardId);
				leaderboard.SetPlayerScore(GooglePlayGamesCloud.SubmitScore(leaderboardId, score));
			}
			else
			{
				Debug.Log("Google Play Games: score " + score + " for " + leaderboardId + " not submitted: " + error);
			}
			Raise(ActionScoreSubmited, new GP_LeaderboardResult(leaderboard, error));
		});
	}

	/// <summary>
	/// Loads the player's score and rank on a leaderboard (all the scores here are all-time and
	/// global, and the player's own is the one kept of the page); ActionScoresListLoaded brings it.
	/// </summary>
	public void LoadPlayerCenteredScores(string leaderboardId, GPBoardTimeSpan timeSpan, GPCollectionType collection, int maxResults)
	{
		Answer(() =>
		{
			string error = NotReady();
			GPLeaderBoard leaderboard = null;
			if (error == null)
			{
				leaderboard = Leaderboard(leaderboardId);
				leaderboard.SetPlayerScore(GooglePlayGamesCloud.PlayerScore(leaderboardId));
			}
			Raise(ActionScoresListLoaded, new GP_LeaderboardResult(leaderboard, error));
		});
	}

	/// <summary>
	/// Shows one leaderboard.
	/// </summary>
	public void ShowLeaderBoardById(string leaderboardId)
	{
		Answer(() =>
		{
			string error = NotReady();
			if (error == null)
				Debug.Log(Describe(leaderboardId));
			else
				Debug.Log("Google Play Games: leaderboard " + leaderboardId + " not shown: " + error);
		});
	}

	/// <summary>
	/// Shows every leaderboard.
	/// </summary>
	public void ShowLeaderBoardsUI()
	{
		Answer(() =>
		{
			string error = NotReady();
			if (error != null)
			{
				Debug.Log("Google Play Games: leaderboards not shown: " + error);
				return;
			}
			foreach (string leaderboardId in GooglePlayGamesCloud.LeaderboardIds())
				Debug.Log(Describe(leaderboardId));
		});
	}

	//--------------------------------------
	//  Achievements
	//--------------------------------------

	/// <summary>
	/// Loads every achievement with the player's state; ActionAchievementsLoaded tells it.
	/// </summary>
	public void LoadAchievements()
	{
		Answer(() =>
		{
			string error = NotReady();
			if (error == null)
			{
				m_achievements.Clear();
				m_achievements.AddRange(GooglePlayGamesCloud.Achievements());
			}
			Raise(ActionAchievementsLoaded, new GooglePlayResult(error));
		});
	}

	public void UnlockAchievementById(string achievementId)
	{
		Answer(() =>
		{
			string error = NotReady();
			if (error == null)
				error = Loaded(achievementId, GooglePlayGamesCloud.UnlockAchievement(achievementId));
			Updated(achievementId, error, "unlock");
		});
	}

	/// <summary>
	/// Adds steps to an incremental achievement, which unlocks when they reach its total.
	/// </summary>
	public void IncrementAchievementById(string achievementId, int numsteps)
	{
		Answer(() =>
		{
			string error = NotReady();
			if (error == null)
			{
				GPAchievement achievement = GooglePlayGamesCloud.IncrementAchievement(achievementId, numsteps, out error);
				if (achievement != null)
					Loaded(achievementId, achievement);
			}
			Updated(achievementId, error, "increment");
		});
	}

	public void RevealAchievementById(string achievementId)
	{
		Answer(() =>
		{
			string error = NotReady();
			if (error == null)
				error = Loaded(achievementId, GooglePlayGamesCloud.RevealAchievement(achievementId));
			Updated(achievementId, error, "reveal");
		});
	}

	/// <summary>
	/// Shows the achievements.
	/// </summary>
	public void ShowAchievementsUI()
	{
		Answer(() =>
		{
			string error = NotReady();
			if (error != null)
			{
				Debug.Log("Google Play Games: achievements not shown: " + error);
				return;
			}
			StringBuilder screen = new StringBuilder("Google Play Games: achievements");
			foreach (GPAchievement achievement in GooglePlayGamesCloud.Achievements())
			{
				screen.Append("\n  ");
				if (achievement.State == GPAchievementState.STATE_HIDDEN)
				{
					screen.Append("(hidden)");
					continue;
				}
				screen.Append(achievement.Name).Append(": ").Append(achievement.State == GPAchievementState.STATE_UNLOCKED ? "unlocked" : "locked");
				if (achievement.TotalSteps > 0)
					screen.Append(" ").Append(achievement.CurrentSteps).Append("/").Append(achievement.TotalSteps);
			}
			Debug.Log(screen.ToString());
		});
	}

	/// <summary>
	/// Called by GooglePlayConnection when the player has signed in: the player's achievements and
	/// leaderboard scores come with the sign-in, so they can be read at once, and
	/// ActionAchievementsLoaded and ActionLeaderboardsLoaded follow on the next frame.
	/// </summary>
	internal void PlayerSignedIn()
	{
		m_achievements.Clear();
		m_achievements.AddRange(GooglePlayGamesCloud.Achievements());
		foreach (string leaderboardId in GooglePlayGamesCloud.LeaderboardIds())
			Leaderboard(leaderboardId).SetPlayerScore(GooglePlayGamesCloud.PlayerScore(leaderboardId));
		Answer(() =>
		{
			Raise(ActionAchievementsLoaded, new GooglePlayResult(null));
			Raise(ActionLeaderboardsLoaded, new GooglePlayResult(null));
		});
	}

	//--------------------------------------
	//  Private
	//--------------------------------------

	private GPLeaderBoard Leaderboard(string leaderboardId)
	{
		GPLeaderBoard leaderboard = GetLeaderBoard(leaderboardId);
		if (leaderboard == null)
		{
			leaderboard = new GPLeaderBoard(leaderboardId);
			m_leaderboards[leaderboardId] = leaderboard;
		}
		return leaderboard;
	}

	/// <summary>
	/// Puts the new state of an achievement in place of the loaded one; an error if there is no such
	/// achievement.
	/// </summary>
	private string Loaded(string achievementId, GPAchievement achievement)
	{
		if (achievement == null)
			return "Unknown achievement " + achievementId;
		int index = m_achievements.FindIndex(a => a.Id == achievementId);
		if (index >= 0)
			m_achievements[index] = achievement;
		return null;
	}

	private static void Updated(string achievementId, string error, string what)
	{
		if (error != null)
			Debug.Log("Google Play Games: " + what + " of achievement " + achievementId + " failed: " + error);
		Raise(ActionAchievementUpdated, new GP_AchievementResult(achievementId, error));
	}

	private static string Describe(string leaderboardId)
	{
		StringBuilder screen = new StringBuilder("Google Play Games: leaderboard " + leaderboardId);
		int rank = 0;
		long last = long.MinValue;
		int place = 0;
		foreach (GooglePlayGamesCloud.ScoreRecord score in GooglePlayGamesCloud.Scores(leaderboardId))
		{
			place++;
			if (score.score != last)
				rank = place;
			last = score.score;
			screen.Append("\n  ").Append(rank).Append(". ").Append(score.playerName).Append("  ").Append(score.score);
		}
		if (place == 0)
			screen.Append("\n  (no scores)");
		return screen.ToString();
	}
}
