/*
 * Maps the game's leaderboard and achievement enums to Google Play Games ids and drives the
 * plugin's connection and manager singletons. Public commands check authentication and a mapping,
 * then call QueueMethod with a CommandType and string arguments; the Q* overrides carry out each
 * kind against the plugin. Each ReportScore raises a pending counter, and each submit callback
 * lowers it. When it reaches zero, a delayed reload of every leaderboard is scheduled, and the
 * loaded scores fill the rank table and send one debounced PlayerScoreUpdated message. Achievement
 * load and update events run a check that reveals hidden achievements whose trigger is unlocked,
 * and Init must run before any command.
 */
using UnityEngine;
using System.Collections.Generic;
using SA.Common.Models;
using SA.Common.Pattern;
using System.Linq;
using System;


public class GooglePlay : PlayQueueCommand, IRanking
{
	public GooglePlay () {}
	
	
	//--------------------------------------
	//  PUBLIC METHODS
	//--------------------------------------
	
	public void Init(LeaderboardCfg[] leaderboardsCfg, AchievementsCfg[] achievementsCfg,AchivementReveal[] hiddenAchievements)
	{
        // Later lookups use First on these lists, which throws InvalidOperationException when an
        // enum has no entry, so every enum passed to a command needs a config here.
        m_leaderboardMapping = leaderboardsCfg.ToList();
		m_achievementMapping = achievementsCfg.ToList();
        m_hiddenAchievements = hiddenAchievements.ToList();
		// Every configured leaderboard starts as null, so GetRankingData returns null until a
		// score load fills it; an enum listed twice makes Add throw ArgumentException.
		m_leaderboards = new Dictionary<RCLeaderboard,RankingData?>();
			
		foreach (LeaderboardCfg e in leaderboardsCfg)
		{
            m_leaderboards.Add(e.leaderboardEnum, null);
		}
	}
	
	
	//--------------------------------------
	//  Play Commands
	//--------------------------------------
	
	void OnApplicationPause( bool paused)
	{
		// Pausing again before the delay ends cancels the pending check, so only a resume that
		// lasts 2.5 seconds reaches CheckIfNeedReconnect.
		if( !paused)
		{
			// Delay for 2.5 seconds because the connection is lost after sometime. 
			Invoke("CheckIfNeedReconnect", 2.5f);
		}
		else
		{
			CancelInvoke("CheckIfNeedReconnect");
		}
	}
	
	private void CheckIfNeedReconnect( ) {
		// Forces a reconnect only for a player who authenticated in this session and whose API
		// connection has since dropped; a player who never signed in is left alone.
		if( !GooglePlayConnection.Instance.IsAPIConnectedTelreNex && m_isAuthenticated)
			GooglePlayConnection.Instance.ConnectForce();
	}
	
    public RankingData? GetRankingData(RCLeaderboard leaderboard)
	{
        // The indexer throws KeyNotFoundException for a leaderboard not passed to Init.
        return m_leaderboards[leaderboard];
	}
	
	//--------------------------------------
	//  Play Commands
	//--------------------------------------
	
	public void Login() {
		QueueMethod(CommandType.Login);
	}

	public void ReportScore(RCLeaderboard leaderboard, long score) {
        if (p_IsAuthenticated)
		{
            // Counts submits that are still waiting for ActionScoreSubmited. Example: two quick
            // reports raise it to 2, and only the second callback, bringing it to 0, schedules the
            // ranking reload.
            m_reportScoreCounter++;
            // A reload scheduled by an earlier submit is dropped while new submits are still in
            // flight; the final callback schedules it again.
            if(IsInvoking("UpdateLeaderboardsScore")){
                CancelInvoke("UpdateLeaderboardsScore");
            }
            // The queue takes string arguments, so the score goes as text and reaches QSubmitScore
            // as a long.
            QueueMethod(CommandType.ReportScore, (m_leaderboardMapping.First((v) => v.leaderboardEnum == leaderboard)).leaderboardId,score.ToString());
		}
	}
    
	public void ShowLeaderboards (){
		QueueMethod(CommandType.ShowLeaderboards);
	}
    
	public void ShowLeaderboards (RCLeaderboard leaderboard){
        QueueMethod(CommandType.ShowLeaderboards, m_leaderboardMapping.First((v) => v.leaderboardEnum == leaderboard).leaderboardId);
	}
	
	public void UpdateRankings () {
		// Without authentication nothing is queued and cached ranks stay as they are.
		if( p_IsAuthenticated)
			UpdateLeaderboardsScore();
	}

