/// <summary>
/// A cloud save service holding one saved game. GoogleSaveGame on Android, DummySave elsewhere;
/// RankingCloudAdapter.p_saveGameInstance holds the one in use.
/// </summary>
public interface ISavedGames
{
    bool p_IsAuthenticated { get; }

    /// <summary>
    /// The saved game last loaded from the cloud; null until a load succeeds, and set back to null
    /// by whoever has used it.
    /// </summary>
    string p_loadedGamestate { get; set; }

    void Init();

    void StartLoadingSavedGames(ConflictResolver res);

    void SaveGame(string gamestate);
}
