// Stand-in for the Google Play Games services back end that the Android native Google Play plug-in
// talks to: the signed-in player's account, the leaderboards with every score submitted to them,
// the achievements with the player's progress, and the saved-game snapshots. It is kept on this
// machine, in GooglePlayGames/cloud.xml under Application.persistentDataPath, so a second start
// sees what the first one did. What the device itself remembers (the version of each snapshot it
// last read or wrote) is in GooglePlayGames/device.xml beside it.
//
// The plug-in's managers call the internal members. The public ones are the host's part (example/
// and the tests), what the Play Console and other players or devices would do: define the
// achievements, add another player's score, write a snapshot from another device, read one.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

public static class GooglePlayGamesCloud
{
	public class CloudRecord
	{
		public string playerId;
		public string playerName;
		public List<LeaderboardRecord> leaderboards = new List<LeaderboardRecord>();
		public List<AchievementRecord> achievements = new List<AchievementRecord>();
		public List<SnapshotRecord> snapshots = new List<SnapshotRecord>();
	}

	public class LeaderboardRecord
	{
		public string id;
		/// <summary>The best score of each player.</summary>
		public List<ScoreRecord> scores = new List<ScoreRecord>();
	}

	public class ScoreRecord
	{
		public string playerId;
		public string playerName;
		public long score;
	}

	public class AchievementRecord
	{
		public string id;
		public string name;
		/// <summary>Steps to unlock an incremental achievement; 0 for a standard one.</summary>
		public int totalSteps;
		/// <summary>Whether the achievement starts hidden.</summary>
		public bool hidden;
		public GPAchievementState state;
		public int currentSteps;
	}

	public class SnapshotRecord
	{
		public string title;
		public string description;
		public long playedTime;
		public long lastModified;
		public int version;
		public string data;
	}

	public class DeviceRecord
	{
		public List<SnapshotVersion> seen = new List<SnapshotVersion>();
	}

	public class SnapshotVersion
	{
		public string title;
		public int version;
	}

	private static readonly XmlSerializer s_cloudSerializer = new XmlSerializer(typeof(CloudRecord));
	private static readonly XmlSerializer s_deviceSerializer = new XmlSerializer(typeof(DeviceRecord));

	private static string Folder
	{
		get { return Path.Combine(Application.persistentDataPath, "GooglePlayGames"); }
	}

	private static string CloudPath
	{
		get { return Path.Combine(Folder, "cloud.xml"); }
	}

	private static string DevicePath
	{
		get { return Path.Combine(Folder, "device.xml"); }
	}

	//--------------------------------------
	//  The host's part
	//--------------------------------------

	/// <summary>
	/// Defines an achievement as the Play Console does: totalSteps above 0 makes it incremental,
	/// hidden makes it start hidden. Defining it again changes its name, steps and starting state but
	/// keeps the player's progress. Call it after UnityHost.Start: the cloud is in the data folder.
	/// </summary>
	public static void DefineAchievement(string id, string name, int totalSteps, bool hidden)
	{
		CloudRecord cloud = ReadCloud();
		AchievementRecord record = cloud.achievements.Find(a => a.id == id);
		if (record == null)
		{
			record = new AchievementRecord { id = id, state = hidden ? GPAchievementState.STATE_HIDDEN : GPAchievementState.STATE_REVEALED };
			cloud.achievements.Add(record);
		}
		record.name = name;
		record.totalSteps = Math.Max(0, totalSteps);
		record.hidden = hidden;
		WriteCloud(cloud);
	}

	/// <summary>
	/// Adds the score of another player to a leaderboard (the best one of that player is kept).
	/// </summary>
	public static void AddScore(string leaderboardId, string playerName, long score)
	{
		CloudRecord cloud = ReadCloud();
		KeepBest(Leaderboard(cloud, leaderboardId), "other:" + playerName, playerName, score);
		WriteCloud(cloud);
	}

	/// <summary>
	/// Writes a snapshot as another device signed in to the same account would: this device has not
	/// seen the new version, so its next write of that snapshot meets a conflict.
	/// </summary>
	public static void WriteSnapshot(string title, string data)
	{
		CloudRecord cloud = ReadCloud();
		Write(cloud, title, "Written on another device", 0, data);
		WriteCloud(cloud);
	}

	/// <summary>
	/// The data of a snapshot as the cloud holds it, or null if there is none.
	/// </summary>
	public static string ReadSnapshot(string title)
	{
		SnapshotRecord record = ReadCloud().snapshots.Find(s => s.title == title);
		return record != null ? record.data : null;
	}

	//--------------------------------------
	//  The plug-in's part
	//--------------------------------------

	/// <summary>
	/// Null when the back end can be reached, else why not.
	/// </summary>
	internal static string Unreachable()
	{
		return Application.internetReachability == NetworkReachability.NotReachable ? "Network unreachable" : null;
	}

