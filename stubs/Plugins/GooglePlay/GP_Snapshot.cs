// Stand-in for GP_Snapshot of the Android native Google Play plug-in: a saved game snapshot, its
// description and its data.
public class GP_Snapshot
{
	private readonly GP_SnapshotMeta m_meta;
	private readonly string m_stringData;

	public GP_Snapshot(GP_SnapshotMeta meta, string stringData)
	{
		m_meta = meta;
		m_stringData = stringData;
	}

	public GP_SnapshotMeta meta
	{
		get { return m_meta; }
	}

	public string stringData
	{
		get { return m_stringData; }
	}
}
