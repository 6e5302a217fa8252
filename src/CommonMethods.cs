using UnityEngine;

/// <summary>
/// Small helpers the scripts share.
/// </summary>
public static class CommonMethods
{
    /// <summary>
    /// The device's own id, the same on every start of the app.
    /// </summary>
    public static string GetUserID()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }
}