	/// <summary>
	/// Signs the player of this machine in, making the account at the first sign-in; returns the
	/// player's ID.
	/// </summary>
	internal static string SignIn()
	{
		CloudRecord cloud = ReadCloud();
		if (string.IsNullOrEmpty(cloud.playerId))
		{
			cloud.playerId = Guid.NewGuid().ToString("N").Substring(0, 16);
			cloud.playerName = "Player";
			WriteCloud(cloud);
		}
		return cloud.playerId;
	}

	/// <summary>
	/// Keeps the score if it is the player's best on that leaderboard; returns the player's best and
	/// rank after it.
	/// </summary>
	internal static GPScore SubmitScore(string leaderboardId, long score)
	{
		CloudRecord cloud = ReadCloud();
		KeepBest(Leaderboard(cloud, leaderboardId), cloud.playerId, cloud.playerName, score);
		WriteCloud(cloud);
		return PlayerScore(cloud, leaderboardId);
	}

	/// <summary>
	/// The player's best score and rank on a leaderboard, or null if the player has none there.
	/// </summary>
	internal static GPScore PlayerScore(string leaderboardId)
	{
		return PlayerScore(ReadCloud(), leaderboardId);
	}

	internal static List<string> LeaderboardIds()
	{
		return ReadCloud().leaderboards.Select(l => l.id).ToList();
	}

	/// <summary>
	/// Every player's best score on a leaderboard, best first.
	/// </summary>
	internal static List<ScoreRecord> Scores(string leaderboardId)
	{
		LeaderboardRecord board = ReadCloud().leaderboards.Find(l => l.id == leaderboardId);
		return board != null ? board.scores.OrderByDescending(s => s.score).ToList() : new List<ScoreRecord>();
	}

	internal static List<GPAchievement> Achievements()
	{
		return ReadCloud().achievements.Select(ToAchievement).ToList();
	}

	/// <summary>
	/// Unlocks an achievement (which reveals it); returns its new state, or null if there is no such
	/// achievement.
	/// </summary>
	internal static GPAchievement UnlockAchievement(string id)
	{
		return ChangeAchievement(id, record =>
		{
			record.state = GPAchievementState.STATE_UNLOCKED;
			record.currentSteps = record.totalSteps;
			return null;
		});
	}

	/// <summary>
	/// Adds steps to an incremental achievement, revealing it, and unlocks it when the steps reach
	/// its total. Fails for a standard achievement.
	/// </summary>
	internal static GPAchievement IncrementAchievement(string id, int steps, out string error)
	{
		string failure = null;
		GPAchievement achievement = ChangeAchievement(id, record =>
		{
			if (record.totalSteps <= 0)
				return failure = "Achievement " + id + " is not incremental";
			if (record.state == GPAchievementState.STATE_UNLOCKED)
				return null;
			record.currentSteps = (int)Math.Min((long)record.totalSteps, (long)record.currentSteps + Math.Max(0, steps));
			record.state = record.currentSteps >= record.totalSteps ? GPAchievementState.STATE_UNLOCKED : GPAchievementState.STATE_REVEALED;
			return null;
		});
		error = achievement == null ? "Unknown achievement " + id : failure;
		return achievement;
	}

	/// <summary>
	/// Reveals a hidden achievement; one already revealed or unlocked stays as it is.
	/// </summary>
	internal static GPAchievement RevealAchievement(string id)
	{
		return ChangeAchievement(id, record =>
		{
			if (record.state == GPAchievementState.STATE_HIDDEN)
				record.state = GPAchievementState.STATE_REVEALED;
			return null;
		});
	}

	internal static List<GP_SnapshotMeta> SnapshotMetas()
	{
		return ReadCloud().snapshots.Select(ToMeta).ToList();
	}

	/// <summary>
	/// Reads a snapshot, which this device has then seen; null if there is none.
	/// </summary>
	internal static GP_Snapshot OpenSnapshot(string title)
	{
		SnapshotRecord record = ReadCloud().snapshots.Find(s => s.title == title);
		if (record == null)
			return null;
		Seen(title, record.version);
		return new GP_Snapshot(ToMeta(record), record.data);
	}

	/// <summary>
	/// The cloud's snapshot if it has changed since this device last read or wrote it (a write from
	/// here would then conflict with it), else null.
	/// </summary>
	internal static GP_Snapshot ChangedSinceSeen(string title)
	{
		SnapshotRecord record = ReadCloud().snapshots.Find(s => s.title == title);
		if (record == null)
			return null;
		SnapshotVersion seen = ReadDevice().seen.Find(s => s.title == title);
		if (seen == null || seen.version == record.version)
			return null;
		return new GP_Snapshot(ToMeta(record), record.data);
	}

