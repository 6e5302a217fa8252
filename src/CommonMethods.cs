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

    /// <summary>
    /// An iPhone with the tall screen of the iPhone X (about 19.5 by 9).
    /// </summary>
    public static bool IsiPhoneX()
    {
        float ratio = (float)Mathf.Max(Screen.width, Screen.height) / Mathf.Min(Screen.width, Screen.height);
        return Application.platform == RuntimePlatform.IPhonePlayer && ratio > 2.1f;
    }
}
