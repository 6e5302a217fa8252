// Stand-in for GP_SnapshotConflict of the Android native Google Play plug-in: a snapshot this
// device writes has changed in the cloud since the device last read or wrote it. The receiver picks
// the version to keep with Resolve; until then the write waits.
using System;

public class GP_SnapshotConflict
{
	private readonly GP_Snapshot m_snapshot;
	private readonly GP_Snapshot m_conflictingSnapshot;
	private readonly Action<GP_Snapshot> m_resolve;
	private bool m_resolved;

	public GP_SnapshotConflict(GP_Snapshot snapshot, GP_Snapshot conflictingSnapshot, Action<GP_Snapshot> resolve)
	{
		m_snapshot = snapshot;
		m_conflictingSnapshot = conflictingSnapshot;
		m_resolve = resolve;
	}

	/// <summary>
	/// The version in the cloud.
	/// </summary>
	public GP_Snapshot Snapshot
	{
		get { return m_snapshot; }
	}

	/// <summary>
	/// The version this device is writing.
	/// </summary>
	public GP_Snapshot ConflictingSnapshot
	{
		get { return m_conflictingSnapshot; }
	}

	/// <summary>
	/// Keeps the given version in the cloud; only the first call counts.
	/// </summary>
	public void Resolve(GP_Snapshot snapshot)
	{
		if (m_resolved)
			return;
		m_resolved = true;
		m_resolve(snapshot);
	}
}
