// Stand-in for GooglePlaySavedGamesManager of the Android native Google Play plug-in: the signed-in
// player's saved-game snapshots, kept by GooglePlayGamesCloud on this machine. Each call is answered
// on the next frame with its event. Writing a snapshot that has changed in the cloud since this
// device last read or wrote it raises ActionConflict, and the write completes with the version the
// receiver passes to Resolve. A call made while the player is not signed in or with no network fails.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePlaySavedGamesManager : GooglePlayNativeService<GooglePlaySavedGamesManager>
{
	public static event Action<GooglePlayResult> ActionAvailableGameSavesLoaded = delegate { };
	public static event Action<GP_SpanshotLoadResult> ActionGameSaveLoaded = delegate { };
	public static event Action<GP_SpanshotLoadResult> ActionGameSaveResult = delegate { };
	public static event Action<GP_SnapshotConflict> ActionConflict = delegate { };

	private readonly List<GP_SnapshotMeta> m_availableGameSaves = new List<GP_SnapshotMeta>();

	/// <summary>
	/// The snapshots in the cloud, as LoadAvailableSavedGames last listed them.
	/// </summary>
	public List<GP_SnapshotMeta> AvailableGameSaves
	{
		get { return m_availableGameSaves; }
	}

	/// <summary>
	/// Lists the snapshots in the cloud into AvailableGameSaves; ActionAvailableGameSavesLoaded tells
	/// it.
	/// </summary>
	public void LoadAvailableSavedGames()
	{
		Answer(() =>
		{
			string error = NotReady();
			m_availableGameSaves.Clear();
			if (error == null)
				m_availableGameSaves.AddRange(GooglePlayGamesCloud.SnapshotMetas());
			Raise(ActionAvailableGameSavesLoaded, new GooglePlayResult(error));
		});
	}

	/// <summary>
	/// Loads a snapshot; ActionGameSaveLoaded brings it.
	/// </summary>
	public void LoadSpanshotByName(string snapshotName)
	{
		Answer(() =>
		{
			string error = NotReady();
			GP_Snapshot snapshot = null;
			if (error == null)
			{
				snapshot = GooglePlayGamesCloud.OpenSnapshot(snapshotName);
				if (snapshot == null)
					error = "No snapshot " + snapshotName;
			}
			if (error != null)
				Debug.Log("Google Play Games: snapshot " + snapshotName + " not loaded: " + error);
			Raise(ActionGameSaveLoaded, new GP_SpanshotLoadResult(snapshot, error));
		});
	}

	/// <summary>
	/// Writes a snapshot under its name, made or replaced; ActionGameSaveResult tells how it went.
	/// The cover image is not kept: there is no art here.
	/// </summary>
	public void CreateNewSnapshot(string name, string description, Texture2D coverImage, string spanshotData, long playedTime)
	{
		Answer(() =>
		{
			string error = NotReady();
			if (error != null)
			{
				Debug.Log("Google Play Games: snapshot " + name + " not saved: " + error);
				Raise(ActionGameSaveResult, new GP_SpanshotLoadResult(null, error));
				return;
			}
			GP_Snapshot cloud = GooglePlayGamesCloud.ChangedSinceSeen(name);
			if (cloud == null)
			{
				Saved(GooglePlayGamesCloud.CommitSnapshot(name, description, playedTime, spanshotData));
				return;
			}
			Debug.Log("Google Play Games: snapshot " + name + " changed in the cloud since this device saw it: conflict");
			long now = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
			GP_Snapshot mine = new GP_Snapshot(new GP_SnapshotMeta(name, description, playedTime, now), spanshotData);
			Raise(ActionConflict, new GP_SnapshotConflict(cloud, mine, chosen =>
			{
				GP_Snapshot kept = chosen ?? cloud;
				Answer(() => Saved(GooglePlayGamesCloud.CommitSnapshot(name, kept.meta.Description, kept.meta.PlayedTime, kept.stringData)));
			}));
		});
	}

	private static void Saved(GP_Snapshot snapshot)
	{
		Debug.Log("Google Play Games: snapshot " + snapshot.meta.Title + " saved");
		Raise(ActionGameSaveResult, new GP_SpanshotLoadResult(snapshot, null));
	}
}