	//--------------------------------------
	//  Achievement Commands
	//--------------------------------------

	public void ShowAchievements () {
		QueueMethod(CommandType.ShowAchievements);
	}
	
	//--------------------------------------
	//  Queue-Dispatcher
	//--------------------------------------
	
	protected override void QConnect () {
		// LoginShow is sent only until the first successful login stores the PlayerPrefs flag;
		// later connects skip it.
		if( !p_WasLoggedIn)
			SendMessage("LoginShow");
        GooglePlayConnection.Instance.Connect();
	}
	
	protected override void QSubmitScore (string leaderboardId, long scores) {
		 GooglePlayManager.Instance.SubmitScoreById(leaderboardId, scores, string.Empty);
	}
	
	protected override void QShowLeaderboard (string leaderboardId) {
		// LeaderboardShown is sent before each of the three UI screens opens, the achievements
		// screen included.
		SendMessage("LeaderboardShown");
        GooglePlayManager.Instance.ShowLeaderBoardById(leaderboardId);
	}
	
	protected override void QShowLeaderboardsUI () {
		 SendMessage("LeaderboardShown");
         GooglePlayManager.Instance.ShowLeaderBoardsUI();
	}
	
	protected override void QUpdateRankings () {
		Debug.LogError("Shouldn be called");
	}
	protected override void QUpdateRanking (string leaderboardId) {
		// Requests a single player-centred all-time global entry; the result comes back through
		// ActionScoresListLoaded to OnPlayerScoreUpdated.
		GooglePlayManager.Instance.LoadPlayerCenteredScores(leaderboardId, GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL, 1);
	}
	
	protected override void QShowAchievements () {
		SendMessage("LeaderboardShown");
		GooglePlayManager.Instance.ShowAchievementsUI();
	}
	
	protected override void QAchievementIncrement (string achievementId, int numSteps) {
		GooglePlayManager.Instance.IncrementAchievementById(achievementId, numSteps);
	}
	
	protected override void QAchievementUnlock (string achievementId) {
		GooglePlayManager.Instance.UnlockAchievementById(achievementId);
	}

    protected override void QAchievementReveal(string achievementId)
    {
        GooglePlayManager.Instance.RevealAchievementById(achievementId);
    }
	
	protected override void QLoadAchievements() {
        GooglePlayManager.Instance.LoadAchievements();
	}
	
	//--------------------------------------
	//  Commands
	//--------------------------------------
	
	public void AchievementIncrement(RCAchievement achievement, int numsteps) {
		// Steps of zero or less are ignored. If GetAchievement returns null or a state other than
		// revealed, nothing is queued, so hidden and already unlocked achievements get no
		// increments.
		if( p_IsAuthenticated && numsteps > 0){
			string achievementId = (m_achievementMapping.First((v) => v.achievementEnum == achievement)).achievementId;
            {
                GPAchievement gpAchievement = GooglePlayManager.Instance.GetAchievement(achievementId);
                if (gpAchievement != null && gpAchievement.State == GPAchievementState.STATE_REVEALED)
                {
                    QueueMethod(CommandType.AchievementIncrement, achievementId, numsteps.ToString());
                }
            }
		}
	}
	
	public void AchievementUnlock(RCAchievement achievement) {
        if (p_IsAuthenticated)
        {
			string achievementId = (m_achievementMapping.First((v) => v.achievementEnum == achievement)).achievementId;
            {
                GPAchievement gpAchievement = GooglePlayManager.Instance.GetAchievement(achievementId);
                // Same rule as increments: only a revealed achievement is queued for unlocking.
                if (gpAchievement != null && gpAchievement.State == GPAchievementState.STATE_REVEALED)
                {
                    QueueMethod(CommandType.AchievementUnlock, achievementId);
                }
            }
        }
	}

    public void AchievementReveal(RCAchievement achievement)
    {
        if (p_IsAuthenticated)
        {
            string achievementId = (m_achievementMapping.First((v) => v.achievementEnum == achievement)).achievementId;
            {
                GPAchievement gpAchievement = GooglePlayManager.Instance.GetAchievement(achievementId);
                // The reverse check: only a hidden achievement is queued for reveal.
                if (gpAchievement != null && gpAchievement.State == GPAchievementState.STATE_HIDDEN)
                {
                    QueueMethod(CommandType.AchievementReveal, achievementId);
                }
            }
        }
    }

