/*
 * Keeps the local world records and ranks in step with the ranking service reached through
 * RankingCloudAdapter.Instance.p_rankingInstance. World ids 1, 2 and 3 stand for CUBUS, DESERTUM
 * and SPHAERA. Adapter events trigger the flow: score updates raise local records and store known
 * ranks, sync requests report local records, and achievement sync unlocks achievements by record
 * thresholds. RefreshRankings limits reports with a next-report time kept in PlayerPrefs.
 */
using System;
using UnityEngine;

public class GooglePlayRankingManager : MonoBehaviour
{
    private struct RankingInfo
    {
        private int score;
        private int rank;
    }

    /// <summary>
    /// Minutes between reports in RefreshRankings; at 0 the next allowed time equals the report
    /// time, so any later call passes.
    /// </summary>
    private const float TIME_BEETWEN_SCORE_REPORT = 0f;


    DateTime time;
    TimeSpan timeSpan;

	void Awake(){
		// Without a stored value the default is the current UTC time, so the first RefreshRankings
		// after install can report. The value is written and parsed in the current culture's
		// format.
		time = DateTime.Parse(PlayerPrefs.GetString("NextScoreReportTime", DateTime.UtcNow.ToString()));
		timeSpan = TimeSpan.FromMinutes(TIME_BEETWEN_SCORE_REPORT);
	}
	
	//--------------------------------------
	//  Mono-Hooks
	//--------------------------------------
	
	void Start () {
		// Handlers are added in Start and removed in OnDestroy, so they also run while the
		// component is disabled.
		RankingCloudAdapter.OnPlayerScoreUpdated += OnPlayerScoreUpdated;
        RankingCloudAdapter.OnAuthenticationChanged += OnAuthenticationChanged;
        RankingCloudAdapter.OnGCActivityWillShow += OnGCActivityWillShow;
        RankingCloudAdapter.OnScoreNeedSync += OnScoreNeedSync;
        RankingCloudAdapter.OnAchievementNeedSync += OnAchievementNeedSync;
	}

	void OnDestroy () {
		RankingCloudAdapter.OnPlayerScoreUpdated -= OnPlayerScoreUpdated;
        RankingCloudAdapter.OnAuthenticationChanged -= OnAuthenticationChanged;
        RankingCloudAdapter.OnGCActivityWillShow -= OnGCActivityWillShow;
        RankingCloudAdapter.OnScoreNeedSync -= OnScoreNeedSync;
        RankingCloudAdapter.OnAchievementNeedSync -= OnAchievementNeedSync;
	}


	
	void OnScoreNeedSync(bool forceUpdate)
	{
		int cubusRecord = GameManager.WorldsInfo.GetWorldItemInfo(1).record;
		int desertumRecord = GameManager.WorldsInfo.GetWorldItemInfo(2).record;
		int spheraRecord = GameManager.WorldsInfo.GetWorldItemInfo(3).record;
		if(forceUpdate){
			// A forced sync reports each record below a fresh random bound; integer Random.Range
			// excludes the maximum, so the bound is 60000 to 79999. Example: 55000 is always
			// reported, 85000 never, 70000 depending on the draw.
			if( cubusRecord < UnityEngine.Random.Range(60000,80000) )
			{
				RankingCloudAdapter.Instance.p_rankingInstance.ReportScore(RCLeaderboard.CUBUS, cubusRecord);
			}
			
			if( desertumRecord < UnityEngine.Random.Range(60000,80000) )
			{
				RankingCloudAdapter.Instance.p_rankingInstance.ReportScore(RCLeaderboard.DESERTUM, desertumRecord);
			}
			
			if( spheraRecord < UnityEngine.Random.Range(60000,80000) )
			{
				RankingCloudAdapter.Instance.p_rankingInstance.ReportScore(RCLeaderboard.SPHAERA, spheraRecord);
			}
		}else{
            // An unforced sync needs loaded ranking data and reports only a local record above the
            // service score, under the same random bound. Example: service 1200 and local 1500
            // reports; no loaded data skips that world.
            RankingData? cubusRankingDataCheck = RankingCloudAdapter.Instance.p_rankingInstance.GetRankingData(RCLeaderboard.CUBUS);
            if (cubusRankingDataCheck.HasValue)
            {
                if (RankingCloudAdapter.Instance.p_rankingInstance.GetRankingData(RCLeaderboard.CUBUS).Value.m_score < cubusRecord
                    && cubusRecord < UnityEngine.Random.Range(60000, 80000))
                {
                    RankingCloudAdapter.Instance.p_rankingInstance.ReportScore(RCLeaderboard.CUBUS, cubusRecord);
                }
            }
            RankingData? desertumRankingDataCheck = RankingCloudAdapter.Instance.p_rankingInstance.GetRankingData(RCLeaderboard.DESERTUM);
            if (desertumRankingDataCheck.HasValue)
            {
                if (RankingCloudAdapter.Instance.p_rankingInstance.GetRankingData(RCLeaderboard.DESERTUM).Value.m_score < desertumRecord
                   && desertumRecord < UnityEngine.Random.Range(60000, 80000))
                {
                    RankingCloudAdapter.Instance.p_rankingInstance.ReportScore(RCLeaderboard.DESERTUM, desertumRecord);
                }
            }
            RankingData? sphaeraRankingDataCheck = RankingCloudAdapter.Instance.p_rankingInstance.GetRankingData(RCLeaderboard.SPHAERA);
            if (sphaeraRankingDataCheck.HasValue)
            {
                if (RankingCloudAdapter.Instance.p_rankingInstance.GetRankingData(RCLeaderboard.SPHAERA).Value.m_score < spheraRecord
                    && spheraRecord < UnityEngine.Random.Range(60000, 80000))
                {
                    RankingCloudAdapter.Instance.p_rankingInstance.ReportScore(RCLeaderboard.SPHAERA, spheraRecord);
                }
            }
		}


	}
	
