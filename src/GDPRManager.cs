/*
 * Keeps a random ten-character user ID in PlayerPrefs for other scripts. On Start it hides a
 * holder object and the user ID text, then loads the scene named in the inspector.
 */
using System;
using Random = System.Random;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GDPRManager : MonoBehaviour
{
    private const int ID_LENGTH = 10;

    [SerializeField] private GameObject defaultGameSplash = null;
    [SerializeField] private Text userId = null;
    [SerializeField] private string levelName = null;

    public static string GDPRUserID
    {
        // Reads as an empty string until GenerateGDPRUserID has stored an ID; callers test this
        // with IsNullOrEmpty.
        get { return PlayerPrefs.GetString("GDPRUserID", string.Empty); }
        private set { PlayerPrefs.SetString("GDPRUserID", value); }
    }

    public static void GenerateGDPRUserID()
    {
        var random = new Random();
        // Draws each of the ID_LENGTH characters independently from the 36 letters and digits, so
        // there are 36^10 possible IDs.
        var newGdprUserId = new string(Enumerable.Range(1, ID_LENGTH)
            .Select(x => "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789"[(random.Next("ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789".Length))]).ToArray());

        // Overwrites any ID already stored.
        GDPRUserID = newGdprUserId;
    }

    private void Start()
    {
        // Find returns null when no active object exists at that path, so the guard skips hiding
        // in that case.
        if (GameObject.Find("Canvas/Holder/Holder"))
        {
            GameObject.Find("Canvas/Holder/Holder").gameObject.SetActive(false);
		}

        userId.gameObject.SetActive(false);

        Debug.Log("====>this.levelName:" + levelName);
        // LoadScene in its default single mode unloads the current scene.
        SceneManager.LoadScene(levelName);
    }

    void Update()
    {
    }

    public void OnAcceptClicked()
    {
    }

    public void OnPrivacyClicked()
    {
    }

    public void OnTOSClicked()
    {
    }
}