    public void CheckAchievementNeedReveal()
    {
        // Returns early when the manager instance is null or lists no achievements, so the states
        // below are read only after achievements have loaded.
        if (GooglePlayManager.Instance == null
            || GooglePlayManager.Instance.Achievements.Count <= 0)
        {
            return;
        }
        foreach (AchivementReveal achivement in m_hiddenAchievements)
        {
            // Example: for a pair with trigger A and target B, once A is unlocked and B is not, B
            // goes to AchievementReveal, which still queues it only while B is hidden.
            if (isUnlocked(achivement.achivementTrigger) && !isUnlocked(achivement.achivementToReveal))
            {
                this.AchievementReveal(achivement.achivementToReveal);
            }
        }
    }

    bool isUnlocked(RCAchievement achievement)
    {
        string achievementId = (m_achievementMapping.First((v) => v.achievementEnum == achievement)).achievementId;
        // Hidden and revealed states both count as not unlocked.
        return GooglePlayManager.Instance.GetAchievement(achievementId).State == GPAchievementState.STATE_UNLOCKED;
    }

	//--------------------------------------
	//  GET/SET
	//--------------------------------------

    public bool p_IsAuthenticated
    {
        get
        {
            // The flag set by connection events and the live API connection must both hold. After
            // a silent drop this turns false even before a disconnect event clears the flag.
            return this.m_isAuthenticated && GooglePlayConnection.Instance.IsAPIConnectedTelreNex;
        }
    }

	public bool p_WasLoggedIn {		
		get {
			// The key's presence alone counts as logged in. It survives restarts and is removed
			// only by assigning false.
			return PlayerPrefs.HasKey("__SocialLogged");
		}
		
		set {
			if( value)
				PlayerPrefs.SetInt("__SocialLogged", 1);
			else
				PlayerPrefs.DeleteKey("__SocialLogged");
		}
	}

	//--------------------------------------
	//  PRIVATE METHODS
	//--------------------------------------
	void OnEnable() { 
		base.OnEnable();
		// Each subscription is removed in OnDisable; without that, the static events would keep
		// calling a disabled or destroyed component.
		GooglePlayConnection.ActionPlayerConnected += PlayAuthenticationSuccess;
		GooglePlayConnection.ActionPlayerDisconnected += AuthenticationFailedEvent;
		GooglePlayConnection.ActionConnectionStateChanged += OnConnectionStateChanged;
		
		GooglePlayManager.ActionScoreSubmited += OnScoreSubmitted;
		GooglePlayManager.ActionLeaderboardsLoaded += OnPlayerScoreUpdated;

        GooglePlayManager.ActionAchievementsLoaded += OnAchievementLoaded;
        GooglePlayManager.ActionAchievementUpdated += OnAchievementUpdated;

		// Both leaderboard loads and score-list loads go to OnPlayerScoreUpdated, which rereads
		// every configured board.
		GooglePlayManager.ActionScoresListLoaded += OnPlayerScoreUpdated;
	}
	
	void OnDisable() {
		base.OnDisable();
		GooglePlayConnection.ActionPlayerConnected -= PlayAuthenticationSuccess;
		GooglePlayConnection.ActionPlayerDisconnected -= AuthenticationFailedEvent;
		GooglePlayConnection.ActionConnectionStateChanged -= OnConnectionStateChanged;
		
		GooglePlayManager.ActionScoreSubmited -= OnScoreSubmitted;
		GooglePlayManager.ActionLeaderboardsLoaded -= OnPlayerScoreUpdated;

        GooglePlayManager.ActionAchievementsLoaded -= OnAchievementLoaded;
        GooglePlayManager.ActionAchievementUpdated -= OnAchievementUpdated;

        GooglePlayManager.ActionScoresListLoaded -= OnPlayerScoreUpdated;
	}
	
	//--------------------------------------
	//  EVENTS
	//--------------------------------------

	void OnConnectionStateChanged(GPConnectionState gpGameState) {
		Debug.Log ("connection changed " + gpGameState);
		
		
		// Only the disconnected state clears authentication; PlayAuthenticationSuccess is what
		// sets it.
		if(gpGameState == GPConnectionState.STATE_DISCONNECTED) {
			m_isAuthenticated = false;
		}
		
	}
		
