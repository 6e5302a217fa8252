// Stand-in for GP_SpanshotLoadResult of the Android native Google Play plug-in: the outcome of a
// snapshot loaded or saved, with the snapshot.
public class GP_SpanshotLoadResult : GooglePlayResult
{
	private readonly GP_Snapshot m_snapshot;

	public GP_SpanshotLoadResult(GP_Snapshot snapshot, string error) : base(error)
	{
		m_snapshot = snapshot;
	}

	/// <summary>
	/// Null when the call failed.
	/// </summary>
	public GP_Snapshot Snapshot
	{
		get { return m_snapshot; }
	}
}