	/// <summary>
	/// Writes a snapshot from this device as its new version; returns it as stored.
	/// </summary>
	internal static GP_Snapshot CommitSnapshot(string title, string description, long playedTime, string data)
	{
		CloudRecord cloud = ReadCloud();
		SnapshotRecord record = Write(cloud, title, description, playedTime, data);
		WriteCloud(cloud);
		Seen(title, record.version);
		return new GP_Snapshot(ToMeta(record), record.data);
	}

	//--------------------------------------
	//  Records
	//--------------------------------------

	private static LeaderboardRecord Leaderboard(CloudRecord cloud, string leaderboardId)
	{
		LeaderboardRecord board = cloud.leaderboards.Find(l => l.id == leaderboardId);
		if (board == null)
		{
			board = new LeaderboardRecord { id = leaderboardId };
			cloud.leaderboards.Add(board);
		}
		return board;
	}

	private static void KeepBest(LeaderboardRecord board, string playerId, string playerName, long score)
	{
		ScoreRecord entry = board.scores.Find(s => s.playerId == playerId);
		if (entry == null)
			board.scores.Add(new ScoreRecord { playerId = playerId, playerName = playerName, score = score });
		else if (score > entry.score)
			entry.score = score;
	}

	/// <summary>
	/// The rank is one more than the number of players with a better score, so equal scores share a
	/// rank.
	/// </summary>
	private static GPScore PlayerScore(CloudRecord cloud, string leaderboardId)
	{
		LeaderboardRecord board = cloud.leaderboards.Find(l => l.id == leaderboardId);
		if (board == null)
			return null;
		ScoreRecord mine = board.scores.Find(s => s.playerId == cloud.playerId);
		if (mine == null)
			return null;
		int better = board.scores.Count(s => s.score > mine.score);
		return new GPScore(mine.score, better + 1);
	}

	private static GPAchievement ChangeAchievement(string id, Func<AchievementRecord, string> change)
	{
		CloudRecord cloud = ReadCloud();
		AchievementRecord record = cloud.achievements.Find(a => a.id == id);
		if (record == null)
			return null;
		GPAchievementState state = record.state;
		int steps = record.currentSteps;
		if (change(record) == null)
		{
			WriteCloud(cloud);
			if (record.state != state)
				Debug.Log("Google Play Games: achievement " + record.name + " " + (record.state == GPAchievementState.STATE_UNLOCKED ? "unlocked" : "revealed"));
			else if (record.currentSteps != steps)
				Debug.Log("Google Play Games: achievement " + record.name + " at " + record.currentSteps + "/" + record.totalSteps + " steps");
		}
		return ToAchievement(record);
	}

	private static GPAchievement ToAchievement(AchievementRecord record)
	{
		return new GPAchievement(record.id, record.name, record.state, record.currentSteps, record.totalSteps);
	}

	private static SnapshotRecord Write(CloudRecord cloud, string title, string description, long playedTime, string data)
	{
		SnapshotRecord record = cloud.snapshots.Find(s => s.title == title);
		if (record == null)
		{
			record = new SnapshotRecord { title = title };
			cloud.snapshots.Add(record);
		}
		record.description = description;
		record.playedTime = playedTime;
		record.lastModified = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
		record.version++;
		record.data = data;
		return record;
	}

	private static GP_SnapshotMeta ToMeta(SnapshotRecord record)
	{
		return new GP_SnapshotMeta(record.title, record.description, record.playedTime, record.lastModified);
	}

	private static void Seen(string title, int version)
	{
		DeviceRecord device = ReadDevice();
		SnapshotVersion seen = device.seen.Find(s => s.title == title);
		if (seen == null)
		{
			seen = new SnapshotVersion { title = title };
			device.seen.Add(seen);
		}
		seen.version = version;
		Save(s_deviceSerializer, DevicePath, device);
	}

	//--------------------------------------
	//  Files
	//--------------------------------------

	private static CloudRecord ReadCloud()
	{
		return Load<CloudRecord>(s_cloudSerializer, CloudPath) ?? new CloudRecord();
	}

	private static void WriteCloud(CloudRecord cloud)
	{
		Save(s_cloudSerializer, CloudPath, cloud);
	}

	private static DeviceRecord ReadDevice()
	{
		return Load<DeviceRecord>(s_deviceSerializer, DevicePath) ?? new DeviceRecord();
	}

	private static T Load<T>(XmlSerializer serializer, string path) where T : class
	{
		if (!File.Exists(path))
			return null;
		using (XmlReader reader = XmlReader.Create(path))
			return (T)serializer.Deserialize(reader);
	}

	private static void Save<T>(XmlSerializer serializer, string path, T record)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		// Line breaks inside the texts are written as character references, so a saved game's data
		// reads back exactly as it was written.
		using (XmlWriter writer = XmlWriter.Create(path, new XmlWriterSettings { Indent = true, NewLineHandling = NewLineHandling.Entitize }))
			serializer.Serialize(writer, record);
	}
}