	void PlayAuthenticationSuccess () {
		m_isAuthenticated = true;
		
		Debug.Log("AUTHENTICATION SUCCESS");
		// A first login on this device, meaning no stored flag, asks other components to push
		// local scores and achievements and skips the leaderboard reload below.
		if( !p_WasLoggedIn)
		{
			p_WasLoggedIn = true;
			SendMessage("SynchronizeScore", true);
            SendMessage("SynchronizeAchievement", true);

			m_mustUpdateGooglePlayServicesAfterLogin = false;
		}
        SendMessage("LoginStateChanged", true);

        // The flag starts true, so a session whose login flag was already stored reloads all
        // rankings on its first login, and so does any login after a failure.
        if (m_mustUpdateGooglePlayServicesAfterLogin) {
            UpdateLeaderboardsScore();
        }
		// Achievements load after every login, and their load event runs the hidden-achievement
		// check.
		QueueMethod(CommandType.LoadAchievements);
		m_mustUpdateGooglePlayServicesAfterLogin = false;
	}

	private void UpdateLeaderboardsScore() {
        foreach (LeaderboardCfg cfg in m_leaderboardMapping)
        {
			// One request per configured leaderboard; three configs give three queued score loads.
			QueueMethod(CommandType.UpdateRanking, cfg.leaderboardId);
        }
	}
	
	void AuthenticationFailedEvent () {
        // A failure forgets the stored login and marks a ranking reload for the next success.
        // PlayerScoreUpdated lets listeners refresh from the current rank table.
        m_mustUpdateGooglePlayServicesAfterLogin = true;
		m_isAuthenticated = false;
		p_WasLoggedIn = false;
		Debug.Log("AUTHENTICATION FAILED");
		
		SendMessage("LoginStateChanged", false);
		SendMessage("PlayerScoreUpdated");
	}
	
	void OnPlayerScoreUpdated (GooglePlayResult gpResult) {
		GPScore currentScore = null;
        foreach (LeaderboardCfg cfg in m_leaderboardMapping)
        {
            string leaderboardId = cfg.leaderboardId;
            RCLeaderboard leaderboardEnum = cfg.leaderboardEnum;
            if (GooglePlayManager.Instance.GetLeaderBoard(leaderboardId) != null)
            {
                if ((currentScore = GooglePlayManager.Instance.GetLeaderBoard(leaderboardId).GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL)) != null)
                {
                    // A score with rank -1 does not replace the stored entry, but the notification
                    // is still scheduled.
                    if (currentScore.Rank != -1)
                    {
                        m_leaderboards[leaderboardEnum] = new RankingData(currentScore.LongScore, currentScore.Rank);
                    }
                    // Boards that load within 1.5 seconds of each other share one
                    // PlayerScoreUpdated message, because a pending Invoke is not restarted.
                    if (!IsInvoking("ScoreUpdatedNotify"))
                    {
                        Invoke("ScoreUpdatedNotify", 1.5f);
                    }
                }
            }
        }

	}




    void OnScoreSubmitted (GP_LeaderboardResult gpResult)
    {
		m_reportScoreCounter--;
		// Example: after three reports the third callback takes the counter from 1 to 0 and
		// schedules the reload after 0.8 seconds; a ReportScore in that window cancels it.
		if(m_reportScoreCounter == 0) {
			Invoke("UpdateLeaderboardsScore", 0.8f);
		}
	}
	
	void ScoreUpdatedNotify () {
		SendMessage("PlayerScoreUpdated");
	}




    void OnAchievementUpdated(GP_AchievementResult gpResult)
    {
		// SendMessage runs CheckAchievementNeedReveal on this component and on any other component
		// of this GameObject with a method of that name.
		SendMessage("CheckAchievementNeedReveal");
	}

    void OnAchievementLoaded(GooglePlayResult googlePlayResult)
    {
        SendMessage("CheckAchievementNeedReveal");
    }

	/// <summary>
	/// Last known score and rank per leaderboard enum; null means no ranked score has loaded yet.
	/// </summary>
	private Dictionary<RCLeaderboard, RankingData?> m_leaderboards;
    private List<LeaderboardCfg> m_leaderboardMapping;
    private List<AchievementsCfg> m_achievementMapping;
    private List<AchivementReveal> m_hiddenAchievements;
    /// <summary>
    /// Set on connect success and cleared on failure or disconnect; p_IsAuthenticated also requires
    /// the live API flag.
    /// </summary>
    private bool m_isAuthenticated = false;
	private bool m_mustUpdateGooglePlayServicesAfterLogin = true;
	private int m_reportScoreCounter = 0;
}
