using UnityEngine;

/// <summary>
/// The in-app purchase code's log.
/// </summary>
public static class IAPManager
{
	public static void DebugLog(string message)
	{
		Debug.Log("[IAP] " + message);
	}
}