	void ReconnectGameCenter()
	{
		// Login goes through the ranking instance, which may queue it rather than connect at once.
		RankingCloudAdapter.Instance.p_rankingInstance.Login();
	}
	
	//--------------------------------------
	//  Events
	//--------------------------------------
    
	void OnPlayerScoreUpdated() {
		UpdateRanking();
	}
	
    void OnAuthenticationChanged(bool isAuthenticated) {
    }
    
    void OnGCActivityWillShow() {
    }
    
	private void UpdateRanking() {

        UpdateWorldRanking(RankingCloudAdapter.Instance.p_rankingInstance.GetRankingData(RCLeaderboard.CUBUS), 1);
        UpdateWorldRanking(RankingCloudAdapter.Instance.p_rankingInstance.GetRankingData(RCLeaderboard.DESERTUM), 2);
        UpdateWorldRanking(RankingCloudAdapter.Instance.p_rankingInstance.GetRankingData(RCLeaderboard.SPHAERA), 3);

	}
    

    private void UpdateWorldRanking(RankingData? worldData, int worldID)
    {
        // Keeps the higher of the local record and the service score. Convert.ToInt32 throws
        // OverflowException for a service score above int.MaxValue.
        int worldRecord = GameManager.WorldsInfo.GetWorldItemInfo(worldID).record;
        if (worldData.HasValue)
        {
            if (worldData.Value.m_score > worldRecord)
            {
                worldRecord = System.Convert.ToInt32(worldData.Value.m_score);
                GameManager.WorldsInfo.GetWorldItemInfo(worldID).record = worldRecord;
             }
            // Rank -1 leaves the stored rank unchanged.
            if( worldData.Value.m_rank != -1 ) {
                PlayerPrefsAdapter.SetWorldDistanceRank(worldID, worldData.Value.m_rank);
            }
        }
    }

