/*
 * Saves and loads one game-state string with Google Play saved games through
 * GooglePlaySavedGamesManager. A load lists the available saves, opens the first one and puts its
 * text in p_loadedGamestate. Callers are answered with SaveSuccessfullyLoaded or SaveLoadFailed
 * through SendMessage. Saving writes a snapshot under one fixed name. A conflict is settled by the
 * resolver passed to StartLoadingSavedGames, or else by the server copy.
 */
using System;
using UnityEngine;


public class GoogleSaveGame : MonoBehaviour, ISavedGames
{

    /// <summary>
    /// Every save uses this one name.
    /// </summary>
    private static string m_currentSaveName = "SaveGame";

    private ConflictResolver m_conflictResolver;

    public string p_loadedGamestate
    {
        get;
        set;
    }


    void OnEnable()
    {

        p_loadedGamestate = null;

        GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded += ActionAvailableGameSavesLoaded;
        GooglePlaySavedGamesManager.ActionGameSaveResult += ActionGameSaveResult;
        GooglePlaySavedGamesManager.ActionGameSaveLoaded += ActionGameSaveLoaded;
        GooglePlaySavedGamesManager.ActionConflict += ActionConflict;
    }


    void OnDisable()
    {

        GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded -= ActionAvailableGameSavesLoaded;
        GooglePlaySavedGamesManager.ActionGameSaveResult -= ActionGameSaveResult;
        GooglePlaySavedGamesManager.ActionGameSaveLoaded -= ActionGameSaveLoaded;
        GooglePlaySavedGamesManager.ActionConflict -= ActionConflict;
    }

    public void Init()
    {
        // Readiness is reported 0.2 seconds later through SaveGameInitized, with nothing checked
        // first.
        Invoke("InitHelper", 0.2f);
    }

    void InitHelper()
    {
        SendMessage("SaveGameInitized", true);
    }

    public  void StartLoadingSavedGames(ConflictResolver conflictResolveDelegate)
    {
        m_conflictResolver = conflictResolveDelegate;
        // Cleared before the request so text from an earlier load is never read as this load's
        // result.
        p_loadedGamestate = null;
        GooglePlaySavedGamesManager.Instance.LoadAvailableSavedGames();
    }

    public void SaveGame(string data)
    {

        // The same played-time value goes with every snapshot, and the description uses local
        // time.
        long playedTime = 20000;
        string snapshotDesc = "Modified data at: " + System.DateTime.Now.ToString("MM/dd/yyyy H:mm:ss");

        GooglePlaySavedGamesManager.Instance.CreateNewSnapshot(m_currentSaveName, snapshotDesc, Texture2D.blackTexture, data, playedTime);
    }

    void ActionAvailableGameSavesLoaded(GooglePlayResult res)
    {
        if (GooglePlaySavedGamesManager.Instance.AvailableGameSaves.Count > 0)
        {
            // Only the first listed save is opened, found by its title.
            GP_SnapshotMeta meta = GooglePlaySavedGamesManager.Instance.AvailableGameSaves[0];
            GooglePlaySavedGamesManager.Instance.LoadSpanshotByName(meta.Title);
        }
        else
        {
            SendMessage("SaveLoadFailed");
        }
    }

    void ActionGameSaveLoaded(GP_SpanshotLoadResult result)
    {
        // A failed load sends SaveLoadFailed, and p_loadedGamestate stays null.
        if (result.isSuccess)
        {
            p_loadedGamestate = result.Snapshot.stringData;
            SendMessage("SaveSuccessfullyLoaded");
        }
        else
        {
            SendMessage("SaveLoadFailed");
        }
    }

    void ActionGameSaveResult(GP_SpanshotLoadResult result)
    {
        if (result.isSuccess)
        {
            Debug.Log("UNITYXXX: Games Saved Succesfully ");
        }
        else
        {
            Debug.Log("UNITYXXX: Games Save Failed");
        }
    }




    void ActionConflict(GP_SnapshotConflict result)
    {
        GP_Snapshot server = result.Snapshot;
        GP_Snapshot local = result.ConflictingSnapshot;


        // Falls back to the server snapshot when no resolver is set, for example if a conflict
        // arrives before StartLoadingSavedGames.
        GP_Snapshot winner = server;

        if (m_conflictResolver != null)
        {
            winner = m_conflictResolver(server, local);
        }

        result.Resolve(winner);
    }


    public bool p_IsAuthenticated
    {
        // Saved games follow the leaderboard service's login state.
        get { return RankingCloudAdapter.Instance.p_rankingInstance.p_IsAuthenticated; }
    }
}
