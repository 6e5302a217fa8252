// Stand-in for GooglePlayConnection of the Android native Google Play plug-in: the connection to
// Google Play Games. Connect signs the player of this machine in (GooglePlayGamesCloud) and raises
// the connection events on the next frame, once GooglePlayManager has the player's achievements
// and scores; with no network (Application.internetReachability) the sign-in fails.
using System;

public class GooglePlayConnection : GooglePlayNativeService<GooglePlayConnection>
{
	public static event Action ActionPlayerConnected = delegate { };
	public static event Action ActionPlayerDisconnected = delegate { };
	public static event Action<GPConnectionState> ActionConnectionStateChanged = delegate { };

	private GPConnectionState m_state = GPConnectionState.STATE_DISCONNECTED;

	/// <summary>
	/// Whether the player is signed in and the services can be used.
	/// </summary>
	public bool IsAPIConnectedTelreNex
	{
		get { return m_state == GPConnectionState.STATE_CONNECTED; }
	}

	/// <summary>
	/// Signs the player in, unless signed in already or signing in.
	/// </summary>
	public void Connect()
	{
		if (m_state == GPConnectionState.STATE_DISCONNECTED)
			SignIn();
	}

	/// <summary>
	/// Signs the player in again whatever the state of the connection.
	/// </summary>
	public void ConnectForce()
	{
		SignIn();
	}

	private void SignIn()
	{
		m_state = GPConnectionState.STATE_CONNECTING;
		Answer(() => Raise(ActionConnectionStateChanged, GPConnectionState.STATE_CONNECTING));
		Answer(() =>
		{
			string error = GooglePlayGamesCloud.Unreachable();
			if (error == null)
			{
				string playerId = GooglePlayGamesCloud.SignIn();
				UnityEngine.Debug.Log("Google Play Games: player " + playerId + " signed in");
				m_state = GPConnectionState.STATE_CONNECTED;
				GooglePlayManager.Instance.PlayerSignedIn();
				Raise(ActionConnectionStateChanged, m_state);
				Raise(ActionPlayerConnected);
			}
			else
			{
				UnityEngine.Debug.Log("Google Play Games: sign-in failed: " + error);
				m_state = GPConnectionState.STATE_DISCONNECTED;
				Raise(ActionConnectionStateChanged, m_state);
				Raise(ActionPlayerDisconnected);
			}
		});
	}
}
