// Stand-in for GPConnectionState of the Android native Google Play plug-in: where the connection to
// Google Play Games stands.
public enum GPConnectionState
{
	STATE_DISCONNECTED,
	STATE_CONNECTING,
	STATE_CONNECTED
}
