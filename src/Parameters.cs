/// <summary>
/// The game's settings, read by the scripts.
/// </summary>
public static class Parameters
{
    // Pickups
    public static float coinAmmountPerSection = 3f;

    // Free gift waits, in minutes
    public static float freeGiftMinApplyTime = 30f;
    public static float freeGiftMaxApplyTime = 60f;
    public static float freeGiftMinSkipTime = 5f;
    public static float freeGiftMaxSkipTime = 10f;

    // Interstitial ads, in seconds
    public static double interstitialFromInstallTime = 120;
    public static double interstitialBetweenTime = 90;

    // Analytics
    public static bool IsMicroAnalyticsEnabled = true;
    public static string MicroAnalyticsURL = "http://127.0.0.1:5080/events";
    public static double MicroAnalyticsSendTimeSpan = 10;

    // Cross-promotion
    public static string CrossPromoLink = "http://127.0.0.1:5081/crosspromo/";
}