	public void RefreshRankings()
	{

		int cubusRecord = GameManager.WorldsInfo.GetWorldItemInfo(1).record;
		int desertumRecord = GameManager.WorldsInfo.GetWorldItemInfo(2).record;
		int spheraRecord = GameManager.WorldsInfo.GetWorldItemInfo(3).record;
		// Reports only on a device that has logged in before, and only after the stored next time;
		// records of zero are skipped.
		if( RankingCloudAdapter.Instance.p_rankingInstance.p_WasLoggedIn && DateTime.UtcNow > time)
		{
			
			if( cubusRecord > 0 ) {
				RankingCloudAdapter.Instance.p_rankingInstance.ReportScore(RCLeaderboard.CUBUS, cubusRecord);
			}
			
			if( desertumRecord > 0 ) {
				RankingCloudAdapter.Instance.p_rankingInstance.ReportScore(RCLeaderboard.DESERTUM, desertumRecord);
			}
			
			if( spheraRecord > 0 ) {
				RankingCloudAdapter.Instance.p_rankingInstance.ReportScore(RCLeaderboard.SPHAERA, spheraRecord);
			}
			
			// The next time is stored even when ReportScore drops the reports because the player
			// is not authenticated.
			time = DateTime.UtcNow + timeSpan;
			PlayerPrefs.SetString("NextScoreReportTime",time.ToString());
		}
	}

	public void OnAchievementNeedSync(bool forceUpdate)
	{
        IRanking rankingImpl = RankingCloudAdapter.Instance.p_rankingInstance;
        // Thresholds are inclusive, so a world 1 record of exactly 3000 unlocks.
        if (GameManager.WorldsInfo.GetWorldItemInfo(1).record >= 3000)
		{
			//Unlock achievement
			rankingImpl.AchievementUnlock(RCAchievement.achievement_cubus_master);
		}
		if (GameManager.WorldsInfo.GetWorldItemInfo(2).record >= 5000)
		{
			//Unlock achievement
			rankingImpl.AchievementUnlock(RCAchievement.achievement_desertum_master);
		}
		if (GameManager.WorldsInfo.GetWorldItemInfo(3).record >= 5000)
		{
			//Unlock achievement
			rankingImpl.AchievementUnlock(RCAchievement.achievement_sphaera_master);
		}
		// Example: a best record of 12000 in any world unlocks the 1k, 2k, 4k and 10k achievements
		// but not 20k.
		if (isAnyRecordGreaterThen(1000))
		{
			//Unlock achievement
			rankingImpl.AchievementUnlock(RCAchievement.achievement_1k_racer);
		}
		if (isAnyRecordGreaterThen(2000))
		{
			//Unlock achievement
			rankingImpl.AchievementUnlock(RCAchievement.achievement_2k_racer);
		}
		if (isAnyRecordGreaterThen(4000))
		{
			//Unlock achievement
			rankingImpl.AchievementUnlock(RCAchievement.achievement_4k_racer);
		}
		if (isAnyRecordGreaterThen(10000))
		{
			//Unlock achievement
			rankingImpl.AchievementUnlock(RCAchievement.achievement_10k_racer);
		}
		if (isAnyRecordGreaterThen(20000))
		{
			//Unlock achievement
			rankingImpl.AchievementUnlock(RCAchievement.achievement_20k_racer);
		}
	}

	private bool isAnyRecordGreaterThen(int number)
	{
		// Scans every entry in worldItemInfoList, not only ids 1 to 3, and uses >=, so exactly
		// 1000 counts; an empty list gives false.
		foreach (var item in GameManager.WorldsInfo.worldItemInfoList)
		{
            if (item.record >= number)
            {
                return true;
            }
		}
		return false;
	}
	
	//--------------------------------------
	//  PUBLIC METHODS
	//--------------------------------------
	public void RefreshRanking (int leaderBoardID, int value) {
        // Ids other than 1 to 3 leave this null, and nothing is reported.
        RCLeaderboard? leaderBoard = null;
        if (leaderBoardID == 1)
        {
            leaderBoard = RCLeaderboard.CUBUS;
        }
        if (leaderBoardID == 2)
        {
            leaderBoard = RCLeaderboard.DESERTUM;
        }
        if (leaderBoardID == 3)
        {
            leaderBoard = RCLeaderboard.SPHAERA;
        }
		if (leaderBoard.HasValue)
		{
			RankingCloudAdapter.Instance.p_rankingInstance.ReportScore(leaderBoard.Value, value);
		}
	}
}
