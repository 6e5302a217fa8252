/*
 * Singleton that exposes a read-only internet connectivity flag, kept in a volatile field so that
 * a read on any thread sees the latest written value.
 */
using UnityEngine;

public class NetworkChecker : Singleton<NetworkChecker>
{
	private volatile bool m_isConnectedToInternet;

	public bool p_isConnectedToInternet
	{
		get
		{
			return m_isConnectedToInternet;
		}
	}

	private void Update()
	{
	}

	private void NetworkReachabilityWorker()
	{
	}

	private void DetermineNetworkReachability()
	{
	}
}
