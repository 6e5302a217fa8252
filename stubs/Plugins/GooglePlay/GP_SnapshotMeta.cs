// Stand-in for GP_SnapshotMeta of the Android native Google Play plug-in: what describes a saved
// game snapshot.
public class GP_SnapshotMeta
{
	private readonly string m_title;
	private readonly string m_description;
	private readonly long m_playedTime;
	private readonly long m_lastModifiedTimestamp;

	public GP_SnapshotMeta(string title, string description, long playedTime, long lastModifiedTimestamp)
	{
		m_title = title;
		m_description = description;
		m_playedTime = playedTime;
		m_lastModifiedTimestamp = lastModifiedTimestamp;
	}

	/// <summary>
	/// The snapshot's name.
	/// </summary>
	public string Title
	{
		get { return m_title; }
	}

	public string Description
	{
		get { return m_description; }
	}

	public long PlayedTime
	{
		get { return m_playedTime; }
	}

	/// <summary>
	/// Milliseconds since 1970 (UTC).
	/// </summary>
	public long LastModifiedTimestamp
	{
		get { return m_lastModifiedTimestamp; }
	}
}
