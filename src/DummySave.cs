/*
 * Does nothing: it reports itself never authenticated, ignores load and save requests, and only
 * keeps whatever string is assigned to p_loadedGamestate.
 */
using UnityEngine;


public class DummySave : MonoBehaviour, ISavedGames
{
    public bool p_IsAuthenticated
    {
        get
        {
            return false;
        }
    }

    public string p_loadedGamestate { get; set; }

    public void StartLoadingSavedGames(ConflictResolver res)
    {
    }

    public void SaveGame(string gamestate)
    {

    }

    public void Init()
    {
    }
}
