/*
 * Decides when to show a rate prompt, keeping install time, last-shown time and show count in
 * PlayerPrefs. TryShowRateMePopup checks IsRateMeTime, records the showing and asks GameManager
 * for the menu. Clicking rate sets the count to 9999, so the count test never passes again.
 */
using UnityEngine;

public class RateMeLikeMe : Singleton<RateMeLikeMe> {

    public float m_minimumScores;

    [HideInInspector]
    public bool m_showAlways;

    public bool IShowRateMe;

    PadController padController;

    void Awake()
    {
        base.Awake();

        padController = FindObjectOfType<PadController>();
        IShowRateMe = false;
        // Store first time played
        if (!PlayerPrefs.HasKey("_installTime")){
            // Written only on the first run, as UTC ticks in a string.
            PlayerPrefs.SetString("_installTime", System.DateTime.UtcNow.Ticks.ToString());
        }
    }

	/// <summary>
	/// Unless m_showAlways is set, all must hold: over 86400 seconds since the last showing, fewer
	/// than 3 showings, distance above m_minimumScores, a new record and over 30 TotalSessionTimes.
	/// A missing last-shown key parses as 0, so the time test passes.
	/// </summary>
	public bool IsRateMeTime(int distance, bool isNewRecord)
    {
	    var now = System.DateTime.UtcNow.Ticks;
	    
	    //the install time
	    var firstInstallTime = long.Parse(PlayerPrefs.GetString("_installTime", "0"));
        var elapsedSinceFirstInstall = new System.TimeSpan(now - firstInstallTime);
        
        //second
        long oneHour = 3600L;
	    long oneDay = oneHour *24;
        
        //the last time it's shown
        long lastShownTime = long.Parse(PlayerPrefs.GetString("_rateMeLastTime","0"));
        var elapsedSinceLastRateMe = new System.TimeSpan(now - lastShownTime);



        long lastShownAd = long.Parse(PlayerPrefs.GetString("_adsShownTime", "0"));
        var elapsedSinceLastAd = new System.TimeSpan(now - lastShownAd);

        return (m_showAlways || 
                ((elapsedSinceLastRateMe.TotalSeconds > oneDay) && 
                (PlayerPrefs.GetInt("_ratedShowTimes", 0)) < 3 &&      
                (m_minimumScores < distance) && 
                (isNewRecord != false) && 
            (PlayerPrefs.GetInt("TotalSessionTimes") > 30)));
    }

    public void TryShowRateMePopup(int scores, bool isNewRecord)
    {
        IShowRateMe = false;
        if (IsRateMeTime(scores,isNewRecord))
        {
           // Count and timestamp are saved before the menu opens, so the prompt counts even if the
           // player closes it.
           PlayerPrefs.SetInt("_ratedShowTimes", (PlayerPrefs.GetInt("_ratedShowTimes", 0) + 1));
            PlayerPrefs.SetString("_rateMeLastTime", System.DateTime.UtcNow.Ticks.ToString());
            IShowRateMe = true;
            // show rateme popup
            GameObject.Find("/GameManager").GetComponent<GameManager>().OnShowRateMeMenu();
        }
    }


    public void OnRateMeButtonClicked()
    {
        // 9999 is far above the limit of 3, so IsRateMeTime stays false unless m_showAlways is
        // set.
        PlayerPrefs.SetInt("_ratedShowTimes", 9999);
        Application.OpenURL("market://details?id=com.telrenex.geometryrace");
    }

    public void OnLikeMeClicked()
    {
        PlayerPrefs.SetInt("_likedShowTimes", 9999);
        Application.OpenURL("http://www.facebook.com/telrenex");
    }
}
