/*
 * Holds state for downloading cross-promotion content, but its loading, download and save methods
 * return without doing anything. As a result its counters and lists keep their initial values.
 */
using System;
using System.Collections.Generic;
using CrossPromoSimpleJSON;
using UnityEngine;

public class PlayFabManager : MonoBehaviour
{
    const string GAME_NAME = "GR";
    const bool LOCAL_IP = false;

    string platformID;

    bool isImageDownloaded = false;

    private int howManyLoad = 0;
    private int imageQuantity = 0;

    [SerializeField]
    string Key;

    [SerializeField]
    CustomAdsManager customAdsManager;

    string contentVersionKey = "Version";
    List<string> requestKeys = new List<string>();
    HttpRequest fileRequest;

    bool canDownloadContent = false;

    [SerializeField]
    private PadController padController;
    bool startDownload = false;

    List<GamesInfo> gamesInfo = new List<GamesInfo>();

    List<string> imagesFileNameToDownload = new List<string>();
    /// <summary>
    /// Builds Parameters.CrossPromoLink + "GR" + platformID + "/". platformID is not assigned
    /// anywhere in this class, so it stays null and concatenates as an empty string.
    /// </summary>
    string FolderUrl
    {
        get
        {
            return Parameters.CrossPromoLink + GAME_NAME + platformID   + "/";
        }
    }

    string ImagesUrl
    {
        get
        {
            return FolderUrl + "images/";
        }
    }
    // Use this for initialization
     void Awake()
    {
        canDownloadContent = false;
        startDownload = false;
    }

    void Start()
    {
    }

    void LoadContent()
    {
        return;
    }

    void Update()
    {
        return;
    }
    public void StartDownload()
    {

    }

    public void GetFile(string URL)
    {
        return;
    }

    public void LoadButtonAfterDownload()
    {
    }

    public bool IsAllDownload()
    {
        // Both counters start at 0 and nothing in this class changes them, so this returns true.
        return howManyLoad == imageQuantity;
    }

    void OnGetTitleFinished()
    {
        return;
    }

    void SaveImageOnDisc()
    {
        return;
    }

    void GetTitleFiles()
    {
        return;
    }

    void OnGetTitleDataSuccess()
    {
        return;
    }
}
